namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A view model that sends its settings to the device when the current profile changes.
    /// </summary>
    public interface IReactProfileChanging
    {
        void OnProfileChange(string profile);
    }
}
