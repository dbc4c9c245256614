/*
 * Code-behind for the SpecOmega LED strip view, whose DataContext is a device view model. Whenever
 * the DataContext changes, MainPart is bound to that object's DialogMainPart. Any MainPart change,
 * and the Loaded event, focus the descendant TextButton named btnApply. When the DataContext is a
 * BarbudaAntiguaLedDeviceViewModelBase, going back runs CancelCommand and clears DialogMainPart,
 * and the Delete key runs RemoveCommand. Any other DataContext type makes both actions do nothing.
 */
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls;
using CyvaVan.Win7.Utils;

using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace CyvaVan.Win7.Views
{
    /// <summary>
    /// Interaction logic for SpecOmegaLedStripView.xaml
    /// </summary>
    public partial class SpecOmegaLedStripView
    {
        #region Dependency properties

        /// <summary>
        /// Registered on SpecOmegaLedStripView; its value comes from the binding set in
        /// BindProperty, and its change callback drives focus.
        /// </summary>
        public static readonly DependencyProperty MainPartProperty =
            DependencyProperty.Register(
                "MainPart",
                typeof(LedStripGroupViewModel),
                typeof(SpecOmegaLedStripView),
                new FrameworkPropertyMetadata(OnMainPartChanged));

        #endregion

        #region Constructors

        public SpecOmegaLedStripView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used when the view is created with a context object; it runs the parameterless
        /// constructor first, so the XAML is built before DataContext is set.
        /// </summary>
        public SpecOmegaLedStripView(DeviceViewModelBase context) : this()
        {
            DataContext = context;            
        }

        #endregion

        #region Properties

        [Bindable(true)]
        public LedStripGroupViewModel MainPart
        {
            get { return (LedStripGroupViewModel)GetValue(MainPartProperty); }
            set { SetValue(MainPartProperty, value); }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Runs for every value change, including one to null, so clearing DialogMainPart also
        /// refocuses btnApply.
        /// </summary>
        private static void OnMainPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var ledStrip = obj as SpecOmegaLedStripView;
            ledStrip.UpdateMainPartChanged();
        }

        public void UpdateMainPartChanged()
        {
            FocusDefaultUIElement();
        }


        /// <summary>
        /// The cancel command runs while DialogMainPart is still set; the part is cleared only
        /// afterwards.
        /// </summary>
        public void OnGoBack(object sender, RoutedEventArgs args)
        {
            if (this.DataContext is BarbudaAntiguaLedDeviceViewModelBase)
            {
                var model = this.DataContext as BarbudaAntiguaLedDeviceViewModelBase;
                model.CancelCommand.Execute(null);
                model.DialogMainPart = null;
            }
        }

        #endregion

        #region Privates

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            BindProperty();
        }

        private void BindProperty()
        {
            // The source is set to the DataContext object at this moment, so the binding does not
            // follow later DataContext changes by itself. OnDataContextChanged therefore rebuilds
            // it, and SetBinding replaces the old binding.
            var binding = new Binding("DialogMainPart");
            binding.Source = this.DataContext;
            this.SetBinding(MainPartProperty, binding);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            FocusDefaultUIElement();
        }

        /// <summary>
        /// Looks for a TextButton named btnApply among the descendants; when none exists, focus is
        /// left unchanged.
        /// </summary>
        private void FocusDefaultUIElement()
        {
            var textBtn = UIHelper.FindChild<TextButton>(this, "btnApply");
            if (textBtn != null)
            {
                textBtn.Focus();
            }
        }

        /// <summary>remove the LightNode on pressing Delete key</summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A Delete pressed inside a TextBox is left for text editing. RemoveCommand runs only
            // when its CanExecute returns true.
            if (e.Key == Key.Delete && !(Keyboard.FocusedElement is TextBox) && this.DataContext is BarbudaAntiguaLedDeviceViewModelBase)
            {
                var model = this.DataContext as BarbudaAntiguaLedDeviceViewModelBase;
                if (model.RemoveCommand.CanExecute(null))
                {
                    model.RemoveCommand.Execute(null);
                }
            }
        }

        #endregion
    }
}
