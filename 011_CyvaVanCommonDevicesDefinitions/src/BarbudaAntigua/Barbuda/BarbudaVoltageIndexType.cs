namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    /// <summary>
    /// Byte indexes of the supply rails read through the Voltage sensor.
    /// </summary>
    public enum BarbudaVoltageIndexType : byte
    {
        Voltage12V = 0x00,
        Voltage5V = 0x01,
        Voltage3V = 0x02,
    }
}
