// Stands in for Telerik.Windows.Controls.RadColorEditor and its ColorEditor.ColorMode: the editor's colours and mode; its template (Themes/Generic.xaml) edits the red, green and blue of SelectedColor.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadColorEditor : Control
    {
        static RadColorEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadColorEditor), new FrameworkPropertyMetadata(typeof(RadColorEditor)));
        }

        public static readonly DependencyProperty InitialColorProperty =
            DependencyProperty.Register("InitialColor", typeof(Color), typeof(RadColorEditor));

        public static readonly DependencyProperty PreviousColorProperty =
            DependencyProperty.Register("PreviousColor", typeof(Color), typeof(RadColorEditor));

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(RadColorEditor),
                new FrameworkPropertyMetadata(default(Color), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ColorModeProperty =
            DependencyProperty.Register("ColorMode", typeof(ColorEditor.ColorMode), typeof(RadColorEditor));

        public Color InitialColor
        {
            get => (Color)GetValue(InitialColorProperty);
            set => SetValue(InitialColorProperty, value);
        }

        public Color PreviousColor
        {
            get => (Color)GetValue(PreviousColorProperty);
            set => SetValue(PreviousColorProperty, value);
        }

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        /// <summary>
        /// Stored but read nowhere in this stub, so the template shows the same red, green and blue
        /// sliders whatever the mode; in Telerik, the mode picks the colour model the editor shows.
        /// </summary>
        public ColorEditor.ColorMode ColorMode
        {
            get => (ColorEditor.ColorMode)GetValue(ColorModeProperty);
            set => SetValue(ColorModeProperty, value);
        }

        /// <summary>
        /// The template's "red", "green" and "blue" sliders each set their channel of SelectedColor.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Edit("red", (color, value) => Color.FromArgb(color.A, value, color.G, color.B));
            this.Edit("green", (color, value) => Color.FromArgb(color.A, color.R, value, color.B));
            this.Edit("blue", (color, value) => Color.FromArgb(color.A, color.R, color.G, value));
        }

        private void Edit(string part, Func<Color, byte, Color> change)
        {
            if (this.GetTemplateChild(part) is RangeBase channel)
            {
                // Here the sliders only write SelectedColor; setting SelectedColor does not move
                // them, whereas Telerik's editor updates its inputs to the new colour.
                channel.ValueChanged += (sender, e) => this.SetCurrentValue(SelectedColorProperty, change(this.SelectedColor, (byte)e.NewValue));
            }
        }
    }
}

namespace Telerik.Windows.Controls.ColorEditor
{
    public enum ColorMode
    {
        RGB
    }
}
