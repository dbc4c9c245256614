using System;

namespace CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit
{
    /// <summary>
    /// Represented curvature limits for power supply.
    /// </summary>
    public static class PowerSupplyUnitPoints
    {
        /// <summary>
        /// Min value of chart and custom curvature for power supply.
        /// </summary>
        public const Int32 MinPercentValue = 40;

        /// <summary>
        /// Max value of chart and custom curvature for power supply.
        /// </summary>
        public const Int32 MaxPercentValue = 100;

        /// <summary>
        /// Min value of chart and custom curvature for power supply.
        /// </summary>
        public const Int32 MinChartValue = 40;

        /// <summary>
        /// Max value of chart and custom curvature for power supply.
        /// </summary>
        public const Int32 MaxChartValue = 100;
    }
}
