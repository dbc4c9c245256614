/*
 * Models a Coolit sensor that can report either a temperature or a current. The chosen type is
 * kept in the settings store through Type, while dialogType holds the selection still pending in
 * the dialog. ChartSensor is a separate temperature model for the dialog chart. The Value setter
 * feeds it values converted for the pending type, while the base value follows the saved type.
 * This lets the chart preview a type before it is saved. UpdateChartSensor keeps the chart's unit
 * in step, and the PropertyChanged handler copies Name across.
 */
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Coolit = CyvaVan.Core.ViewModels.Sensors.Factories.CoolitSensorID;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class TempOrCurrentSensorViewModel : CoolitTemperatureSensorViewModel
    {
        #region Constructor
        /// <summary>
        /// ChartSensor is created before DialogType is assigned, so UpdateChartSensor has a target.
        /// The explicit final call covers the case where Set reports no change because Type equals
        /// dialogType's initial value.
        /// </summary>
        public TempOrCurrentSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices, int orderNumber)
            : base(sensorId, parent, sensorName, appCommonServices, orderNumber, IsFahrenheitChartAvailable: true)
        {
            ChartSensor = new TemperatureSensorViewModel(parent, Name, appCommonServices, orderNumber);
            PropertyChanged += OnPropertyChanged;
            DialogType = Type;
            UpdateChartSensor();
        }

        ~TempOrCurrentSensorViewModel()
        {
            PropertyChanged -= OnPropertyChanged;
        }
        #endregion
        /// <summary>
        /// The setter saves a settings object holding only the new type, then raises the change.
        /// </summary>
        public CoolitTemperatureType Type
        {
            set
            {
                AppServices.AppSettings.SaveTempSettings(new CoolitTempSettings(InstanceKey) { Type = value });
                RaisePropertyChanged(() => Type);
            }
            get
            {
                return AppServices.AppSettings.GetTempSettings(InstanceKey).Type;
            }
        }
        public CoolitTemperatureType DialogType
        {
            set { if (Set(ref dialogType, value)) { UpdateChartSensor(); } }
            get { return dialogType; }
        }

        /// <summary>
        /// The chart value depends on the pending dialogType. The base value depends on the saved
        /// Type: for Current, the converted value is used, passed through ConvertFromFahrenheit
        /// when the display is not Celsius; otherwise the raw value is kept.
        /// </summary>
        public override double Value
        {
            set
            {
                var cValue = MeasurementUnitConvertUtil.ConvertToCurrent(value);
                ChartSensor.Value = DialogType == CoolitTemperatureType.Current ? MeasurementUnitConvertUtil.ConvertToCurrent(value) : value;
                base.Value = Type == CoolitTemperatureType.Current ? (IsCelsius ? cValue : MeasurementUnitConvertUtil.ConvertFromFahrenheit(cValue)) : value;
            }
            get
            {
                return base.Value;
            }
        }

        public TemperatureSensorViewModel ChartSensor { get; private set; }

        public List<ComboboxItemBase<CoolitTemperatureType>> Types
        {
            get
            {
                return new List<ComboboxItemBase<CoolitTemperatureType>>
                {
                    new ComboboxItemBase<CoolitTemperatureType>(AppServices.StringProvider.GetString("CoolitTemp.Temp"), CoolitTemperatureType.Temperature),
                    new ComboboxItemBase<CoolitTemperatureType>(AppServices.StringProvider.GetString("CoolitTemp.Current"), CoolitTemperatureType.Current)
                };
            }
        }

        #region SensorViewModelBase
        /// <summary>
        /// Current readings use the Inverse scale, and temperatures use Regular.
        /// </summary>
        public override SensorUnitScaleType UnitScaleType => Type == CoolitTemperatureType.Current ? SensorUnitScaleType.Inverse : SensorUnitScaleType.Regular;
        #endregion
        public override void ResetDialogData()
        {
            base.ResetDialogData();
            DialogType = Type;
        }

        /// <summary>
        /// The change check runs before Type is overwritten. Type is saved before the base save, so
        /// the base runs with the new type in effect. UnitChange then refreshes the unit shown for
        /// that type.
        /// </summary>
        public override void SaveDialogData()
        {
            var isTypeChanged = Type != DialogType;
            if (isTypeChanged)
            {
                Type = DialogType;
            }

            base.SaveDialogData();

            if (isTypeChanged) // update visualization for new selected type.
            {
                UnitChange(IsCelsius);
            }
        }

        /// <summary>
        /// Both the base call and UpdateChartSensor come first. The current unit key is written
        /// last, so it is the key left in place for a Current sensor.
        /// </summary>
        public override void UnitChange(bool isCelciusFormat)
        {
            base.UnitChange(isCelciusFormat);
            UpdateChartSensor();

            if(Type != CoolitTemperatureType.Temperature)
            {
                MeasurementUnitKey = "MeasurementUnit.Current";
            }
        }

        /// <summary>
        /// The chart copy keeps its own minimum and maximum, so both must be reset.
        /// </summary>
        public override void ChartDataResetMinMax()
        {
            base.ChartDataResetMinMax();
            ChartSensor.ChartDataResetMinMax();
        }

        /// <summary>
        /// For Current, the base conversion is skipped and only ConvertToCurrent is applied.
        /// </summary>
        public override double ConvertFromDeviceDataFormat(double value)
        {
            if (Type != CoolitTemperatureType.Temperature)
            {
                // We always get current data from device in C, so we need to convert it anyway
                return MeasurementUnitConvertUtil.ConvertToCurrent(value);
            }

            return base.ConvertFromDeviceDataFormat(value);
        }

        /// <summary>
        /// For Current, ConvertFromCurrent reverses the inbound conversion instead of calling the
        /// base.
        /// </summary>
        public override double ConvertToDeviceDataFormat(double value)
        {
            if (Type != CoolitTemperatureType.Temperature)
            {
                // We shouldn't send any data, for current sensor, so just converting it to C
                return MeasurementUnitConvertUtil.ConvertFromCurrent(value);
            }

            return base.ConvertToDeviceDataFormat(value);
        }
        #region Private

        /// <summary>
        /// Simply duplicate some fields for chart
        /// So we could change data independently when opened dialog
        /// </summary>
        private void UpdateChartSensor()
        {
            // This returns early for any call made before the constructor assigns ChartSensor.
            if (ChartSensor == null) { return; }
            // A pending Current type forces the Celsius-style format, so current values get no
            // Fahrenheit handling on the chart.
            ChartSensor.UnitChange(IsCelsius || dialogType == CoolitTemperatureType.Current);
            if (dialogType == CoolitTemperatureType.Current)
            {
                ChartSensor.MeasurementUnitKey = "MeasurementUnit.Current";
            }
        }

        /// <summary>
        /// Only Name is mirrored, so the chart copy shows the same label.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Name"))
            {
                ChartSensor.Name = Name;
            }
        }

        // Backing fields        
        private CoolitTemperatureType dialogType;
        #endregion
    }
}
