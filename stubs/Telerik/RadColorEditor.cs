// Stands in for Telerik.Windows.Controls.RadColorEditor and its ColorEditor.ColorMode: the editor's colours and mode.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadColorEditor : Control
    {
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

        public ColorEditor.ColorMode ColorMode
        {
            get => (ColorEditor.ColorMode)GetValue(ColorModeProperty);
            set => SetValue(ColorModeProperty, value);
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
