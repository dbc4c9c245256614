using System.Windows.Controls;

namespace CyvaVan.Win7.Views
{
    /// <summary>
    /// Interaction logic for ConfigureFanSensorView.xaml
    /// </summary>
    public partial class ConfigureFanSensorView : UserControl
    {
        /// <summary>
        /// Only loads the markup; no other setup happens here.
        /// </summary>
        public ConfigureFanSensorView()
        {
            InitializeComponent();
        }
    }
}
