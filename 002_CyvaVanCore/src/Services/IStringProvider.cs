namespace CyvaVan.Core.Services
{
    /// <summary>
    /// Localized text by resource key.
    /// </summary>
    public interface IStringProvider
    {
        string GetString(object key);
    }
}
