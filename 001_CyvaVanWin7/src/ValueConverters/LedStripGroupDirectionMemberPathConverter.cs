/*
 * Returns the property name "Title" or "Text" to use as the display path, from the strip mode in
 * values[0] and the group mode in values[1].
 */
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Win7.ValueConverters
{
    public class LedStripGroupDirectionMemberPathConverter : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            LedStripMode stripMode = (LedStripMode)values[0];
            LedStripGroupMode groupMode = (LedStripGroupMode)values[1];
            if (stripMode == LedStripMode.Planar || stripMode == LedStripMode.Crystal)
            {
                return "Title";
            }
            // Text is returned only when none of these hold: Graphic mode, Ring without Direction,
            // or Inline with VerticalClock. For example, Ring with Direction gives Text.
            if (stripMode != LedStripMode.Graphic)
            {
                if (stripMode != LedStripMode.Ring || groupMode == LedStripGroupMode.Direction)
                {
                    if (stripMode != LedStripMode.Inline || groupMode != LedStripGroupMode.VerticalClock)
                    {
                        return "Text";
                    }
                }
            }
            return "Title";
        }
    }
}
