using System;
using System.Linq;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	using System;

    public class VerticalAxisMaxConverters : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            double axisMax;

            // Resolving the max value
            var actualMinValue = (double)values[0];
            var actualMaxValue = (double)values[1];
            var actualHeight = (double)values[2];

			// Both bounds at zero count as empty, so all-zero data also gets the range from just
			// below zero to 1.
			if(actualMinValue == 0 && actualMaxValue == 0)
			{
                // No data in collection
                axisMax = 1;
			}
			else
			{
                // Example: min -100, max -10 gives a margin of max(90, -10) * 0.05 = 4.5, so the
                // axis tops out at -5.5.
                axisMax = actualMaxValue + AxisValueMarginHelper.GetMargin(values, AxisValueMarginHelper.ValueType.Max);

                // If received axisMax greater than zero but there is no data greater then zero
                // Then axixMax offset from axixMargin to 1 unit
                // We decided that offset of axis is a constant number of pixels
                if (axisMax > 0 && actualMaxValue <= 0)
                {
                    // Example: min -100, max 0, height 200 gives 0 + 5 = 5 first, then 100 *
                    // 0.0075 = 0.75.
                    axisMax = (actualMaxValue - actualMinValue) * ZeroOffsetHelper.GetOffset(actualHeight);
                }
			}

            return axisMax;
        }
    }
}
