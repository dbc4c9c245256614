using System;
using System.Linq;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	using System;

    /// <summary>
    /// Lower chart bound. values holds the actual min, actual max and axis height, all as boxed
    /// doubles, or the casts throw.
    /// </summary>
    public class VerticalAxisMinConverters : OneWayMultiValueConverter
    {
        public override object DoConvert(object[] values, object parameter)
        {
            // Resolving the min value
            var actualMinValue = (double)values[0];
            var actualMaxValue = (double)values[1];
            var actualHeight = (double)values[2];

            double axisMin;
			if(actualMinValue == 0 && actualMaxValue == 0)
			{
                // No data in collection
                axisMin = -ZeroOffsetHelper.GetOffset(actualHeight);
			}
			else
			{
                // Example: min 10, max 100 gives a margin of max(90, 10) * 0.05 = 4.5, so the axis
                // starts at 5.5.
                axisMin = actualMinValue - AxisValueMarginHelper.GetMargin(values, AxisValueMarginHelper.ValueType.Min);

                // Example: min 0, max 100, height 200 gives a margin of 5, so -5; this is replaced
                // by -100 * 0.0075 = -0.75.
                if (axisMin < 0 && actualMinValue >= 0)
                {
                    // If received axisMin less than zero but there is no data less then zero
                    // Then axisMin offset from -axixMargin to -1 unit
                    // We decided that offset of axis is a constant number of pixels
                    axisMin = (actualMinValue - actualMaxValue) * ZeroOffsetHelper.GetOffset(actualHeight);
                }
			}

            return axisMin;
        }
    }
}
