/*
 * Content for a modal notice that an old version was detected; its layout and behaviour come
 * entirely from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for OldVersionDetectedView.xaml
    /// </summary>
    public partial class OldVersionDetectedView : UserControl
    {
        public OldVersionDetectedView()
        {
            InitializeComponent();
        }
    }
}
