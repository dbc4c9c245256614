/*
 * Chooses the background template for a Skin enum value. Default, Lime and Light get the textured
 * background, Dark and DeepDark get the plain one, and other values or non-Skin items get null.
 */
using System.Windows.Controls;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.TemplateSelectors
{
    public class SkinBackgroundTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(
            object item,
            System.Windows.DependencyObject container)
        {
            // The item is a boxed enum; null or any other type returns null.
            if (item is Skin)
            {
                var skin = (Skin)item;
                {
                    if (skin == Skin.Default || skin == Skin.Lime || skin == Skin.Light)
                    {
                        return this.TexturedBackgroundTemplate;
                    }

                    if (skin == Skin.Dark || skin == Skin.DeepDark)
                    {
                        return this.PlainBackgroundTemplate;
                    }
                }
            }

            return null;
        }

        public System.Windows.DataTemplate TexturedBackgroundTemplate { get; set; }

        public System.Windows.DataTemplate PlainBackgroundTemplate { get; set; }
    }
}
