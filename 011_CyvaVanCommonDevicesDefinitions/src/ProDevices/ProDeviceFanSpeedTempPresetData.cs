using System.Linq;

namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    /// <summary>
    /// One fan curve: temperatures in °C paired by position with fan speeds.
    /// </summary>
    public class ProDeviceFanSpeedTempPresetData
    {
        private readonly int[] tempValues;
        private readonly int[] fanPoints;

        public ProDeviceFanSpeedTempPresetData(int[] temp, int[] fanPoints)
        {
            this.tempValues = temp.ToArray();
            this.fanPoints = fanPoints.ToArray();
        }

        /// <summary>
        /// Both getters return copies, so callers cannot change the stored points.
        /// </summary>
        public int[] TempValues => this.tempValues.ToArray();

        public int[] FanPoints => this.fanPoints.ToArray();
    }
}
