/*
 * Picks the WPF tile template for a sensor view model by testing its runtime type, and for some
 * types its state, against a fixed order of checks. The first check that matches wins. Each
 * template comes from a settable property, and null is returned for items no branch covers.
 */
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Win7.TemplateSelectors
{
    public class SensorValueViewTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Checks run from top to bottom and stop at the first match. If one listed type derives
        /// from a later one, it has to stay above it, or its own template is never picked.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is CoolitLedColorSensorViewModel)
            {
                return CoolitLedSensorTileTemplate;
            }
            else if (item is AsetekLedColorSensorViewModel)
            {
                return AsetekLedSensorTileTemplate;
            }
            else if (item is AsetekProLedColorSensorViewModel)
            {
                return AsetekProLedSensorTileTemplate;
            }
            else if (item is DramLedColorSensorViewModel)
            {
                return DramLedColorSensorTileTemplate;
            }
            else if (item is DramLedRgbColorSensorViewModel)
            {
                return DramLedRgbColorSensorTileTemplate;
            }
            else if (item is LedColorSensorViewModelBase)
            {
                // Any LedColorSensorViewModelBase not matched by the specific LED checks above
                // gets the generic LED tile.
                return LedSensorTileTemplate;
            }
            else if (item is JotunLedStripGroupViewModel || item is CrystalLedStripGroupViewModel)
            {
                return LedStripSingleLedTileTemplate;
            }
            else if (item is LedStripGroupViewModel)
            {
                // The choice follows the parent view model's current DialogLedStripMode, not the
                // group itself, so ParentViewModel must be set when templates are chosen.
                switch ((item as LedStripGroupViewModel).ParentViewModel.DialogLedStripMode)
                {
                    case LedStripMode.FixedColor:
                        return LedStripSingleLedTileTemplate;
                    case LedStripMode.SpecOmega:
                        return SpecOmegaLedStripTileTemplate;
                    // Every mode other than FixedColor and SpecOmega uses the general strip tile.
                    default:
                        return LedStripSensorTileTemplate;
                }
            }
            else if (item is DramTimingsSensorViewModel)
            {
                return DramTimingsSensorTileTemplate;
            }
            else if (item is ProDeviceFanSensorViewModel && (item as ProDeviceFanSensorViewModel).IsDetecting)
            {
                return ProDeviceFanDetectingTileTemplate;
            }
            else if (item is FloatValueSensorViewModelBase)
            {
                // Float sensors that implement IShortNamed get the short-name variant, and all
                // others get the plain tile.
                if (item is Core.ViewModels.Interfaces.IShortNamed)
                {
                    return ShortNamedFloatValueSensorTileTemplate;
                }
                else
                {
                return FloatValueSensorTileTemplate;
            }
            }

            return null;
        }

        /// <summary>
        /// Each property feeds one branch, and a branch whose property is unset returns null.
        /// </summary>
        public DataTemplate FloatValueSensorTileTemplate { get; set; }
        public DataTemplate ShortNamedFloatValueSensorTileTemplate { get; set; }
        public DataTemplate LedSensorTileTemplate { get; set; }
        public DataTemplate LedStripSensorTileTemplate { get; set; }
        public DataTemplate CoolitLedSensorTileTemplate { get; set; }
        public DataTemplate AsetekLedSensorTileTemplate { get; set; }
        public DataTemplate AsetekProLedSensorTileTemplate { get; set; }
        public DataTemplate DramTimingsSensorTileTemplate { get; set; }
        public DataTemplate DramLedColorSensorTileTemplate { get; set; }
        public DataTemplate DramLedRgbColorSensorTileTemplate { get; set; }
        public DataTemplate LedStripSingleLedTileTemplate { get; set; }
        public DataTemplate ProDeviceFanDetectingTileTemplate { get; set; }
        public DataTemplate SpecOmegaLedStripTileTemplate { get; set; }
    }
}
