/*
 * Shows a version string unchanged when it parses and has some positive part; otherwise it shows
 * "N/A".
 */
using System;

namespace CyvaVan.Win7.ValueConverters
{
    public class VersionTextConverter : OneWayValueConverter
    {
        protected override object DoConvert(object value, object parameter)
        {
            Version version = new Version();

            if (Version.TryParse(value as string, out version) && !IsEmpty(version))
            {
                return value;
            }

            return "N/A";
        }

        static private bool IsEmpty(Version version)
        {
            // Components that were not parsed read as -1, so "0.0" counts as empty while "1.0"
            // does not.
            return version.Major <= 0 
                && version.MajorRevision <= 0 
                && version.Minor <= 0 
                && version.MinorRevision <= 0
                && version.Revision <= 0;
        }
    }
}
