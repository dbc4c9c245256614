/*
 * Shows a single object by wrapping the given context in a one-element ObservableCollection, which
 * becomes the window's DataContext after InitializeComponent has built the XAML.
 */
using System.Windows;
using System.Collections.ObjectModel;

namespace CyvaVan.Win7.Windows
{
    /// <summary>
    /// Interaction logic for DragWindow.xaml
    /// </summary>
    public partial class DragWindow : Window
    {
        public DragWindow(object context)
        {
            InitializeComponent();
            var collection = new ObservableCollection<object>();
            collection.Add(context);
            this.DataContext = collection;
        }
    }
}
