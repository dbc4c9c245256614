/*
 * Maps a device's product id to its family through a fixed table, so the rest of the program can
 * branch on a DeviceType instead of on raw ids. The lookup is one dictionary hit on the pid string
 * of the DeviceInstance. The vid, serial and index play no part, and any pid missing from the
 * table falls back to NotSupported.
 */
using System;
using System.Collections.Generic;

namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// Tells a device's family from its product id. The family value is both the name the data
    /// handlers switch on and the name the control routing switches on (they share values), so
    /// one detected type reaches the handler and the component of that family.
    /// </summary>
    public static class DeviceTypeDetector
    {
        /// <summary>
        /// The comparer makes keys case-insensitive, so "0C10" and "0c10" find the same family.
        /// Several keys share one family: the named computer parts all map to CpuId, and a pid with
        /// the "led" suffix maps to the family of its plain pid, so a device's lighting part is
        /// routed with the device itself. Bootloader pids get families of their own. Adding a
        /// duplicate key, even one that differs only in case, makes this initializer throw when the
        /// class is first used.
        /// </summary>
        private static readonly Dictionary<string, DeviceType> Types = new Dictionary<string, DeviceType>(StringComparer.OrdinalIgnoreCase)
        {
            { "cpuid", DeviceType.CpuId },
            { "mainboard", DeviceType.CpuId },
            { "proc", DeviceType.CpuId },
            { "drive", DeviceType.CpuId },
            { "display", DeviceType.DisplayAdapter },
            { "dram", DeviceType.Dram },
            { "dramled", DeviceType.DramLed },
            { "dramtimings", DeviceType.DramTimings },
            { "0c02", DeviceType.ValvoNia },
            { "0c03", DeviceType.ValvoNia },
            { "0c07", DeviceType.ValvoNia },
            { "0c08", DeviceType.ValvoNiaV2 },
            { "0c09", DeviceType.ValvoNiaV2 },
            { "0c0a", DeviceType.ValvoNiaV2 },
            { "0c12", DeviceType.ValvoNiaPro },
            { "0c13", DeviceType.ValvoNiaPro },
            { "0c14", DeviceType.ValvoNiaPro },
            { "0c15", DeviceType.ValvoNiaPro },
            { "0c16", DeviceType.ValvoNiaPro },
            { "1c00", DeviceType.ZalvivoPSU },
            { "1c02", DeviceType.ZalvivoPSU },
            { "1c0e", DeviceType.ZalvivoPSU },
            { "1c0f", DeviceType.ZalvivoPSU },
            { "1c10", DeviceType.ZalvivoPSU },
            { "1c11", DeviceType.ZalvivoPSU },
            { "1c03", DeviceType.PowerSupply },
            { "1c04", DeviceType.PowerSupply },
            { "1c05", DeviceType.PowerSupply },
            { "1c06", DeviceType.PowerSupply },
            { "1c07", DeviceType.PowerSupply },
            { "1c08", DeviceType.PowerSupply },
            { "1c09", DeviceType.PowerSupply },
            { "1c0a", DeviceType.PowerSupply },
            { "1c0b", DeviceType.PowerSupply },
            { "1c0c", DeviceType.PowerSupply },
            { "1c0d", DeviceType.PowerSupply },
            { "0c06", DeviceType.RobbinsPSU },
            { "0c0437", DeviceType.Coolit },
            { "0c0438", DeviceType.Coolit },
            { "0c0439", DeviceType.Coolit },
            { "0c043a", DeviceType.Coolit },
            { "0c043b", DeviceType.Coolit },
            { "0c043c", DeviceType.Coolit },
            { "0c043d", DeviceType.Coolit },
            { "0c0440", DeviceType.Coolit },
            { "0c0441", DeviceType.Coolit },
            { "0c0442", DeviceType.Coolit },
            { "0c0450", DeviceType.Coolit },
            { "0c0451", DeviceType.Coolit },
            { "0c10", DeviceType.Barbuda },
            { "0c10led", DeviceType.Barbuda },
            { "0c11", DeviceType.BarbudaBootloader },
            { "0c0b", DeviceType.Antigua },
            { "0c0c", DeviceType.AntiguaBootloader },
            { "1d00", DeviceType.Jotun },
            { "1d00led", DeviceType.Jotun },
            { "1d01", DeviceType.JotunBootloader },
            { "1d02", DeviceType.Jotun },
            { "1d02led", DeviceType.Jotun },
            { "1d03", DeviceType.JotunBootloader },
            { "1d04", DeviceType.SpecOmega },
            { "1d05", DeviceType.SpecOmegaBootloader },
            { "1d06", DeviceType.Crystal },
            { "1d07", DeviceType.CrystalBootloader },
            { "1d08", DeviceType.Crystal },
            { "1d08led", DeviceType.Crystal },
            { "1d09", DeviceType.CrystalBootloader },
            { "1d0a", DeviceType.Crystal },
            { "1d0aled", DeviceType.Crystal },
            { "1d0b", DeviceType.CrystalBootloader },
        };

        /// <summary>
        /// NotSupported for a product id of no known family.
        /// </summary>
        public static DeviceType GetDeviceType(DeviceInstance device)
        {
            DeviceType type;
            // A null DeviceTypeInfo or null Pid short-circuits to NotSupported before TryGetValue,
            // which would throw on a null key. A pid such as "1d08LED" resolves to Crystal.
            return device.DeviceTypeInfo?.Pid != null && Types.TryGetValue(device.DeviceTypeInfo.Pid, out type) ? type : DeviceType.NotSupported;
        }
    }
}
