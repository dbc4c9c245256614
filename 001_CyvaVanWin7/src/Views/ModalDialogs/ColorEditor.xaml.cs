/*
 * Code-behind for a modal color dialog whose DataContext is a ColorPicker. The constructor copies
 * the picker's RgbColor into the editor element named ColorPicker as its initial, previous and
 * selected color, in RGB mode. OK writes the selected color back to the picker and closes the
 * hosting window.
 */
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls;
using CyvaVan.Win7.Controls;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for ColorEditor.xaml
    /// </summary>
    public partial class ColorEditor 
    {
        public ColorEditor()
        {
            InitializeComponent();
        }

        public ColorEditor(object context) : this()
        {
            DataContext = context;
            CyvaVan.Common.Shared.Settings.RgbColor rgbColor = (context as ColorPicker).Color;
            // FromRgb builds an opaque color; for example, an RgbColor of 255, 128, 0 becomes that
            // color with alpha 255.
            Color wpfColor = Color.FromRgb(rgbColor.Red, rgbColor.Green, rgbColor.Blue);
            ColorPicker.InitialColor = wpfColor;
            ColorPicker.PreviousColor = wpfColor;
            ColorPicker.SelectedColor = wpfColor;
            ColorPicker.ColorMode = Telerik.Windows.Controls.ColorEditor.ColorMode.RGB;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Color color = ColorPicker.SelectedColor;
            (DataContext as ColorPicker).Color = new CyvaVan.Common.Shared.Settings.RgbColor(color.R, color.G, color.B);
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                win.Close();
            }
        }
    }
}
