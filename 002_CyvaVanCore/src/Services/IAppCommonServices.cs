using CyvaVan.Core.ViewModels;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// The services every view model reaches the rest of the program through.
    /// </summary>
    public interface IAppCommonServices
    {
        IAppSettings AppSettings { get; }

        IDataService DataService { get; }

        DeviceViewModelsPool DevicesPool { get; }

        IModalDialogService DialogService { get; }

        INavigationService Navigation { get; }

        IStringProvider StringProvider { get; }

        IUtilService Utils { get; }
    }
}
