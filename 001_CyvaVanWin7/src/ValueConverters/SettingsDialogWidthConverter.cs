/*
 * Picks a pixel width for a settings dialog column from a per-culture table, keyed by the
 * converter parameter that names the column and by the current thread's culture name.
 */
namespace CyvaVan.Win7.ValueConverters
{
    using System.Threading;

    public class SettingsDialogWidthConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            // CultureInfo.ToString gives a name such as "de-DE", which must match a case exactly;
            // a neutral culture like "de" or any unlisted one gets the default width.
            var cultureName = Thread.CurrentThread.CurrentCulture.ToString();
            // A parameter is required here, since calling ToString on a null parameter throws.
            var stringParam = parameter.ToString();

            return DoConvert(stringParam, cultureName);
        }

        private double DoConvert(string p, string cult)
        {
            switch (p)
            {
                case First:
                    switch (cult)
                    {
                        case "de-DE":
                        case "it-IT":
                            return 250;
                        case "es-ES":
                        case "fr-FR":
                            return 240;
                        case "ru-RU":
                            return 270;
                        case "zh-CN":
                            return 300;
                        default:
                            return 210;
                    }
                case Second:
                    switch (cult)
                    {
                        case "de-DE":
                            return 165;
                        case "es-ES":
                        case "it-IT":
                            return 190;
                        case "fr-FR":
                            return 200;
                        case "ru-RU":
                            return 170;
                        case "zh-CN":
                            return 160;
                        default:
                            return 115;
                    }
                // The third column keeps the same width in every culture.
                case Third: return 150;
                // Any other parameter gets the sum of all three columns, e.g. de-DE gives 250 +
                // 165 + 150 = 565 and an unlisted culture gives 210 + 115 + 150 = 475.
                default: return DoConvert(First, cult) + DoConvert(Second, cult) + DoConvert(Third, cult);
            }
        }

        private const string First = "First";

        private const string Second = "Second";

        private const string Third = "Third";
    }
}
