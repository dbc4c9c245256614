/*
 * Device list dialog content; once the XAML is loaded, any selection in DevicesList is cleared.
 */
using System.Windows.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    public partial class DevicesView : UserControl
    {
        public DevicesView()
        {
            InitializeComponent();
            DevicesList.UnselectAll();
        }
    }
}
