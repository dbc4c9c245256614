using CyvaVan.Common.Shared.Communication;

namespace CyvaVan.Module.ValvoNia
{
    /// <summary>
    /// The liquid coolers: polled for readings and given their control requests.
    /// </summary>
    public interface IValvoNiaComponent : IDeviceComponent, IDeviceControl
    {
    }
}
