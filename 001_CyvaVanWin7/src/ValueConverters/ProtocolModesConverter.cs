/*
 * Returns the Modes of the first LED strip sensor view model among the bound values, ignoring
 * values of other types.
 */
using System.Linq;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.ValueConverters
{
    internal class ProtocolModesConverter : OneWayMultiValueConverter
    {
		public override object DoConvert(object[] values, object parameter)
        {
            var pvm = values.OfType<LedStripSensorViewModelBase>().FirstOrDefault();
            return pvm.Modes;
		}
	}

}
