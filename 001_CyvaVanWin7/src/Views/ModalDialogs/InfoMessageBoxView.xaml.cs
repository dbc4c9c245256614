/*
 * Informational message box content; the constructor taking an InfoMessageBoxViewModel loads the
 * XAML first and then makes that view model the data context for its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for InfoMessageBoxView.xaml
    /// </summary>
    public partial class InfoMessageBoxView : UserControl
    {
        public InfoMessageBoxView()
        {
            InitializeComponent();
        }

        public InfoMessageBoxView(InfoMessageBoxViewModel context) : this()
        {
            this.DataContext = context;
        }
    }
}
