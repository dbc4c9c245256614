using System.Collections.Generic;

namespace HumanInterfaceDevice
{
    public interface IHidDeviceManager
    {
        IEnumerable<HidSharp.HidDevice> GetDevices();

        /// <summary>
        /// The connected device with this device path; throws InvalidOperationException when it is
        /// gone.
        /// </summary>
        HidSharp.HidDevice GetDevice(string deviceId);
    }
}
