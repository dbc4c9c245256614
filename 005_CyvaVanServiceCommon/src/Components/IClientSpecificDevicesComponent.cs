using CyvaVan.Common.Shared.Communication;

namespace CyvaVan.Service.Common.Components
{
    /// <summary>
    /// The devices that only the client can read; their readings arrive from it.
    /// </summary>
    public interface IClientSpecificDevicesComponent : IDeviceComponent
    {
    }
}
