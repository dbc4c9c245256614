using System.Collections.Generic;
using System.Collections.ObjectModel;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The view models of the devices the client shows. A banned device (one being updated) is
    /// taken out and gets no view model while banned; once the ban is lifted, its next reading
    /// brings a new view model, which the update waits for.
    /// </summary>
    public class DeviceViewModelsPool
    {
        private readonly HashSet<DeviceInstance> banned = new HashSet<DeviceInstance>();

        public ObservableCollection<DeviceViewModelBase> Devices { get; } = new ObservableCollection<DeviceViewModelBase>();

        public void BanDevice(DeviceViewModelBase device)
        {
            if (device != null)
            {
                this.banned.Add(device.InstanceKey);
                this.Devices.Remove(device);
            }
        }

        public void RemoveFromBanDevice(DeviceViewModelBase device)
        {
            if (device != null)
            {
                this.banned.Remove(device.InstanceKey);
            }
        }

        public void ClearBanList()
        {
            this.banned.Clear();
        }

        public bool IsBanned(DeviceInstance instance)
        {
            return this.banned.Contains(instance);
        }
    }
}
