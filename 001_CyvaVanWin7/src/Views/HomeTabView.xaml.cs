/*
 * Code-behind for the home tab; ViewModel exposes the DataContext as a HomeTabViewModel.
 */
namespace CyvaVan.Win7.Views
{
    using System.Windows.Controls;

    using CyvaVan.Core.ViewModels;

    public partial class HomeTabView : UserControl
    {
        public HomeTabView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Null when the DataContext is unset or of another type.
        /// </summary>
        public HomeTabViewModel ViewModel => this.DataContext as HomeTabViewModel;
    }
}
