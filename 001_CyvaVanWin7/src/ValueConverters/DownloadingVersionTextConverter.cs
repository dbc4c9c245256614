/*
 * Joins the localized About.Downloading text and a Version with one space, so version 2.1.0 gives
 * that text followed by 2.1.0. Anything that is not a Version yields null.
 */
using CyvaVan.Win7.Services;

namespace CyvaVan.Win7.ValueConverters
{
    internal class DownloadingVersionTextConverter : OneWayValueConverter
    {
		private static readonly LocalizationService Localizer = new LocalizationService();

		protected override object DoConvert(object value, object parameter)
        {
            var version = value as System.Version;
            if (version != null)
            {
                return string.Join(" ", Localizer.GetString("About.Downloading"), version);
            } 
            else
            {
                return null;
            }
        }
    }
}
