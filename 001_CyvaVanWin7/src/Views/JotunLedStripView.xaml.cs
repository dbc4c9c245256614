/*
 * Code-behind for an LED strip editing view that binds its MainPart dependency property to the
 * DialogMainPart of its current DataContext and keeps keyboard focus on the child button named
 * btnApply. The binding is rebuilt on each DataContext change, and focus is moved on Loaded and on
 * each MainPart change when the button is found. Going back cancels through the view model and
 * then clears DialogMainPart. Delete outside a TextBox invokes RemoveCommand when it can execute.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls;
using CyvaVan.Win7.Utils;
using Telerik.Windows.Controls;

namespace CyvaVan.Win7.Views
{
    public partial class JotunLedStripView
    {
        #region Main Part

        /// <summary>
        /// Identified the MainPart dependency property
        /// </summary>
        public static readonly DependencyProperty MainPartProperty =
          DependencyProperty.Register("MainPart",
          typeof(LedStripGroupViewModel),
          typeof(JotunLedStripView),
          new FrameworkPropertyMetadata(OnMainPartChanged));

        /// <summary>
        /// Gets or sets the MainPart property.
        /// </summary>
        [Bindable(true)]
        public LedStripGroupViewModel MainPart
        {
            get { return GetValue(MainPartProperty) as LedStripGroupViewModel; }
            set { SetValue(MainPartProperty, value); }
        }

        /// <summary>
        /// Handles changes to the MainPart property.
        /// </summary>
        private static void OnMainPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            JotunLedStripView ctrl = obj as JotunLedStripView;
            // The static callback recovers the view instance from obj and forwards to it.
            ctrl.UpdateMainPartChanged();
        }

        /// <summary>
        /// Reacts to changes of the MainPart property.
        /// </summary>
        public void UpdateMainPartChanged()
        {
            // Every MainPart change, including to null, refocuses the apply button so it follows
            // the newly shown part.
            FocusDefaultUIElement();
        }

        #endregion

        public JotunLedStripView()
        {
            InitializeComponent();
        }

        public JotunLedStripView(DeviceViewModelBase context)
            : this()
        {
            this.DataContext = context;
        }

        public void OnGoBack(object sender, RoutedEventArgs args)
        {
            var vm = this.DataContext as BarbudaAntiguaLedDeviceViewModelBase;

            if (vm != null)
            {
                vm.CancelCommand.Execute(null);
                vm.DialogMainPart = null;
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.BindProperty();
        }

        private void BindProperty()
        {
            var viewBinding = new Binding("DialogMainPart");
            // Source is fixed to the DataContext at this moment instead of inherited, so the
            // binding has to be recreated whenever the DataContext changes; SetBinding overwrites
            // the previous binding.
            viewBinding.Source = this.DataContext;
            this.SetBinding(MainPartProperty, viewBinding);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.FocusDefaultUIElement();
        }

        private void FocusDefaultUIElement()
        {
            // Set focus on button
            var button = UIHelper.FindChild<TextButton>(this, "btnApply");
            if (button != null)
            {
                button.Focus();
            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete pressed inside a TextBox stays with the text; anywhere else it triggers
            // removal, and only after CanExecute confirms that the command is enabled.
            if (e.Key == Key.Delete && !(Keyboard.FocusedElement is TextBox))
            {
                var vm = this.DataContext as BarbudaAntiguaLedDeviceViewModelBase;

                if (vm != null && vm.RemoveCommand.CanExecute(null))
                {
                    vm.RemoveCommand.Execute(null);
                }
            }
        }
    }
}
