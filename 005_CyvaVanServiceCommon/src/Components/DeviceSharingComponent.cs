using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.DevicesSharing;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Service.Common.Components
{
    /// <summary>
    /// Runs after each pass: the devices that other programs gave back since the last pass get
    /// their saved settings again when they are next read.
    /// </summary>
    public class DeviceSharingComponent : IDeviceComponent
    {
        private readonly IInitialDevicesSettingsMonitor initialDevicesSettingsMonitor;
        private string[] sharedDevices = new string[0];

        public DeviceSharingComponent(IInitialDevicesSettingsMonitor initialDevicesSettingsMonitor)
        {
            this.initialDevicesSettingsMonitor = initialDevicesSettingsMonitor;
        }

        public Task Accept(ISensorVisitor visitor)
        {
            string[] current = DevicesSharingService.Instance.GetDevices();
            List<string> returned = this.sharedDevices.Except(current).ToList();
            if (returned.Count > 0)
            {
                this.initialDevicesSettingsMonitor.RemoveInitialSettings(returned);
            }

            this.sharedDevices = current;
            return CompletedTask.Empty;
        }
    }
}
