/*
 * Code-behind whose only job is loading the control's XAML markup.
 */
using System.Windows.Controls;

namespace CyvaVan.Win7.Controls
{
    public partial class DoubleFanChartControl
    {
        public DoubleFanChartControl()
        {
            InitializeComponent();
        }
    }
}
