using System.IO;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Hands out the general store and one store per profile over a single settings file.
    /// UpdateConfig reloads the file, to see what the other program wrote.
    /// </summary>
    public class KeyValueStoreFactory : IKeyValueStoreFactory
    {
        private readonly ISettingsCollection collection;
        private readonly string settingsPath;

        public KeyValueStoreFactory(ISettingsCollection collection)
            : this(collection, Path.Combine(UtilFunctions.GetLocalFolderPath(), "Settings.json"))
        {
        }

        public KeyValueStoreFactory(ISettingsCollection collection, string settingsPath)
        {
            this.collection = collection;
            this.settingsPath = settingsPath;
            this.collection.Initialize(settingsPath);
        }

        public IKeyValueStore GetGeneralStore()
        {
            return new AppSettingsStore(this.collection);
        }

        public IKeyValueStore GetProfileStore(string guid = null)
        {
            return new AppSettingsStore(this.collection, guid);
        }

        public void UpdateConfig()
        {
            lock (this.collection)
            {
                this.collection.Initialize(this.settingsPath);
            }
        }
    }
}
