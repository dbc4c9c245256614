namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// One page of the sensor dialog.
    /// </summary>
    public class SensorDialogTabViewModel
    {
        public SensorDialogTabViewModel(string title, object content)
        {
            this.Title = title;
            this.Content = content;
        }

        public string Title { get; }

        public object Content { get; }
    }
}
