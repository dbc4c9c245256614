/*
 * Produces a copy-configuration checkbox label: a profile's Title, a sensor's title from
 * SensorHelper with true as the second argument, or an empty string for null or any other type.
 */
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
	public class CopyConfigurationCheckBoxTitleConverter : OneWayValueConverter
	{
		protected override object DoConvert(object value, object parameter)
		{
			if (value is ProfileViewModel)
			{
				return (value as ProfileViewModel).Title;
			} 
			else if (value is ISensorViewModel)
			{
				return SensorHelper.GetTitle(value as ISensorViewModel, true);
			}

			return string.Empty;
		}
	}
}
