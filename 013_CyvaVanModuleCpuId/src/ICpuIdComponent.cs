using CyvaVan.Common.Shared.Communication;

namespace CyvaVan.Module.CpuId
{
    /// <summary>
    /// Reports the sensors of the processor, main board, drives and display adapters.
    /// </summary>
    public interface ICpuIdComponent : IDeviceComponent
    {
    }
}
