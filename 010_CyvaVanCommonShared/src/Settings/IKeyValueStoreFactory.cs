/*
 * Hands out a general store and per-profile stores; the guid defaults to null.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IKeyValueStoreFactory
    {
        IKeyValueStore GetGeneralStore();
        IKeyValueStore GetProfileStore(string guid = null);

        void UpdateConfig();
    }
}
