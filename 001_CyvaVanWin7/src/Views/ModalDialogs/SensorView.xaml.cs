/*
 * Sensor dialog content. The constructor hands a sensor view model to the SensorDialogViewModel
 * held in DataContext, and OK runs OkAction before closing the host window.
 */
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.Sensors;
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for SensorView.xaml
    /// </summary>
    public partial class SensorView : UserControl
    {
        public SensorDialogViewModel ViewModel
        {
            get
            {
                return DataContext as SensorDialogViewModel;
            }
        }

        public SensorView()
        {
            InitializeComponent();
        }

        public SensorView(ISensorViewModel context) : this()
        {
            // Nothing here sets DataContext, so it must already hold a SensorDialogViewModel once
            // InitializeComponent returns.
            ViewModel.LoadSensor(context);
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            ViewModel.OkAction();
            Window owner = Window.GetWindow(this);
            owner?.Close();
        }
    }

}
