/*
 * Code-behind for the About dialog, which only loads its XAML.
 */
namespace CyvaVan.Win7.Views.ModalDialogs
{
    using System.Windows.Controls;

    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            this.InitializeComponent();
        }
    }
}
