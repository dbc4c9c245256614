/*
 * Supplies the colour counts that a Calvelin Pro LED mode allows: Shifting offers 2 to 7, every
 * other mode 1 to 7. Both arrays are shared static instances, so callers must not change their
 * contents.
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
    public class CalvelinProColorNumbersConverter : OneWayValueConverter
    {
        public static readonly int[] colorsAll = new[]
        {
            1,2,3,4,5,6,7
        };
        public static readonly int[] coloraShift = new[]
        {
            2,3,4,5,6,7
        };

        public static int[] GetColors(CalvelinProLedMode mode)
        {
            if (mode == CalvelinProLedMode.Shifting)
            {
                return coloraShift;
            }
            else
            {
                return colorsAll;
            }
        }

        protected override object DoConvert(object value, object parameter)
        {
            return GetColors((CalvelinProLedMode)value);
        }
    }
}
