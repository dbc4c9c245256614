/*
 * Code-behind for a UserControl whose constructor only loads its XAML-defined content and adds no
 * logic of its own.
 */
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for SensorGroupControl.xaml
    /// </summary>
    public partial class SensorGroupControl : UserControl
    {
        #region Constructor
        public SensorGroupControl()
        {
            InitializeComponent();
        }


        #endregion
    }
}
