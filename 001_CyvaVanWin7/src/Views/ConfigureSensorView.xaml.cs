/*
 * Code-behind for a sensor configuration control that adds two bindable dependency properties,
 * orientation and icon visibility, which parents can set or bind. Orientation defaults to Vertical
 * and icon visibility defaults to Visible. Both properties register change callbacks, and each of
 * those callbacks has an empty body.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.Views
{
    /// <summary>
    /// Interaction logic for ConfigureSensorView.xaml
    /// </summary>
    public partial class ConfigureSensorView : UserControl
    {
        /// <summary>
        /// The registered name "Orientation" must match the wrapper property's name, or XAML
        /// bindings to it will not resolve.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", 
            typeof(Orientation), 
            typeof(ConfigureSensorView),
            new FrameworkPropertyMetadata(Orientation.Vertical, OnOrientationChanged)
        );

        /// <summary>
        /// WPF bindings and styles call SetValue directly and skip this wrapper, so logic placed in
        /// the getter or setter would not run for them.
        /// </summary>
        [Bindable(true)]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Registered the same way as Orientation, with Visible as its default value.
        /// </summary>
        public static readonly DependencyProperty IconVisibilityProperty = DependencyProperty.Register(
            "IconVisibility",
            typeof(Visibility),
            typeof(ConfigureSensorView),
            new FrameworkPropertyMetadata(Visibility.Visible, OnIconVisibilityChanged)
        );
        [Bindable(true)]
        public Visibility IconVisibility
        {
            get { return (Visibility)GetValue(IconVisibilityProperty); }
            set { SetValue(IconVisibilityProperty, value); }
        }

        public ConfigureSensorView()
        {
            InitializeComponent();
        }

        private static void OnOrientationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnIconVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }
    }
}
