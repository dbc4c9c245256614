/*
 * Typed key-value store offering generic Get and Set by string key, plus UpdateConfig.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IKeyValueStore
    {
        T Get<T>(string key);

        void Set<T>(string key, T value);

        void UpdateConfig();
    }
}
