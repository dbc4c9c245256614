/*
 * Content for a modal notice that a file is unavailable; its layout and behaviour live entirely in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for FileNotAvailable.xaml
    /// </summary>
    public partial class FileNotAvailable : UserControl
    {
        public FileNotAvailable()
        {
            InitializeComponent();
        }
    }
}
