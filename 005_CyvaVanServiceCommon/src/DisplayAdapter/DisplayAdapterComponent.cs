/*
 * On each pass, queries WMI for the Name of every Win32_VideoController. Each adapter is reported
 * as a device-name reading of display adapter type, with one device instance per adapter numbered
 * by its position in the result. Nothing is visited when the query returns no adapters.
 */
using System;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.DisplayAdapter
{
    /// <summary>
    /// Reports the name of each display adapter that the host's WMI lists, as device "display"
    /// with the adapter's position as serial number.
    /// </summary>
    public class DisplayAdapterComponent : IDeviceComponent
    {
        public Task Accept(ISensorVisitor visitor)
        {
            using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_VideoController"))
            {
                // Convert.ToString turns a null Name into an empty string, so a nameless adapter
                // still gets a reading; the index follows the order WMI returns.
                DeviceCommunicationData[] data = searcher.Get().Cast<ManagementObject>()
                    .Select((adapter, index) => new DeviceCommunicationDataFactory(new DeviceInstance("display", "1b1c", index.ToString()), CpuIdDevicePathTokenParser.Instance)
                        .CreateData(Convert.ToString(adapter.GetPropertyValue("Name")), CpuIdDeviceSensorType.DeviceName, CpuIdDeviceType.DisplayAdapter))
                    .ToArray();
                if (data.Length > 0)
                {
                    visitor.Visit(data);
                }
            }

            return CompletedTask.Empty;
        }
    }
}
