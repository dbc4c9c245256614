/*
 * Code-behind for a modal dialog that only displays a DevicesUpdateProcessViewModel passed in as
 * its DataContext.
 */
using System.Windows;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for DevicesUpdateProcessView.xaml
    /// </summary>
    public partial class DevicesUpdateProcessView
    {
        public DevicesUpdateProcessView()
        {
            InitializeComponent();
        }

        public DevicesUpdateProcessView(DevicesUpdateProcessViewModel context)
            : this()
        {
            DataContext = context;
        }
    }
}
