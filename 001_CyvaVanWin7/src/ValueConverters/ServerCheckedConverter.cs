/*
 * Reports a checkbox as checked when the first bound value names a file that exists; otherwise the
 * bound checked state passes through.
 */
using System.IO;

namespace CyvaVan.Win7.ValueConverters
{
    class ServerCheckedConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            var message = values[0] as string;
          
            var isChecked = (bool)values[1];

            if (message != null)
            {
                var modulePath = message;
                return File.Exists(modulePath) ? true : isChecked;
            }

            return isChecked;
        }
    }
}
