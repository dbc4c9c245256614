/*
 * Holds the settings as string pairs that are loaded from one JSON file and written back to it.
 * Initialize must run first, because it records the path that UpdateConfigExt writes to.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// The settings as text values by key, kept in one JSON file that the client and the service
    /// share.
    /// </summary>
    public class AppSettingsCollection : Dictionary<string, string>, ISettingsCollection
    {
        private string path;

        public bool Initialize(string settingsPath)
        {
            this.path = settingsPath;
            // The collection is cleared before the existence check. A missing file therefore
            // leaves it empty and returns false, while the path is still kept for the next write.
            this.Clear();
            if (!File.Exists(settingsPath))
            {
                return false;
            }

            var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(settingsPath));
            // A file holding JSON null deserializes to null and is treated as having no entries.
            foreach (var pair in values ?? new Dictionary<string, string>())
            {
                this[pair.Key] = pair.Value;
            }

            return true;
        }

        public void UpdateConfigExt()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.path));
            string temporary = this.path + ".tmp";
            // The text goes to a ".tmp" file beside the target first, so the target is overwritten
            // only after the whole text has been written.
            File.WriteAllText(temporary, JsonConvert.SerializeObject(this, Formatting.Indented));
            File.Copy(temporary, this.path, true);
            File.Delete(temporary);
        }
    }
}
