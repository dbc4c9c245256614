/*
 * Text edit dialog content. OK commits through the view model only while OkEnabled is true, then
 * closes the host window with DialogResult true; otherwise the text box is focused again.
 */
using System.Windows.Controls;
using System.Windows;
using CyvaVan.Core.ViewModels.ModalDialog;
using System.Windows.Input;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for TextEditDialog.xaml
    /// </summary>
    public partial class TextEditDialog : UserControl
    {
        public TextEditViewModel ViewModel
        {
            get { return DataContext as TextEditViewModel; }
        }

        public TextEditDialog(object context)
        {
            DataContext = context;
            InitializeComponent();

            // Focus is set on Loaded because the text box cannot take keyboard focus before it is
            // in the visual tree.
            Loaded += (sender, args) =>
            {
                  Keyboard.Focus(textBox);
                  textBox.SelectAll();
            };
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel.OkEnabled)
            {
                ViewModel.Ok();
                Window owner = Window.GetWindow(this);
                if (owner != null)
                {
                    // DialogResult true tells the ShowDialog caller that the edit was accepted.
                    owner.DialogResult = true;
                    owner.Close();
                }
            }
            else
            {
                Keyboard.Focus(textBox);
                textBox.SelectAll();
            }
        }
    }
}
