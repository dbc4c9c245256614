// Stands in for the USB bridge driver's device table; this host has no bridge driver, so no device is attached.
using System.Collections.Generic;
using SiUSBXpWrapper;

namespace SIUSBXpWrapper
{
    /// <summary>
    /// One attached bridge device as the driver lists it.
    /// </summary>
    public class SI_DeviceInfo
    {
        public SI_DeviceInfo(string name, string vid, string pid, string serial, int index)
        {
            this.Name = name;
            this.Vid = vid;
            this.Pid = pid;
            this.Serial = serial;
            this.Index = index;
        }

        public string Name { get; private set; }

        public string Vid { get; private set; }

        public string Pid { get; private set; }

        public string Serial { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>
    /// The driver's view of the attached bridge devices. No bridge driver is installed on this
    /// host, so none is attached and no exchange can reach a device.
    /// </summary>
    public static class SI_Devices
    {
        /// <summary>
        /// The attached devices with this vendor and product id, in driver index order.
        /// </summary>
        public static IList<SI_DeviceInfo> GetDevices(string vid, string pid)
        {
            return new List<SI_DeviceInfo>();
        }

        /// <summary>
        /// Sends one request to the device at the driver index and returns its reply.
        /// </summary>
        public static byte[] WriteAndRead(int index, byte[] request)
        {
            throw new USBDeviceReadException($"No USB bridge device at index {index}.");
        }
    }
}
