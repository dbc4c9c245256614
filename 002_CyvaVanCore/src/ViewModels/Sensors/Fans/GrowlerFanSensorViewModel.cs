/*
 * Models a Coolit fan sensor whose mode list holds only Default and MaxSpeed, and whose chart
 * always shows value history. Everything else comes from the configurable fan base.
 */
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.Services;
using System.Collections.Generic;
using Coolit = CyvaVan.Core.ViewModels.Sensors.Factories.CoolitSensorID;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    public class GrowlerFanSensorViewModel : ConfigurableFanSensorViewModel, IDoubleChartFanModel, ICoolitSensor
    {
        #region Constructors

        /// <summary>
        /// SensorId is assigned before RegisterInPool.
        /// </summary>
        public GrowlerFanSensorViewModel(CoolitSensorID sensorId, DeviceViewModelBase parent, string sensorName, IAppCommonServices appCommonServices)
            : base(parent, sensorName, appCommonServices)
        {
            SensorId = sensorId;
            RegisterInPool();
        }
        #endregion

        #region ICoolitSensor

        public CoolitSensorID SensorId { get; private set; }
        #endregion

        #region IDoubleChartFanModel
        /// <summary>
        /// This always returns ValueHistory, whatever the current mode is.
        /// </summary>
        public FanChartType CurrentChartType()
        {
            return FanChartType.ValueHistory;
        }
        #endregion

        /// <summary>
        /// Labels are looked up from the string provider each time the list is filled.
        /// </summary>
        protected override void FillFanModes()
        {
            FanModes = new List<ComboboxItemBase<ConfigurableFanMode>>
            {
                new ComboboxItemBase<ConfigurableFanMode> (AppServices.StringProvider.GetString("FanModeOptions.Default"), ConfigurableFanMode.Default),
                new ComboboxItemBase<ConfigurableFanMode> (AppServices.StringProvider.GetString("FanModeOptions.Max"), ConfigurableFanMode.MaxSpeed)
            };
        }
    }
}
