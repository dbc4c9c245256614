/*
 * Converts an RgbColor setting into a solid WPF brush with the same red, green and blue channels.
 */
namespace CyvaVan.Win7.ValueConverters.Sensors
{
    using global::System.Windows.Media;

    using CyvaVan.Common.Shared.Settings;

    public class RgbColorToBrushConverter : OneWayValueConverter
    {
        #region Protected Methods

        protected override object DoConvert(object value, object parameter)
        {
            var color = (RgbColor)value;
            // Color.FromRgb sets alpha to 255, so the brush is always fully opaque.
            return new SolidColorBrush(Color.FromRgb(
                color.Red,
                color.Green,
                color.Blue));
        }

        #endregion
    }
}
