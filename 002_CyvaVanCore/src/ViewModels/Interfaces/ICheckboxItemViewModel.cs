/*
 * A checkbox item that reports whether it can be checked.
 */
namespace CyvaVan.Core.ViewModels.Interfaces
{
    public interface ICheckboxItemViewModel
    {
        bool CanCheck { get; }
    }
}
