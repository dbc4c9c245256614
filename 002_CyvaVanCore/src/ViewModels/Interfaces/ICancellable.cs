/*
 * A view model whose cancel command can be read and replaced.
 */
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.Interfaces
{
    public interface ICancellable
    {
        RelayCommand CancelCommand { get; set; }
    }
}
