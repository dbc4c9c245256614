/*
 * Hosts the drag-and-drop configuration canvas. Once loaded, it hands its case image, tile list
 * and canvas items to the static ConfigureDragUtils, and it then forwards drops to that class.
 * Drag-over feedback is always set to no-drop, and context menus open only on the bare canvas.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Controls;

namespace CyvaVan.Win7.Views
{
    /// <summary>
    /// Interaction logic for ConfigureView.xaml
    /// </summary>
    public partial class ConfigureView : UserControl
    {
        public ConfigureView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        public ConfigureViewModel ViewModel
        {
            get
            {
                return DataContext as ConfigureViewModel;
            }
        }

        /// <summary>
        /// These static slots are shared, so they hold the elements of whichever view raised Loaded
        /// most recently.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            ConfigureDragUtils.Image = CaseImage;
            ConfigureDragUtils.TileList = TilesCollection;
            ConfigureDragUtils.EditableTilesCollection = CanvasItemsControl.Items;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            ConfigureDragUtils.OnDrop(sender, e);
        }

        private void Canvas_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
           
            // A right-click on a child element marks the event handled, which cancels the menu;
            // only a click on the canvas background opens it.
            if (!(e.OriginalSource is Canvas))
            {
                e.Handled = true;
            }
        }

        private void OnDragEvent(object sender, DragEventArgs e)
        {
            // The no-drop effect is set on every drag event; when ConfigureDragUtils has no drag
            // element, the event is also marked handled.
            e.Effects = DragDropEffects.None;
            if (ConfigureDragUtils.DragElement == null)
            {
                e.Handled = true;
            }
        }
    }
}
