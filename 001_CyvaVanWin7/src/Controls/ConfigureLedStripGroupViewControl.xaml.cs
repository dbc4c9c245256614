/*
 * WPF user control code-behind whose only logic is a constructor that loads the layout defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CyvaVan.Win7.Views;
using System.Xml.Serialization;
using CyvaVan.Common.Shared;
using Telerik.Windows.Controls;
using CyvaVan.Common.DevicesDefinitions;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for ConfigureLedStripGroupViewControl.xaml
    /// </summary>
    public partial class ConfigureLedStripGroupViewControl : UserControl
    {
        public ConfigureLedStripGroupViewControl() {
            // Named elements from the markup exist only after this call.
            InitializeComponent();
        }
    }
}
