using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// Requests to the liquid coolers. A mode goes in byte 0; an rpm as int.
    /// </summary>
    public static class AsetekCommunicationDataHelper
    {
        /// <summary>
        /// A fixed rpm as FanRpm; any other mode as FanMode, a fixed percentage in byte 1.
        /// </summary>
        public static DeviceCommunicationData CreateFanCommunicationDataFromSettings(ConfigurableFanSetting settings)
        {
            var factory = new DeviceCommunicationDataFactory(settings.Sensor.ParentDevice, ValvoNiaPathTokenParser.Instance);
            if (settings.FanMode == ConfigurableFanMode.FixedRpm)
            {
                return factory.CreateData(settings.Speed, ValvoNiaControllerType.FanRpm);
            }

            return factory.CreateData(new[] { (byte)ToValvoNiaFanMode(settings.FanMode), (byte)settings.Percentage }, ValvoNiaControllerType.FanMode);
        }

        /// <summary>
        /// The pump runs quiet or at performance.
        /// </summary>
        public static DeviceCommunicationData CreatePumpCommunicationDataFromSettings(ConfigurableFanSetting settings)
        {
            var mode = settings.FanMode == ConfigurableFanMode.Performance || settings.FanMode == ConfigurableFanMode.Max ? ValvoNiaPumpMode.Performance : ValvoNiaPumpMode.Quiet;
            return new DeviceCommunicationDataFactory(settings.Sensor.ParentDevice, ValvoNiaPathTokenParser.Instance).CreateData(new[] { (byte)mode }, ValvoNiaControllerType.PumpMode);
        }

        /// <summary>
        /// The lighting: the main colour in bytes 0-2, then the rest of the settings' bytes.
        /// </summary>
        public static DeviceCommunicationData CreateInitialCommunicationDataFromSettings(LiquidCoolerSettings settings)
        {
            return new DeviceCommunicationDataFactory(settings.Sensor.ParentDevice, ValvoNiaPathTokenParser.Instance).CreateData(settings.ToBytes(), ValvoNiaControllerType.Led);
        }

        private static ValvoNiaFanMode ToValvoNiaFanMode(ConfigurableFanMode mode)
        {
            switch (mode)
            {
                case ConfigurableFanMode.Quiet:
                    return ValvoNiaFanMode.Quiet;
                case ConfigurableFanMode.Balanced:
                    return ValvoNiaFanMode.Balanced;
                case ConfigurableFanMode.Performance:
                    return ValvoNiaFanMode.Performance;
                case ConfigurableFanMode.Custom:
                    return ValvoNiaFanMode.Custom;
                case ConfigurableFanMode.Fixed:
                    return ValvoNiaFanMode.Fixed;
                case ConfigurableFanMode.Max:
                    return ValvoNiaFanMode.Max;
                default:
                    return ValvoNiaFanMode.Default;
            }
        }
    }
}
