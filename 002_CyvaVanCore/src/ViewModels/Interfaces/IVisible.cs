/*
 * A view model that reports whether it is visible.
 */
namespace CyvaVan.Core.ViewModels.Interfaces
{
    public interface IVisible
    {
        bool IsVisible { get; }
    }
}
