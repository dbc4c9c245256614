namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    using System.Collections.Generic;
    using CyvaVan.Common.DevicesDefinitions;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Common.Shared.Utils;
    using CyvaVan.Core.Utils;
    using CyvaVan.Core.Services;

    /// <summary>
    /// Pump screen model for an Valvonia; only quiet and performance modes are offered, and
    /// group support is read-only.
    /// </summary>
    public class ConfigurableAsetekPumpSensorViewModel : ConfigurablePumpSensorViewModel
    {
        public ConfigurableAsetekPumpSensorViewModel(DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            RegisterInPool();
        }

        #region ConfigurablePumpSensorViewModel
        public override string TypeLabel
        {
            get
            {
                return AppServices.StringProvider.GetString("SensorLabel.Pump");
            }
        }

        public override GroupSupportType GroupSupportType
        {
            get { return GroupSupportType.ReadOnly; }
        }

        protected override FanPumpType FanPumpType
        {
            get { return FanPumpType.Kraken; }
        }

        public override void ResetDialogData()
        {
            base.ResetDialogData();
            // The offered modes do not include Default, so a reset to Default is mapped to Quiet
            // to keep the dialog on a listed option.
            if (DialogFanMode == ConfigurableFanMode.Default)
            {
                // new modes doesn't contain off, so we need to change it if was reset
                DialogFanMode = ConfigurableFanMode.Quiet;
            }
        }
        #endregion

        public override ISensorViewModel GetDefaultGroup()
        {
            // Assumes the parent is an Valvonia; any other parent makes the cast yield null
            // and the property access throws.
            return (ParentDevice as ValvoNiaViewModelBase).TemperatureSensor;
        }

        protected override void FillFanModes()
        {
            FanModes = new List<ComboboxItemBase<ConfigurableFanMode>>
            {
                new ComboboxItemBase<ConfigurableFanMode> (AppServices.StringProvider.GetString("FanModeOptions.Quiet"), ConfigurableFanMode.Quiet),
                new ComboboxItemBase<ConfigurableFanMode> (AppServices.StringProvider.GetString("FanModeOptions.Performance"), ConfigurableFanMode.Performance)
            };
        }
    }
}
