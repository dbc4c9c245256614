namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// The values are implicit, so the order decides them. NotSupported is 0 and is the default.
    /// Insert new types only at the end to keep the existing numbers.
    /// </summary>
    public enum DeviceType
    {
        NotSupported,
        ZalvivoPSU,
        ValvoNia,
        PowerSupply,
        CpuId,
        Coolit,
        RobbinsPSU,
        ValvoNiaV2,
        Barbuda,
        BarbudaBootloader,
        BarbudaLed,
        Antigua,
        AntiguaBootloader,
        DramLed,
        Dram,
        DramTimings,
        DisplayAdapter,
        Jotun,
        JotunBootloader,
        JotunLed,
        ValvoNiaPro,
        Revenant,
        RevenantBootloader,
        RevenantLed,
        SpecOmega,
        SpecOmegaBootloader,
        Snark,
        SnarkBootloader,
        Surtur,
        SurturBootloader,
        SurturLed,
        Crystal,
        CrystalBootloader,
        CrystalLed,
        CueDevice,
    }
}
