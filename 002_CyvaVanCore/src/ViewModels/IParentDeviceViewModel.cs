namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// A view model that belongs to a device.
    /// </summary>
    public interface IParentDeviceViewModel
    {
        DeviceViewModelBase ParentDevice { get; }
    }
}
