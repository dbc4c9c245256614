using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Common.DevicesDefinitions.Coolit
{
    /// <summary>
    /// The custom curve a Coolit fan starts with: temperature in °C against rpm.
    /// </summary>
    public static class CoolitCoolerPoints
    {
        public static readonly CoolerFanProfile.SetPoints Custom =
            new CoolerFanProfile.SetPoints(new byte[6] { 20, 30, 40, 50, 60, 70 }, new int[6] { 800, 1000, 1400, 1800, 2200, 2600 });
    }
}
