/*
 * Turns a Coolit cooler's fan or LED setting into a DeviceCommunicationData addressed to one port.
 * Fan requests go through a DeviceCommunicationDataFactory, which builds the token from the
 * controller type and port and serializes the int value. LED requests are packed into bytes here
 * and sent under the LedMode token. Curve modes are first turned into the cooler's own mode values
 * by ToCoolitFanMode.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Coolit;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// Requests to Coolit coolers, each addressed to one port.
    /// </summary>
    public static class CoolitCommunicationDataHelper
    {
        /// <summary>
        /// The curve modes as the cooler's mode number; a fixed speed as percent (FanPWM) or rpm
        /// (FanRPM); all values as int.
        /// </summary>
        public static DeviceCommunicationData CreateFanCommunicationDataFromSettings(CoolitSensorAddress port, ConfigurableFanSetting settings)
        {
            // The factory is bound to the cooler that owns the sensor, so each request goes to
            // that device, with a path of controller type then port.
            var factory = new DeviceCommunicationDataFactory(settings.Sensor.ParentDevice, CoolitPathTokenParser.Instance);
            switch (settings.FanMode)
            {
                case ConfigurableFanMode.Fixed:
                    return factory.CreateData(settings.Percentage, CoolitControllerType.FanPWM, port);
                case ConfigurableFanMode.Max:
                    // Max is sent as a fixed 100 percent duty on the PWM controller, not as a mode
                    // value.
                    return factory.CreateData(100, CoolitControllerType.FanPWM, port);
                case ConfigurableFanMode.FixedRpm:
                    // FixedRpm sends Speed, not Percentage; ConfigurableFanSetting starts Speed at
                    // 0, but Percentage at 100.
                    return factory.CreateData(settings.Speed, CoolitControllerType.FanRPM, port);
                default:
                    // Every other mode, Custom included, is sent as a mode value, and the custom
                    // curve's points are not part of this request.
                    return factory.CreateData((int)ToCoolitFanMode(settings.FanMode), CoolitControllerType.FanMode, port);
            }
        }

        /// <summary>
        /// Mode, number of colours, the colours' RGB bytes, then the temperatures in whole degrees.
        /// </summary>
        public static DeviceCommunicationData CreateLedCommunicationDataFromSettings(CoolitSensorAddress port, CoolitLedSettings settings)
        {
            var bytes = new List<byte> { (byte)settings.Mode, (byte)settings.Colors.Count };
            bytes.AddRange(settings.Colors.SelectMany(c => c.ToByteArray()));
            // No count goes before the temperatures; they run from after the last colour to the
            // end of the array.
            bytes.AddRange(settings.Temperatures.Select(MathUtil.RoundToByte));
            return new DeviceCommunicationData(settings.Sensor.ParentDevice, CoolitPathTokenParser.Instance.CreateToken(CoolitControllerType.LedMode, port), bytes.ToArray());
        }

        /// <summary>
        /// CreateFanCommunicationDataFromSettings handles Fixed, Max and FixedRpm before calling
        /// this, so only the other modes arrive here. Quiet, Balanced, Performance and Custom map
        /// by name, and anything else becomes Default.
        /// </summary>
        private static CoolitFanMode ToCoolitFanMode(ConfigurableFanMode mode)
        {
            switch (mode)
            {
                case ConfigurableFanMode.Quiet:
                    return CoolitFanMode.Quiet;
                case ConfigurableFanMode.Balanced:
                    return CoolitFanMode.Balanced;
                case ConfigurableFanMode.Performance:
                    return CoolitFanMode.Performance;
                case ConfigurableFanMode.Custom:
                    return CoolitFanMode.Custom;
                default:
                    return CoolitFanMode.Default;
            }
        }
    }
}
