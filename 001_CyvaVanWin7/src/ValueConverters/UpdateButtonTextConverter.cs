/*
 * Chooses the localized caption for a device update button: "Devices.Update" when the bound flag
 * is true, otherwise "Devices.ForceUpdate".
 */
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters
{
    public class  UpdateButtonTextConverter : OneWayValueConverter
    {
        LocalizationService localizationService = new LocalizationService();

        protected override object DoConvert(object value, object parameter)
        {
            // The bound value must be a boxed bool, or the cast throws.
            if (!(bool) value)
            {
                return localizationService.GetString("Devices.ForceUpdate");
            }
            
            return localizationService.GetString("Devices.Update");
        }
    }
}
