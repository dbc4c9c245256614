namespace CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda
{
    /// <summary>
    /// Byte codes 0x00 to 0x04 for Barbuda controller targets.
    /// </summary>
    public enum BarbudaControllerType : byte
    {
        FanPower = 0x00,
        FanSpeed = 0x01,
        PresetFanSpeedTemp = 0x02,
        StartFirmwareUpdate = 0x03,
        Led = 0x04,
        /// <summary>
        /// From here down every member is an alias, so Percent and FixedDutyType both equal
        /// FanPower, 0x00.
        /// </summary>
        Percent = FanPower,
        FixedDutyType = FanPower,
        Rpm = FanSpeed,
        FixedSpeedType = FanSpeed,
        Preset = PresetFanSpeedTemp,
        DynamicProfileType = PresetFanSpeedTemp,
        Bootloader = StartFirmwareUpdate,
    }
}
