// Stands in for Telerik.Windows.Controls.RadNumericUpDown: a nullable Value kept between Minimum and Maximum, raising ValueChanged, edited in its template (Themes/Generic.xaml).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadNumericUpDown : Control
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(RadNumericUpDown),
                new PropertyMetadata(double.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(RadNumericUpDown),
                new PropertyMetadata(double.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadNumericUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValuePropertyChanged, ClampValue));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(RadNumericUpDown),
                new PropertyMetadata(true));

        static RadNumericUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadNumericUpDown), new FrameworkPropertyMetadata(typeof(RadNumericUpDown)));
        }

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// double.MinValue, the default, means no lower bound.
        /// </summary>
        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// double.MaxValue, the default, means no upper bound.
        /// </summary>
        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// Null when the spinner is empty.
        /// </summary>
        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        /// <summary>
        /// The template's "increase" and "decrease" buttons step the value by one; an empty value
        /// steps from zero.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Step("increase", 1);
            this.Step("decrease", -1);
        }

        private void Step(string part, double change)
        {
            if (this.GetTemplateChild(part) is ButtonBase button)
            {
                button.Click += (sender, e) => this.SetCurrentValue(ValueProperty, (this.Value ?? 0) + change);
            }
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        /// <summary>
        /// An empty value stays empty; a number is clamped into [Minimum, Maximum]. For example,
        /// with Minimum 0 and Maximum 100, 120 becomes 100 and -5 becomes 0.
        /// </summary>
        private static object ClampValue(DependencyObject d, object baseValue)
        {
            var upDown = (RadNumericUpDown)d;
            var value = (double?)baseValue;
            if (!value.HasValue)
            {
                return null;
            }
            return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, value.Value));
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (RadNumericUpDown)d;
            upDown.ValueChanged?.Invoke(upDown, new RadRangeBaseValueChangedEventArgs((double?)e.OldValue, (double?)e.NewValue));
        }
    }

    public class RadRangeBaseValueChangedEventArgs : EventArgs
    {
        public RadRangeBaseValueChangedEventArgs(double? oldValue, double? newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public double? OldValue { get; }

        public double? NewValue { get; }
    }
}
