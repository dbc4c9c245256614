/*
 * Produces the sorted, localized list of group modes that a LED strip group may choose from, as
 * combo box items. The constructor localizes every mode once, and each conversion picks the
 * allowed modes and looks each one up in that cache. The converter expects the strip mode at index
 * 0, the device protocol at 1, the group view model at 2 and an integer at 3.
 */
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters
{
    public class LedStripGroupModesConverter : OneWayMultiValueConverter
    {
        private List<ComboboxItemBase<LedStripGroupMode>> cachedItems = new List<ComboboxItemBase<LedStripGroupMode>>();
        public LedStripGroupModesConverter()
        {
            {
                // Needs Application.Current with a Localizer resource when the converter is
                // constructed; if that resource is not a LocalizationService, the localizer passed
                // on is null.
                LocalizationService localizer = Application.Current.Resources["Localizer"] as LocalizationService;
                cachedItems.AddRange(LedStripGroupModeProvider.GetAllModes().Select(m => new ComboboxItemBase<LedStripGroupMode>(SensorHelper.ToString(m, localizer), m)));
            }
        }

        public override object DoConvert(object[] values, object parameter)
        {
            LedStripMode stripMode = (LedStripMode)values[0];

            List<LedStripGroupMode> modes = null;
            // OfType searches every value, so a Jotun or Crystal group anywhere in the array
            // selects the special mode list and skips the other rules.
            JotunLedStripGroupViewModel jotun = values.OfType<JotunLedStripGroupViewModel>().FirstOrDefault();
            CrystalLedStripGroupViewModel crystal = values.OfType<CrystalLedStripGroupViewModel>().FirstOrDefault();

            if (jotun != null || crystal != null)
            {
                modes = LedStripGroupModeProvider.GetJotunSpecialModes();
            }
            else
            {
                modes = LedStripGroupModeProvider.GetModes(stripMode, (Common.DevicesDefinitions.ProDevices.ProDeviceProtocol)values[1]);
                // Graphic strips lose Axis when the integer in values[3] is below 2.
                if (stripMode == LedStripMode.Graphic && ((int)values[3]) < 2)
                {
                    modes.Remove(LedStripGroupMode.Axis);
                }
                if (stripMode == LedStripMode.Inline)
                {
                    // Inline DRAM RGB Pro groups lose VerticalClock unless their parent sensor has
                    // DialogIsAll set.
                    if (values[2] is DramRgbProLedStripGroupViewModel group && group.ParentViewModel is DramRgbProLedStripSensorViewModel parent && !parent.DialogIsAll)
                    {
                        modes.Remove(LedStripGroupMode.VerticalClock);
                    }
                }
            }

            // First throws if a mode is missing from the cache. Items sort by their localized
            // text, so the order can change with the language.
            return new List<ComboboxItemBase<LedStripGroupMode>>(modes.Select(m => cachedItems.First(c => c.Value == m)).OrderBy(m => m.Text).ToList());
        }
    }
}
