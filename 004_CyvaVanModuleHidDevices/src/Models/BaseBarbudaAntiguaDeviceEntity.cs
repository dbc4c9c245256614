namespace CyvaVan.Module.HidDevices.Models
{
    /// <summary>
    /// A connected controller as the HID layer lists it: its device path and its hardware ID
    /// ("HID\VID_xxxx&amp;PID_xxxx&amp;REV_xxxx").
    /// </summary>
    public class BaseBarbudaAntiguaDeviceEntity
    {
        public string DeviceID { get; set; }

        public string HardwareID { get; set; }
    }

    public class BarbudaDeviceEntity : BaseBarbudaAntiguaDeviceEntity
    {
    }

    public class BarbudaBootloaderDeviceEntity : BaseBarbudaAntiguaDeviceEntity
    {
    }

    public class AntiguaDeviceEntity : BaseBarbudaAntiguaDeviceEntity
    {
    }

    public class AntiguaBootloaderDeviceEntity : BaseBarbudaAntiguaDeviceEntity
    {
    }
}
