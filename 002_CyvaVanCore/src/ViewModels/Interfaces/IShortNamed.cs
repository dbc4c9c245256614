namespace CyvaVan.Core.ViewModels.Interfaces
{
    /// <summary>
    /// A sensor whose tile shows its name without its device's.
    /// </summary>
    public interface IShortNamed
    {
    }
}
