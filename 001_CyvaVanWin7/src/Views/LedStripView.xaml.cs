/*
 * Code-behind for an LED strip editing view whose DataContext is a device view model. Each
 * DataContext change rebinds the MainPart dependency property to the DataContext's DialogMainPart.
 * Each MainPart change, like Loaded, moves keyboard focus to the descendant TextButton named
 * btnApply. OnGoBack and the Delete key act only when the DataContext is a
 * BarbudaAntiguaLedDeviceViewModelBase: going back cancels and clears DialogMainPart, and Delete
 * runs RemoveCommand.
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
    /// Interaction logic for LedStripView.xaml
    /// </summary>
    public partial class LedStripView
    {
        #region Dependency properties

        /// <summary>
        /// MainPart follows the DataContext's DialogMainPart through the binding made in
        /// BindProperty, and its change callback drives focus.
        /// </summary>
        public static readonly DependencyProperty MainPartProperty =
            DependencyProperty.Register(
                "MainPart",
                typeof(LedStripGroupViewModel),
                typeof(LedStripView),
                new FrameworkPropertyMetadata(OnMainPartChanged));

        #endregion

        #region Constructors

        public LedStripView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used when a view is created with a context object, as NavigationService does when a
        /// parameter is given.
        /// </summary>
        public LedStripView(DeviceViewModelBase context) : this()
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
        /// The callback fires on any value change, including a change to null, so clearing the part
        /// also refocuses.
        /// </summary>
        private static void OnMainPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var ledStrip = obj as LedStripView;
            ledStrip.UpdateMainPartChanged();
        }

        public void UpdateMainPartChanged()
        {
            FocusDefaultUIElement();
        }


        /// <summary>
        /// CancelCommand runs before DialogMainPart is set to null, so cancellation happens while
        /// the part is still set.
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
            // The binding source is the current DataContext object itself, not an inherited one,
            // so it has to be rebuilt on every DataContext change. SetBinding replaces the
            // previous binding.
            var binding = new Binding("DialogMainPart");
            binding.Source = this.DataContext;
            this.SetBinding(MainPartProperty, binding);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            FocusDefaultUIElement();
        }

        /// <summary>
        /// If no TextButton named btnApply is found, focus stays where it is.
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
            // Delete is ignored while a TextBox has focus, so the key still edits text there.
            // RemoveCommand runs only when CanExecute allows it.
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
