/*
 * Picks a template for DRAM LED view models, choosing the RGB Pro template or the plain DRAM
 * template by the item's runtime type. It returns null for other items.
 */
namespace CyvaVan.Win7.TemplateSelectors
{
    using System.Windows;
    using System.Windows.Controls;
    using CyvaVan.Core.ViewModels.Dram;

    public class DramTileTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(
            object item,
            System.Windows.DependencyObject container)
        {
            // If the container is not a FrameworkElement, the method returns null even for a known
            // item type.
            var element = container as FrameworkElement;

            if (element != null)
            {
                // The Pro type is tested first, so an item that matches both checks gets the Pro
                // template.
                if (item is DramRgbProLedViewModel)
                {
                    return DramRgbProLedTemplate;
                }

                if (item is DramLedViewModel)
                {
                    return DramLedTemplate;
                }
            }

            return null;
        }

        public DataTemplate DramLedTemplate { get; set; }

        public DataTemplate DramRgbProLedTemplate { get; set; }
    }
}
