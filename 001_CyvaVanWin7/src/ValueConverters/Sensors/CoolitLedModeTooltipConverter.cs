/*
 * Turns a CoolitLedMode into tooltip text through SensorHelper, creating a new LocalizationService
 * on each conversion.
 */
using CyvaVan.Core.Utils;
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class CoolitLedModeTooltipConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			var localizer = new LocalizationService();
			return SensorHelper.ToString((Common.Shared.Settings.CoolitLedMode)value, localizer);
		}
	}
}
