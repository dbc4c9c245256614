/*
 * Returns the second bound value when the first is false, otherwise the third.
 */
namespace CyvaVan.Win7.ValueConverters
{
    public class BooleanSelectionConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            return !(bool)values[0] ? values[1] : values[2];
        }
    }
}
