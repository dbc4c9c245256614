/*
 * Profile management dialog content; its bindings come from whatever object is passed in as the
 * data context.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for ManageProfilesView.xaml
    /// </summary>
    public partial class ManageProfilesView : UserControl
    {
        /// <summary>
        /// Typed view of DataContext; it is null when the context is not a ManageProfilesViewModel.
        /// </summary>
        public ManageProfilesViewModel ViewModel
        {
            get
            {
                return DataContext as ManageProfilesViewModel;
            }
        }

        public ManageProfilesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts any object as the context, so ViewModel can be null.
        /// </summary>
        public ManageProfilesView(object context) : this()
        {
            DataContext = context;
        }
    }
}
