using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// Requests to the Pro liquid coolers, in the byte layouts their commands take.
    /// </summary>
    public static class AsetekProCommunicationDataHelper
    {
        /// <summary>
        /// A fixed duty, a fixed rpm or a curve of seven points (the preset's, or the custom one).
        /// </summary>
        public static DeviceCommunicationData CreateFanCommunicationDataFromSettings(ConfigurableFanSetting settings, byte fanIndex)
        {
            switch (settings.FanMode)
            {
                case ConfigurableFanMode.Fixed:
                    return Create(settings.Sensor.ParentDevice, ValvoNiaProCommandType.FanSpeedControlPWM, fanIndex, (byte)settings.Percentage);
                case ConfigurableFanMode.Max:
                    return Create(settings.Sensor.ParentDevice, ValvoNiaProCommandType.FanSpeedControlPWM, fanIndex, 100);
                case ConfigurableFanMode.FixedRpm:
                    return Create(settings.Sensor.ParentDevice, ValvoNiaProCommandType.FanSpeedControlRPM, new[] { fanIndex }.Concat(BitConverter.GetBytes((ushort)settings.Speed)).ToArray());
                default:
                    return Create(settings.Sensor.ParentDevice, ValvoNiaProCommandType.TemperatureChart, new[] { fanIndex }.Concat(CurveBytes(GetPoints(settings))).ToArray());
            }
        }

        public static DeviceCommunicationData CreatePumpCommunicationDataFromSettings(ConfigurableFanSetting settings)
        {
            var mode = settings.FanMode == ConfigurableFanMode.Quiet ? ValvoNiaProPumpMode.Quiet
                : settings.FanMode == ConfigurableFanMode.Performance || settings.FanMode == ConfigurableFanMode.Max ? ValvoNiaProPumpMode.Performance : ValvoNiaProPumpMode.Balanced;
            return Create(settings.Sensor.ParentDevice, ValvoNiaProCommandType.FanMode, (byte)mode);
        }

        /// <summary>
        /// The colours (or the temperature points), the speed, then the switch that starts the
        /// mode's effect.
        /// </summary>
        public static IEnumerable<DeviceCommunicationData> CreateLedCommunicationDataFromSettings(AsetekProLedColorSensorSettings settings)
        {
            DeviceInstance device = settings.Sensor.ParentDevice;
            if (settings.Mode == AsetekProLedMode.Temperature)
            {
                byte[] temps = settings.TempModeTemperatures.Take(3).SelectMany(BitConverter.GetBytes).ToArray();
                yield return Create(device, ValvoNiaProCommandType.LedTemperature, temps.Concat(settings.TempModeColors.Take(3).SelectMany(c => c.ToByteArray())).ToArray());
                yield return Create(device, ValvoNiaProCommandType.SetLedTestMode, 1);
                yield break;
            }

            List<RgbColor> colors = settings.Mode == AsetekProLedMode.Static
                ? new List<RgbColor> { settings.SingleColor, settings.SingleColor }
                : settings.Colors.Take(settings.NumberOfColors).ToList();
            yield return Create(device, ValvoNiaProCommandType.LedColorShift, new[] { (byte)colors.Count }.Concat(colors.SelectMany(c => c.ToByteArray())).ToArray());
            yield return Create(device, ValvoNiaProCommandType.LedBreathing, (byte)settings.SpeedMode);
            var start = settings.Mode == AsetekProLedMode.Blink ? ValvoNiaProCommandType.SetLedStrobe
                : settings.Mode == AsetekProLedMode.ColorPulse ? ValvoNiaProCommandType.SetLedBreathing : ValvoNiaProCommandType.SetLedColorShift;
            yield return Create(device, start, 1);
        }

        /// <summary>
        /// The curve the fans follow by themselves while no program drives them: the default
        /// points, full speed from 60 °C on, ramping up from 50 °C, taking over at 55 °C and
        /// handing back below 45 °C.
        /// </summary>
        public static DeviceCommunicationData CreateFanDefaultCurveCommunicationData(DeviceInstance device)
        {
            return Create(device, ValvoNiaProCommandType.SafetyProfile, new byte[] { 60, 50, 55, 45 }.Concat(CurveBytes(ValvoNiaPoints.Default)).ToArray());
        }

        private static CoolerFanProfile.SetPoints GetPoints(ConfigurableFanSetting settings)
        {
            switch (settings.FanMode)
            {
                case ConfigurableFanMode.Quiet:
                    return ValvoNiaPoints.Quiet;
                case ConfigurableFanMode.Balanced:
                    return ValvoNiaPoints.Balanced;
                case ConfigurableFanMode.Performance:
                    return ValvoNiaPoints.Performance;
                case ConfigurableFanMode.Custom:
                    return settings.CustomModeSettings?.ToSetPoints() ?? ValvoNiaPoints.Custom;
                default:
                    return ValvoNiaPoints.Default;
            }
        }

        /// <summary>
        /// The curve's seven temperatures, then its seven speeds.
        /// </summary>
        private static IEnumerable<byte> CurveBytes(CoolerFanProfile.SetPoints points)
        {
            return SevenPoints(points.Temp.Select(MathUtil.RoundToByte)).Concat(SevenPoints(points.Fan.Select(f => (byte)f)));
        }

        /// <summary>
        /// The device takes seven points; a shorter curve repeats its last one.
        /// </summary>
        private static IEnumerable<byte> SevenPoints(IEnumerable<byte> points)
        {
            List<byte> list = points.ToList();
            return list.Concat(Enumerable.Repeat(list.Last(), Math.Max(0, 7 - list.Count))).Take(7);
        }

        private static DeviceCommunicationData Create(DeviceInstance device, ValvoNiaProCommandType command, params byte[] data)
        {
            return new DeviceCommunicationData(device, ValvoNiaProPathTokenParser.Instance.CreateToken(command), data);
        }
    }
}
