using System;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.Dram
{
    /// <summary>
    /// Reports the memory modules, their lighting and the memory timings, and takes the modules'
    /// LED requests.
    /// </summary>
    public interface IDramComponent : IDeviceComponent, IControlLedComponent, IGroupsControlled, IDisposable
    {
    }
}
