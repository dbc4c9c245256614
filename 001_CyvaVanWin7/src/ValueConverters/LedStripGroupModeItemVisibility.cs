/*
 * Decides from two bound values whether an item applies, returning true only when the strip mode
 * is Led and the selected group mode is Strimers.
 */
using System.Windows;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Utils;

namespace CyvaVan.Win7.ValueConverters {
    public class LedStripGroupModeItemVisibility : OneWayMultiValueConverter {

        public override object DoConvert(object[] values, object parameter) {
            var standaloneLedStripsMode = (LedStripMode)values[0];
            // A soft cast, so a missing or differently typed selection becomes null and yields
            // false, unlike the hard cast above.
            var curLedStripGroupModeModel = (values[1] as ComboboxItemBase<LedStripGroupMode>);

            return standaloneLedStripsMode == LedStripMode.Led
                && curLedStripGroupModeModel != null
                && curLedStripGroupModeModel.Value == LedStripGroupMode.Strimers;
        }
    }
}
