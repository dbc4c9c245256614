/*
 * Enumerations for Barbuda controller kinds, its six index positions and its sensor kinds, where
 * Fan is an alias sharing FanSpeed's value.
 */
namespace CyvaVan.Common.DevicesDefinitions.Barbuda
{
    public enum BarbudaControllerType
    {
        FanPower = 0,
        FanSpeed = 1
    }

    public enum BarbudaIndexType
    {
        Index0 = 0,
        Index1 = 1,
        Index2 = 2,
        Index3 = 3,
        Index4 = 4,
        Index5 = 5
    }

    public enum BarbudaSensorType
    {
        FanPower = 0,
        FanSpeed = 1,
        Temperature = 2,
        Voltage = 3,
        /// <summary>
        /// Same underlying value as FanSpeed, so both cannot appear as separate case labels in one
        /// switch.
        /// </summary>
        Fan = FanSpeed
    }
}
