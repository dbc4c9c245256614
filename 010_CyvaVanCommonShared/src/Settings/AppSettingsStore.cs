using Newtonsoft.Json;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Typed values stored as JSON in the settings collection. A profile's store prefixes its
    /// keys with the profile id; the general store has no prefix. Set writes the file at once, so
    /// the other program sees the change when it reloads.
    /// </summary>
    public class AppSettingsStore : IKeyValueStore
    {
        private readonly ISettingsCollection collection;
        private readonly string prefix;

        public AppSettingsStore(ISettingsCollection collection)
            : this(collection, null)
        {
        }

        public AppSettingsStore(ISettingsCollection collection, string profile)
        {
            this.collection = collection;
            this.prefix = string.IsNullOrEmpty(profile) ? string.Empty : profile + ".";
        }

        public T Get<T>(string key)
        {
            lock (this.collection)
            {
                string text;
                return this.collection.TryGetValue(this.prefix + key, out text) ? JsonConvert.DeserializeObject<T>(text) : default(T);
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (this.collection)
            {
                this.collection[this.prefix + key] = JsonConvert.SerializeObject(value);
                this.collection.UpdateConfigExt();
            }
        }

        public void UpdateConfig()
        {
            lock (this.collection)
            {
                this.collection.UpdateConfigExt();
            }
        }
    }
}
