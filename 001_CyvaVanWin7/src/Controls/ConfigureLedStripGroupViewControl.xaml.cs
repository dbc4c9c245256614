using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CyvaVan.Win7.Views;
using CyvaVan.Win7.ViewModels;
using System.Xml.Serialization;
using CyvaVan.Common.Shared;
using Telerik.Windows.Controls;
using CyvaVan.Win7.ModuleExtensions.LedStripModuleExtension.Models;
using CyvaVan.Win7.ModuleExtensions.LedStripModuleExtension.ColorPickerMvvm;
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Win7.ModuleExtensions.LedStripModuleExtension.ViewModels;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for ConfigureLedStripGroupViewControl.xaml
    /// </summary>
    public partial class ConfigureLedStripGroupViewControl : UserControl
    {
        /// <summary>
        /// Holds no state or logic; the view is only a placeholder for LED strip group setup.
        /// </summary>
        public ConfigureLedStripGroupViewControl() {
            // Loads the XAML layout, an empty container named control with no children.
            InitializeComponent();
        }
    }
}
