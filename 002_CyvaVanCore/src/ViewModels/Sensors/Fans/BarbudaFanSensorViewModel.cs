/*
 * Fan view model for Barbuda sensors that fixes the configurable-fan limits and supplies preset
 * point curves for the fan dialog. The mode chosen in the dialog yields either a new chart
 * collection built from a ProFanDeviceCoolerPoints preset or the existing custom collection.
 * Custom settings fall back to the Custom preset when none are saved. Configuration can be copied
 * to Barbuda and Jotun fans alike, and the default group is the CPU temperature sensor.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class BarbudaFanSensorViewModel : ConfigurableFanSensorWithGroupViewModel<BarbudaSensorID>,
        IBarbudaSensor
    {
        public BarbudaFanSensorViewModel(BarbudaSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(sensorId, parent, sensorName, appCommonServices)
        {
        }

        public override FanChartSensorPointsCollection DialogPointsCollection
        {
            get
            {
                // Preset modes build a new collection on every read; for example, Quiet gives a
                // collection over ProFanDeviceCoolerPoints.Quiet. Custom returns the existing
                // CustomModePointsCollection. Any other mode yields null, so readers must allow
                // for null.
                switch (DialogFanMode)
                {
                    case ConfigurableFanMode.Default:
                        return new FanChartSensorPointsCollection(ProFanDeviceCoolerPoints.Default, this, true);
                    case ConfigurableFanMode.Quiet:
                        return new FanChartSensorPointsCollection(ProFanDeviceCoolerPoints.Quiet, this, true);
                    case ConfigurableFanMode.Balanced:
                        return new FanChartSensorPointsCollection(ProFanDeviceCoolerPoints.Balanced, this, true);
                    case ConfigurableFanMode.Performance:
                        return new FanChartSensorPointsCollection(ProFanDeviceCoolerPoints.Performance, this, true);
                    case ConfigurableFanMode.Custom:
                        return CustomModePointsCollection;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Saved custom settings are used when present. When they are null, settings are built from
        /// the Custom preset points.
        /// </summary>
        public override CoolerCustomModeSettings CustomModeSettings => CurrentFanSettings.CustomModeSettings ??
                                                                       CoolerCustomModeSettings.
                                                                           CreateFromSetPoints(
                                                                               ProFanDeviceCoolerPoints.Custom);

        public override GroupSupportType GroupSupportType => GroupSupportType.ReadWrite;

        /// <summary>
        /// Percentage limits are 0 to 100, while speed and the chart axis both run from 0 to 4000.
        /// </summary>
        public override int MaxPercentage => 100;

        public override int MinPercentage => 0;

        public override int MaxSpeed => 4000;
        public override int MinSpeed => 0;

        public override int MaxChartValue => 4000;

        public override int MinChartValue => 0;

        public override CopyConfigurationMode CopyConfigurationMode => CopyConfigurationMode.CustomProfiles;

        protected override FanPumpType FanPumpType => FanPumpType.Pump;

        public override bool CanCopyToSensor(ISensorViewModel device)
        {
            // Accepts a fan of either device type, including another Barbuda fan.
            return device is JotunFanSensorViewModel || device is BarbudaFanSensorViewModel;
        }

        public override ISensorViewModel GetDefaultGroup()
        {
            // The default group is whatever the base's GetCpuTemp returns.
            return GetCpuTemp();
        }

    }
}
