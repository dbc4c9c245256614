/*
 * Shows the element only when the bound item is a DramRgbProLedStripGroupViewModel or a subclass
 * of it; anything else, including null, collapses it.
 */
using CyvaVan.Core.ViewModels.Sensors;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class DramRgbProTemplateVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            return value is DramRgbProLedStripGroupViewModel ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
