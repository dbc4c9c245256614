/*
 * Code-behind for a modal dialog that resets its ChooseCaseImageViewModel on construction and
 * saves it on OK before closing its hosting window.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for ChooseCaseImageView.xaml
    /// </summary>
    public partial class ChooseCaseImageView
    {
        public ChooseCaseImageViewModel ViewModel
        {
            get { return DataContext as ChooseCaseImageViewModel; }
        }

        public ChooseCaseImageView()
        {
            InitializeComponent();
            // ViewModel reads DataContext right after InitializeComponent, so the DataContext has
            // to be supplied by the XAML at this point.
            ViewModel.ResetDialog();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // Save runs before the window is closed; the window is only closed when the view is
            // hosted in one.
            ViewModel.Save();
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                win.Close();
            }
        }
    }
}
