/*
 * Renames one fan reading so that it is reported under another device. Static state holds the
 * first device seen with Vid "1b1c" and Pid "0c0450". Only after that capture is a "Fan #1"
 * reading from the device with Pid "cpuid" and serial "0" returned as a new value named "CPU"
 * under the stored device. Readings that arrive before the capture pass through unchanged.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Service.Common;

namespace CyvaVan.Service.Notifications
{
    class NotificationSensorRemapper
    {
        private static DeviceInstance? growlerInstance = null;
        private const String RemapMainBoardFanSensorName = "Fan #1";

        public static SensorValue RemapSensor(SensorValue sensValue)
        {
            DeviceInstance deviceinstance = sensValue.Sensor.ParentDevice;
            if (!growlerInstance.HasValue && deviceinstance.DeviceTypeInfo.Vid == "1b1c"
                && deviceinstance.DeviceTypeInfo.Pid == "0c0450")
            {
                // Set once and never cleared, so later devices that match are ignored, and this
                // reading itself is returned unchanged.
                growlerInstance = new DeviceInstance(deviceinstance.DeviceTypeInfo,
                    deviceinstance.SerialNumber);
            }
            else if (growlerInstance.HasValue)
            {
                if (deviceinstance.DeviceTypeInfo.Vid == "1b1c" &&
                    deviceinstance.DeviceTypeInfo.Pid == "cpuid" && deviceinstance.SerialNumber == "0")
                {
                    if (sensValue.Sensor.OriginalName == RemapMainBoardFanSensorName)
                    {
                        sensValue = new SensorValue(new SensorInstance(growlerInstance.Value, "CPU"), sensValue.Value);
                    }
                }
            }
            return sensValue;
        }
    }
}
