/*
 * Shows a headed strip of sensors and collapses itself when there is nothing to show. It is
 * visible when SensorsView holds at least one item or when the configure button is visible. It
 * listens to CollectionChanged on the current SensorsView, so adding or removing items recomputes
 * visibility. The strip starts collapsed because, when the constructor runs, SensorsView is null
 * and the button visibility defaults to Collapsed. Setting the button to Visible shows the strip
 * at once, while setting it back to Collapsed leaves the strip unchanged until the next collection
 * change or SensorsView assignment.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for SensorsStripControl.xaml
    /// </summary>
    public partial class SensorsStripControl : UserControl
    {
        #region Construction

        public SensorsStripControl()
        {
            InitializeComponent();
            SetVisibility(SensorsView);
        }

        #endregion

        #region Public properties

        #region // Header //

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header",
            typeof(string), typeof(SensorsStripControl), new PropertyMetadata(string.Empty));

        public string Header
        {
            get
            {
                return (string)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        #endregion

        // SensorsView
        #region // SensorsView //

        public static readonly DependencyProperty SensorsViewProperty = DependencyProperty.Register("SensorsView",
            typeof(ICollectionView), typeof(SensorsStripControl), new PropertyMetadata(null, SensorsViewPropertyChanged));

        public ICollectionView SensorsView
        {
            get
            {
                return (ICollectionView)GetValue(SensorsViewProperty);
            }
            set
            {
                // When this setter is called from the change callback, GetValue already returns
                // the new view. The handler is then removed and re-added on the same view, which
                // leaves it attached exactly once.
                var oldValue = (ICollectionView) GetValue(SensorsViewProperty);
                if (oldValue != null)
                    oldValue.CollectionChanged -= SensorsCollectionChanged;
                
                if (value != null)
                    value.CollectionChanged +=SensorsCollectionChanged;
                
                // When code calls this setter directly, SetValue fires the change callback, which
                // calls the setter again with the same value. That inner SetValue sees no change
                // and raises no further callback, so the recursion stops after one round.
                SetValue(SensorsViewProperty, value);
                SetVisibility(value);
            }
        }

        private static void SensorsViewPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = (SensorsStripControl)o;
            var oldView = e.OldValue as ICollectionView;
            if (oldView != null)
                oldView.CollectionChanged -= control.SensorsCollectionChanged;
            // Bindings and styles set the value without going through the CLR setter, so the
            // callback routes through it to keep the subscription and visibility in step.
            control.SensorsView = e.NewValue as ICollectionView;
        }

        private void SensorsCollectionChanged(object o, NotifyCollectionChangedEventArgs e)
        {
            SetVisibility(o as ICollectionView);
        }

        private void SetVisibility(ICollectionView view)
        {
            // Because && binds tighter than ||, the strip is visible when the view exists and is
            // not empty, or when the button is visible. Example: an empty view with the button
            // collapsed gives Collapsed.
            SetVisibility(view != null && view.IsEmpty == false || ConfigureButtonVisibility == Visibility.Visible);
        }

        private void SetVisibility(bool value)
        {
            Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region ConfigureCommand

        public static readonly DependencyProperty ConfigureCommandProperty = DependencyProperty.Register("ConfigureCommand",
            typeof(ICommand), typeof(SensorsStripControl), new FrameworkPropertyMetadata(OnConfigureCommandChanged));

        public ICommand ConfigureCommand
        {
            get
            {
                return (ICommand)GetValue(ConfigureCommandProperty);
            }
            set
            {
                SetValue(ConfigureCommandProperty, value);
            }
        }

        private static void OnConfigureCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }

        #endregion

        // IsConfigureButtonVisible
        #region // IsConfigureButtonVisible // 

        public static readonly DependencyProperty ConfigureButtonVisibilityProperty = DependencyProperty.Register("ConfigureButtonVisibility",
            typeof(Visibility), typeof(SensorsStripControl), new FrameworkPropertyMetadata(Visibility.Collapsed, OnIsConfigureButtonVisibleChanged));

        public Visibility ConfigureButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(ConfigureButtonVisibilityProperty);
            }
            set
            {
                SetValue(ConfigureButtonVisibilityProperty, value);
            }
        }


        private static void OnIsConfigureButtonVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = (SensorsStripControl)obj;
            var visibility = ((Visibility) args.NewValue);
            // The button follows this property directly, and only the Visible case can change the
            // strip's own visibility here.
            control.configureButton.Visibility = visibility;
            if ((visibility == Visibility.Visible) && (control.Visibility != Visibility.Visible))
            {
                control.SetVisibility(true);
            }
        }

        #endregion

        #endregion
    }
}
