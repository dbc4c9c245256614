/*
 * Code-behind for an LED strip editing view that exposes Orientation, which defaults to Vertical,
 * and SelectedItem, a LedStripGroupViewModel, as bindable dependency properties. Neither change
 * callback does anything, so both values are only stored for bindings and readers. After
 * InitializeComponent runs, two converter resources each receive a reference to this control
 * through their Control property.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.ValueConverters;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for SensorLedStripEditViewControl.xaml
    /// </summary>
    public partial class SensorLedStripEditViewControl
    {
        #region Constructor

        public SensorLedStripEditViewControl()
        {
            InitializeComponent();

            InitializeConverters();
        }

        private void InitializeConverters()
        {
            // FindResource throws when a key cannot be resolved, so both keys must be found from
            // this control, its ancestors or the application resources. The as-casts and null
            // checks only skip a resource that has a different type.
            var converterStyle = FindResource("ledStripEditStyleConverter") as LedStripEditStyleConverter;
            if (converterStyle != null) converterStyle.Control = this;
            var converterButtonStyle = FindResource("ledStripButtonStyleConverter") as LedStripButtonStyleConverter;
            if (converterButtonStyle != null) converterButtonStyle.Control = this;
        }

        #endregion

        #region Public properties
        //Orientation: Horizontal
        //Orientation: Vertical

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(Orientation), typeof(SensorLedStripEditViewControl), new FrameworkPropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        [Bindable(true)]
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        private static void OnOrientationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            
        }



        /// <summary>
        /// No default is registered, so SelectedItem stays null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem",
            typeof(LedStripGroupViewModel), typeof(SensorLedStripEditViewControl), new FrameworkPropertyMetadata(OnSelectedItemChanged));

        [Bindable(true)]
        public LedStripGroupViewModel SelectedItem
        {
            get
            {
                return (LedStripGroupViewModel)GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        private static void OnSelectedItemChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {

        }

        #endregion

    }
}
