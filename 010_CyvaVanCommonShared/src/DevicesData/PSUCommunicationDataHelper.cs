/*
 * Turns a fan setting into the ordered commands that apply it to one of two device families. Each
 * method builds a factory bound to the sensor's parent device and that family's path-token parser.
 * It converts the setting's fan mode twice, once to the native mode and once to the higher-level
 * mode, and yields the native mode command first. A speed command follows only for Manual, which
 * sends the stored percentage, or FullSpeed, which sends 100; any other mode yields the mode
 * command alone. Because the methods use yield, nothing is converted or created until the sequence
 * is enumerated.
 */
using System.Collections.Generic;
    using CyvaVan.Common.DevicesDefinitions.Zalvivo;
    using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
    using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
    using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
    using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Common.Shared.DevicesData
{
    public static class PSUCommunicationDataHelper
    {
        /// <summary>
        /// For the Zalvivo family the mode command goes to controller A and the speed command goes
        /// to controller B.
        /// </summary>
        public static IEnumerable<DeviceCommunicationData> CreateZalvivoFanCommunicationDataFromSettings(ConfigurableFanSetting settings)
        {
            var dataFactory = new DeviceCommunicationDataFactory(settings.Sensor.ParentDevice, ZalvivoPathTokenParser.Instance);
            ZalvivoNativeFanModeType nativeFanMode = settings.FanMode.ConvertToZalvivoNativeFanMode();
            ZalvivoFanModeType fanMode = settings.FanMode.ConvertToZalvivoFanMode();

            DeviceCommunicationData nativeFanModeData = dataFactory.CreateData(nativeFanMode, ZalvivoControllerType.A);
            // The mode command comes first, so a consumer that sends commands in sequence order
            // sets the mode before the speed.
            yield return nativeFanModeData;

            if (fanMode == ZalvivoFanModeType.Manual)
            {
                // A stored percentage from 0 to 100 passes through the byte cast unchanged.
                DeviceCommunicationData fanSpeedData = dataFactory.CreateData((byte)settings.Percentage, ZalvivoControllerType.B);
                yield return fanSpeedData;
            }
            else if (fanMode == ZalvivoFanModeType.FullSpeed)
            {
                // FullSpeed ignores the stored percentage and always sends 100.
                DeviceCommunicationData fullSpeedData = dataFactory.CreateData((byte)100, ZalvivoControllerType.B);
                yield return fullSpeedData;
            }
        }

        /// <summary>
        /// This follows the same mode-then-speed pattern as the Zalvivo variant. Here the mode
        /// goes to controller B and the speed goes to controller C.
        /// </summary>
        public static IEnumerable<DeviceCommunicationData> CreatePowerSupplyUnitFanCommunicationDataFromSettings(ConfigurableFanSetting settings)
        {
            // A new factory is made on every enumeration, bound to this setting's device and the
            // power supply unit parser.
            var dataFactory = new DeviceCommunicationDataFactory(settings.Sensor.ParentDevice, PowerSupplyUnitPathTokenParser.Instance);
            PowerSupplyUnitNativeFanModeType nativeFanMode = settings.FanMode.ConvertToPowerSupplyUnitNativeFanMode();
            PowerSupplyUnitFanModeType fanMode = settings.FanMode.ConvertToPowerSupplyUnitFanMode();

            DeviceCommunicationData nativeFanModeData = dataFactory.CreateData(nativeFanMode, PowerSupplyUnitControllerType.B);
            yield return nativeFanModeData;

            if (fanMode == PowerSupplyUnitFanModeType.Manual)
            {
                // The cast to byte truncates in the same way as the Zalvivo path. For example,
                // a percentage of 256 becomes 0.
                DeviceCommunicationData fanSpeedData = dataFactory.CreateData((byte)settings.Percentage, PowerSupplyUnitControllerType.C);
                yield return fanSpeedData;
            }
            else if (fanMode == PowerSupplyUnitFanModeType.FullSpeed)
            {
                DeviceCommunicationData fullSpeedData = dataFactory.CreateData((byte)100, PowerSupplyUnitControllerType.C);
                yield return fullSpeedData;
            }
        }
    }
}
