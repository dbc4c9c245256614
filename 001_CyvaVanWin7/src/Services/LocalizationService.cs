/*
 * Looks up localized strings in a XAML ResourceDictionary picked by the current thread culture,
 * and serves them both through GetString and as single- and multi-value binding converters. Every
 * lookup goes through GetString, which calls LoadResources first. The dictionary and its culture
 * are static, so all instances share one cached dictionary that is rebuilt only when the thread
 * culture changes. Converting back is not supported in either direction.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using CyvaVan.Core.Services;

namespace CyvaVan.Win7.Services
{
    public class LocalizationService : IValueConverter, IMultiValueConverter, IStringProvider
    {
        #region Fields
#pragma warning disable 0169, 0414, 0219

        private const string ResourcePath = "pack://application:,,,/CyvaVan;component/Resources/";
        private const string ResourceFileNameFormat = ResourcePath + "Strings.{0}.xaml";
        private const string ResourceDefaultFileName = ResourcePath + "Strings.xaml";

        private static CultureInfo currentCulture = null;
        private static ResourceDictionary resourceDictionary;
#pragma warning restore 0169, 0414, 0219
        #endregion

        #region Public Methods
        public string GetString(object key)
        {
            LoadResources(Thread.CurrentThread.CurrentCulture);
            // A missing key comes back as "$" plus the key, e.g. key Ok gives "$Ok", and an empty
            // key gives an empty string; the literal backslash-r backslash-n sequence in stored
            // text becomes a real newline.
            return (resourceDictionary[key] as string ?? (string.IsNullOrEmpty(key.ToString()) ? string.Empty : ("$" + key)))
                .Replace("\\r\\n", Environment.NewLine);
        }
        #endregion

        #region IMultiValueConverter interface implementation
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var type = values.FirstOrDefault();
            if (type == null)
            {
                return GetString(parameter);
            }

            // A non-null first value prefixes the key with its runtime type name, e.g. a value of
            // type Fan with parameter Speed looks up Fan.Speed; an empty or null-first array uses
            // the bare parameter.
            return GetString(string.Format("{0}.{1}", type.GetType().Name, parameter));
        }
        #endregion

        #region IValueConverter Implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A given parameter is the key and the bound value is ignored; otherwise the value's
            // text is the key, and a null value yields an empty string.
            if (parameter == null)
            {
                return value == null ? string.Empty : GetString(value.ToString());
            }

            return GetString(parameter);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Private Methods
        private static void LoadResources(CultureInfo cultureInfo)
        {
            // The dictionary is rebuilt only when the culture differs from the cached one, so
            // repeated lookups in one culture reuse it.
            if (!cultureInfo.Equals(currentCulture))
            {
                currentCulture = cultureInfo;
                resourceDictionary = new ResourceDictionary();
                // en-US loads the default Strings.xaml directly, without trying a culture-specific
                // file.
                if ("en-US".Equals(currentCulture.ToString()))
                {
                    resourceDictionary.Source = new System.Uri(ResourceDefaultFileName, System.UriKind.RelativeOrAbsolute);
                    return;
                }

                try
                {
                    // Other cultures load Strings.<culture name>.xaml, e.g. Strings.de-DE.xaml; an
                    // IOException from loading falls back to the default Strings.xaml.
                    resourceDictionary.Source = new System.Uri(
                        string.Format(ResourceFileNameFormat, currentCulture.ToString()),
                        System.UriKind.RelativeOrAbsolute);
                }
                catch (IOException)
                {
                    resourceDictionary.Source = new System.Uri(ResourceDefaultFileName, System.UriKind.RelativeOrAbsolute);
                }
            }
        }
        #endregion
    }
}
