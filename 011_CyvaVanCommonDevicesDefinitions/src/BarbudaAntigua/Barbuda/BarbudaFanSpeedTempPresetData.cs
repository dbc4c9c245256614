/*
 * Holds one Barbuda preset as six temperatures and six fan speeds. The values are copied in on
 * construction and copied out on each read, so callers cannot change the stored arrays.
 */
using System.Linq;

namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    public class BarbudaFanSpeedTempPresetData
    {
        private readonly int[] tempValues = new int[BarbudaDeviceDefinition.PresetPointsCount];
        private readonly int[] fanSpeedValues = new int[BarbudaDeviceDefinition.PresetPointsCount];

        /// <summary>
        /// Copies exactly PresetPointsCount entries; shorter arrays make Array.Copy throw, and any
        /// extra entries are ignored.
        /// </summary>
        public BarbudaFanSpeedTempPresetData(int[] temp, int[] rpm)
        {
            System.Array.Copy(temp, tempValues, BarbudaDeviceDefinition.PresetPointsCount);
            System.Array.Copy(rpm, fanSpeedValues, BarbudaDeviceDefinition.PresetPointsCount);
        }

        #region Getters

        public int[] TempValues => tempValues.ToArray();
        public int[] FanPoints => fanSpeedValues.ToArray();

        #endregion
    }
}
