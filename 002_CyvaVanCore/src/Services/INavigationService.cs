/*
 * Moves between the client's pages by key, with a parameter, and back.
 */
namespace CyvaVan.Core.Services
{
    public interface INavigationService
    {
        void GoBack();

        void NavigateTo(string pageKey, object parameter);
    }
}
