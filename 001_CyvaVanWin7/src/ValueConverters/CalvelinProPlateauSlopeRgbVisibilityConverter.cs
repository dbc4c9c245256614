/*
 * Turns a Calvelin Pro LED mode into a Visibility: the four listed modes show the element and
 * every other mode collapses it. A bound value that is not a CalvelinProLedMode makes the cast
 * throw instead of collapsing.
 */
using CyvaVan.Common.Shared.Settings.Led;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    /// <summary>
    /// Same three modes as CalvelinProColorsRgbVisibilityConverter, plus Plateau.
    /// </summary>
    public class CalvelinProPlateauSlopeRgbVisibilityConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            switch ((CalvelinProLedMode)value)
            {
                case CalvelinProLedMode.Blinking:
                case CalvelinProLedMode.RandomChange:
                case CalvelinProLedMode.Shifting:
                case CalvelinProLedMode.Plateau:
                    return Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }
    }
}
