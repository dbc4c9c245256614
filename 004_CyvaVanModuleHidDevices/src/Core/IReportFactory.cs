/*
 * Builds an output report for the given report ID.
 */
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices.Core
{
    public interface IReportFactory
    {
        OutputReport Create(byte id);
    }
}
