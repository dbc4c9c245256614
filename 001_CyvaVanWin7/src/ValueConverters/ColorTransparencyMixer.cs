/*
 * Replaces a colour's alpha with a byte parsed from the parameter and keeps R, G and B, e.g.
 * parameter "128" gives about half opacity. Non-colour values and parameters that do not parse
 * pass through unchanged.
 */
using System.Windows.Media;

namespace CyvaVan.Win7.ValueConverters
{
    public class ColorTransparencyMixer : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            byte alpha;
            if (value is Color && parameter != null && byte.TryParse(parameter.ToString(), out alpha))
            {
                Color color = (Color)value;
                return Color.FromArgb(alpha, color.R, color.G, color.B);
            }
            return value;
        }
    }
}
