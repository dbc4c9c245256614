using System.Globalization;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.Utils
{
    public static class ClinkLanguageExtensions
    {
        /// <summary>
        /// The culture whose strings the client shows for the language; English is en-US, whose
        /// strings are the default ones.
        /// </summary>
        public static CultureInfo ToCultureInfo(this ClinkLanguage language)
        {
            switch (language)
            {
                case ClinkLanguage.French:
                    return new CultureInfo("fr-FR");
                case ClinkLanguage.Spanish:
                    return new CultureInfo("es-ES");
                case ClinkLanguage.Italian:
                    return new CultureInfo("it-IT");
                case ClinkLanguage.German:
                    return new CultureInfo("de-DE");
                case ClinkLanguage.Russian:
                    return new CultureInfo("ru-RU");
                case ClinkLanguage.Chinese:
                    return new CultureInfo("zh-CN");
                default:
                    return new CultureInfo("en-US");
            }
        }
    }
}
