/*
 * Collapses the element when the bound group's parent strip is in Jotun mode and shows it
 * otherwise, including when the value is null or not a LedStripGroupViewModel.
 */
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class LedStripModeVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            LedStripGroupViewModel group = value as LedStripGroupViewModel;
            return group != null && group.ParentViewModel.DialogLedStripMode == LedStripMode.Jotun ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
