namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// A question answered yes or no.
    /// </summary>
    public class CancelMessageBoxViewModel : InfoMessageBoxViewModel
    {
        public CancelMessageBoxViewModel(string message, string title)
            : base(message, title)
        {
        }
    }
}
