/*
 * Shows the element when any DRAM module in the bound list reports sensors. A value that is not a
 * list, or a list where no module has sensors, collapses it.
 */
using CyvaVan.Core.ViewModels.Dram;
using System.Windows;
using System.Linq;
using System.Collections;

namespace CyvaVan.Win7.ValueConverters
{
    public class AnyDramTempValueConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            IList modules = value as IList;
            if (modules == null)
            {
                return Visibility.Collapsed;
            }

            return modules.Cast<DramViewModel>().Any(d => d.SensorsExists) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
