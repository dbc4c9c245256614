namespace CyvaVan.Core.ViewModels.Interfaces
{
    /// <summary>
    /// A device that can keep its current settings in its own memory.
    /// </summary>
    public interface ICanStoreSettings
    {
        void StoreSettings();
    }
}
