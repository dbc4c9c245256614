/*
 * Code-behind for a UserControl whose constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for PSUPowerChartViewControl.xaml
    /// </summary>
    public partial class PSUPowerChartViewControl : UserControl
    {
        public PSUPowerChartViewControl()
        {
            InitializeComponent();
        }    }
}
