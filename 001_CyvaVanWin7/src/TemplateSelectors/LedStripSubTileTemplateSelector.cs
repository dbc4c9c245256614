/*
 * Picks the sub-tile template for a LedStripGroupViewModel from its parent's DialogLedStripMode.
 * LedStrip, SpecOmegaRgb and DramRgbPro each get their own template. Any other mode, and any item
 * that is not a group view model, gets LedFan. Null is never returned unless LedFan itself is
 * unset.
 */
using System.Windows.Controls;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.TemplateSelectors
{
    public class LedStripSubTileTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(
            object item,
            System.Windows.DependencyObject container)
        {
            var ledStripGroup = item as LedStripGroupViewModel;

            if (ledStripGroup != null)
            {
                // The mode comes from the parent view model, not from the group, so groups under
                // one parent all get the same template.
                switch (ledStripGroup.ParentViewModel.DialogLedStripMode)
                {
                    case LedStripMode.LedStrip:
                        return this.LedStrip;
                    
                        case LedStripMode.SpecOmegaRgb:
                            return this.SpecOmegaLedStrip;

                       case LedStripMode.DramRgbPro:
                        return this.LedDramPro;
                }
            }

            // This is the default for unmatched modes as well as non-group items.
            return this.LedFan;
        }

        public System.Windows.DataTemplate SingleLed { get; set; }

        public System.Windows.DataTemplate LedFan { get; set; }

        public System.Windows.DataTemplate LedStrip { get; set; }
        
        public System.Windows.DataTemplate SpecOmegaLedStrip { get; set; }

        public System.Windows.DataTemplate LedDramPro { get; set; }
    }
}
