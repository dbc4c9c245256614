/*
 * Builds the force-update label from the localized "from server" text. When the bound item reports
 * a firmware update, the localized version word and the available version are added in
 * parentheses.
 */
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters
{
    public class HasFirmwareUpdateTextConverter : OneWayValueConverter
    {
        LocalizationService localizer = new LocalizationService();
        protected override object DoConvert(object value, object parameter)
        {
            BaseDevicesItemViewModel update = value as BaseDevicesItemViewModel;
            return $"{localizer.GetString("ForceUpdate.FromServer")}" +
                $"{(update != null && update.HasFirmwareUpdate ? $" ({localizer.GetString("ForceUpdate.version")} {update.FirmwareVersionAvailable})" : string.Empty)}";
        }
    }
}
