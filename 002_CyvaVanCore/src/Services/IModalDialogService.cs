using System.Threading.Tasks;

namespace CyvaVan.Core.Services
{
    public interface IModalDialogService
    {
        /// <summary>
        /// Shows the dialog registered under the key with the view model as its context; the task
        /// ends with the dialog's result.
        /// </summary>
        Task<bool> ShowDialog(string pageKey, object parameter = null);
    }
}
