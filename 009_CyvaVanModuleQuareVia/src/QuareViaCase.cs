/*
 * Drives the case LEDs through a motherboard API wrapper, using an LED kind and a motherboard kind
 * read from the registry once at construction. Accept reports one sensor entry that matches the
 * LED kind. ProcessControlData decodes a six-byte settings block and skips hardware work when it
 * equals the last applied settings. Otherwise it opens the wrapper, checks the board version,
 * applies breathing or a fixed color, records the settings and calls KeepLed. SetAllLeds pushes an
 * alert color on RGB hardware and clears the remembered settings.
 */
using System;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization.QuareViaCase;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;
using MbApiWrapper;

namespace CyvaVan.Module.QuareVia
{
    public class QuareViaCase
    {
        private QuareViaRegistryLedType registryLedType;
        private QuareViaRegistryMotherboardType motherboardType;

        /// <summary>
        /// Last settings written to hardware; null means nothing has been applied yet or an alert
        /// color overwrote it, so the next control data is always applied.
        /// </summary>
        private QuareViaCaseSettings previousSettings;

        public QuareViaCase()
        {
            this.registryLedType = QuareViaRegistryUtil.GetLedType();
            this.motherboardType = QuareViaRegistryUtil.GetMotherboardType();
        }

        /// <summary>
        /// A new instance with fixed identifiers is built on every read; Accept uses it to key the
        /// sensor data it creates.
        /// </summary>
        public DeviceInstance InstanceKey => new DeviceInstance("onecase", "1b1c", string.Empty);

        internal void Accept(ISensorVisitor visitor)
        {
            var dataFactory = new DeviceCommunicationDataFactory(
                this.InstanceKey,
                QuareViaCasePathTokenParser.Instance);

            // A registry LED kind other than Single or Rgb matches no case, so the visitor is
            // never called and no sensor is reported.
            switch (this.registryLedType)
            {
                case QuareViaRegistryLedType.Single:
                    visitor.Visit(new[] { dataFactory.CreateData(string.Empty, QuareViaCaseSensorType.SingleLed) });
                    break;

                case QuareViaRegistryLedType.Rgb:
                    visitor.Visit(new[] { dataFactory.CreateData(string.Empty, QuareViaCaseSensorType.RGB) });
                    break;
            }
        }

        internal Task ProcessControlData(DeviceCommunicationData data)
        {
            var settings = new QuareViaCaseSettings(data.Data);
            // Identical bytes arriving again skip the API entirely. If the version check below
            // fails, previousSettings keeps its old value, so the same data is retried next time.
            if (this.previousSettings == null || this.previousSettings.IsSame(settings) == false)
            {
                using (var api = new MotherboardApiWrapper(this.GetMotherboard()))
                {
                    if (api.CheckMbVersion())
                    {
                        if (settings.Mode == QuareViaCaseLedMode.Breathing)
                        {
                            this.SetBreathing(settings, api);
                        }
                        else
                        {
                            this.SetColor(settings, api);
                        }

                        this.previousSettings = settings;

                        api.KeepLed();
                    }
                }
            }

            return CompletedTask.Empty;
        }

        internal void SetAllLeds(RgbColor color)
        {            
            // Single-color hardware ignores alert colors entirely.
            if (this.registryLedType == QuareViaRegistryLedType.Rgb)
            {
                using (var api = new MotherboardApiWrapper(this.GetMotherboard()))
                {
                    if (api.CheckMbVersion())
                    {
                        this.SetColor(QuareViaCaseSettings.CreateAlertColor(color), api);
                        // Cleared so the next ProcessControlData reapplies the user's settings
                        // even if they equal what was shown before the alert.
                        this.previousSettings = null;
                    }
                }                
            }
        }

        private void SetBreathing(QuareViaCaseSettings settings, MotherboardApiWrapper api)
        {
            // The fixed color is set first; the breathing call is then issued three times with the
            // decoded interval.
            this.SetColor(settings, api);

            int times = 3;
            while (times-- > 0)
            {
                api.AllLedBreathing(settings.Interval);
            }
        }

        private void SetColor(QuareViaCaseSettings settings, MotherboardApiWrapper api)
        {
            // LEDs are switched off before being lit, both for breathing and for a plain color.
            api.AllLedOff();

            if (this.registryLedType == QuareViaRegistryLedType.Rgb)
            {
                api.AllLedOn(settings.Red, settings.Green, settings.Blue);
            }
            else if (this.registryLedType == QuareViaRegistryLedType.Single)
            {
                // Brightness is a percentage of the device color: 50 gives 0, 0 and 0.5 * 255 =
                // 127.5, which the int cast truncates to 127; 100 gives the full 255.
                api.AllLedOn(
                    (int)((settings.Brightness / 100F) * QuareViaBlueColor.DEVICE_COLOR.Red),
                    (int)((settings.Brightness / 100F) * QuareViaBlueColor.DEVICE_COLOR.Green),
                    (int)((settings.Brightness / 100F) * QuareViaBlueColor.DEVICE_COLOR.Blue));
            }
        }

        private MbApiMotherboard GetMotherboard()
        {
            // Plain numeric cast between two enums, so their underlying values must line up.
            return (MbApiMotherboard)this.motherboardType;
        }

        private class QuareViaCaseSettings
        {
            public QuareViaCaseSettings(byte[] data)
            {
                this.CopyFrom(data);
            }

            private QuareViaCaseSettings()
            {
            }

            public QuareViaCaseLedMode Mode { get; private set; }

            public byte Brightness { get; private set; }

            public byte Interval { get; private set; }

            public byte Red { get; private set; }

            public byte Green { get; private set; }

            public byte Blue { get; private set; }

            /// <summary>
            /// The alert uses Mode Single and full brightness, but SetAllLeds calls it only on RGB
            /// hardware, where SetColor takes the Red, Green and Blue fields directly.
            /// </summary>
            public static QuareViaCaseSettings CreateAlertColor(RgbColor color)
            {
                return new QuareViaCaseSettings
                {
                    Brightness = 100,
                    Mode = QuareViaCaseLedMode.Single,
                    Interval = 0,
                    Red = color.Red,
                    Blue = color.Blue,
                    Green = color.Green
                };
            }

            public void CopyFrom(byte[] data)
            {
                // Layout is mode, brightness, interval, then red, green and blue; the array needs
                // at least six bytes, or an index past its end throws IndexOutOfRangeException.
                this.Mode = (QuareViaCaseLedMode)data[0];
                this.Brightness = data[1];
                this.Interval = data[2];
                this.Red = data[3];
                this.Green = data[4];
                this.Blue = data[5];
            }

            public bool IsSame(QuareViaCaseSettings settings)
            {
                // All six fields must match; this drives the skip in ProcessControlData.
                return
                    this.Mode == settings.Mode &&
                    this.Brightness == settings.Brightness &&
                    this.Interval == settings.Interval &&
                    this.Red == settings.Red &&
                    this.Green == settings.Green &&
                    this.Blue == settings.Blue;
            }
        }
    }
}
