using System.Linq;

namespace CyvaVan.Common.DevicesDefinitions.ValvoNia
{
    /// <summary>
    /// Fan curves of a cooler.
    /// </summary>
    public static class CoolerFanProfile
    {
        /// <summary>
        /// A fan curve: temperatures paired by position with fan speeds.
        /// </summary>
        public class SetPoints
        {
            public SetPoints(byte[] temps, int[] fans)
                : this(temps.Select(t => (double)t).ToArray(), fans)
            {
            }

            public SetPoints(double[] temps, int[] fans)
            {
                this.Temp = temps.ToArray();
                this.Fan = fans.ToArray();
            }

            public double[] Temp { get; private set; }

            public int[] Fan { get; private set; }
        }
    }
}
