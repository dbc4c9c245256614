using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// A message with a title and an OK button.
    /// </summary>
    public class InfoMessageBoxViewModel : ViewModelBase
    {
        public InfoMessageBoxViewModel(string message, string title)
        {
            this.Message = message;
            this.Title = title;
        }

        public static string DialogKey => "InfoMessageBox";

        public string Message { get; }

        public string Title { get; set; }
    }
}
