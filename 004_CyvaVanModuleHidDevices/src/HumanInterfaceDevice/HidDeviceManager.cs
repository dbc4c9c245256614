using System.Collections.Generic;
using System.Linq;
using HidSharp;

namespace HumanInterfaceDevice
{
    /// <summary>
    /// The HID devices of this machine, as the operating system lists them now.
    /// </summary>
    public class HidDeviceManager : IHidDeviceManager
    {
        public IEnumerable<HidSharp.HidDevice> GetDevices()
        {
            return DeviceList.Local.GetHidDevices();
        }

        public HidSharp.HidDevice GetDevice(string deviceId)
        {
            return this.GetDevices().First(d => d.DevicePath == deviceId);
        }
    }
}
