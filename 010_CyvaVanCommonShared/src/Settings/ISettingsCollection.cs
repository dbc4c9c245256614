/*
 * String-to-string settings dictionary that is initialized from a path, with Initialize reporting
 * success as a bool.
 */
using System.Collections.Generic;

namespace CyvaVan.Common.Shared.Settings
{
    public interface ISettingsCollection : IDictionary<string, string>
    {
        bool Initialize(string settingsPath);

        void UpdateConfigExt();
    }
}
