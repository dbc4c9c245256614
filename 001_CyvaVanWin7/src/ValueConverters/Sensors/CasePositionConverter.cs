namespace CyvaVan.Win7.ValueConverters.Sensors
{
    /// <summary>
    /// Places a tile on the case image: the stored position, a fraction of the image's size, times
    /// that size. For example, 0.25 of a 400 wide image gives 100.
    /// </summary>
    public class CasePositionConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            return System.Convert.ToDouble(values[0]) * System.Convert.ToDouble(values[1]);
        }
    }
}
