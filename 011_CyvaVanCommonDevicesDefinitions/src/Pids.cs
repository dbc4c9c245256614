using System;

namespace CyvaVan.Common.DevicesDefinitions
{
    /// <summary>
    /// The values are numeric USB product identifiers, except the CPU ID entries, which are small
    /// internal numbers. The Coolit entries are wider than sixteen bits.
    /// </summary>
    public enum Pids : Int32
    {
        // This device is used as "NotSupported" device
        None = 0,

        // Describes new CpuId devices
        CpuIdMainboard = 0x01,
        CpuIdProcessor = 0x02,
        CpuIdDrive = 0x03,
        CpuIdDram = 0x04,
        CpuIdDramTimings = 0x06,
        CpuIdDisplayAdapter = 0x07,

        // Asetek coolers
        AsetekH80iGT = 0x0C02,
        AsetekH80iGTv2 = 0x0C08,
        AsetekH100iGTX = 0x0C03,
        AsetekH100iGTv2 = 0x0C09,
        AsetekH110iGTX = 0x0C07,
        AsetekH110iGTv2 = 0x0C0A,

        // Flextronix PSUs
        PsuAxiAll = 0x1C00,
        PsuAx1500i = 0x1C02,
        PsuAx850i = 0x1C0E,
        PsuAx1000i = 0x1C0F,
        PsuAx1300i = 0x1C10,
        PsuAx1600i = 0x1C11,

        // Robbins PSUs
        PsuRm = 0x0C06,

        // Flextronix PSUs
        PsuHx550i = 0x1C03,
        PsuHx650i = 0x1C04,
        PsuHx750i = 0x1C05,
        PsuHx850i = 0x1C06,
        PsuHx1000i = 0x1C07,
        PsuHx1200i = 0x1C08,
        PsuRm550i = 0x1C09,
        PsuRm650i = 0x1C0A,
        PsuRm750i = 0x1C0B,
        PsuRm850i = 0x1C0C,
        PsuRm1000i = 0x1C0D,

        // Barbuda Case Control Panel with Pro Protocol support
        Barbuda = 0x0C10,
        BarbudaBootloader = 0x0C11,

        // Jotun AIO liquid coolant controller (RX RGB FLUX fan kit) with Pro Protocol support
        Jotun = 0x1D00,
        JotunBootloader = 0x1D01,

        /// <summary>
        /// BarbudaLed has no string key in VidPidConverter. Converting it to a string returns
        /// String.Empty.
        /// </summary>
        BarbudaLed = 0xC101,

        // Antigua USB Receiver device
        Antigua = 0x0C0B,
        AntiguaBootloader = 0x0C0C,

        // SpecOmega PCIe RGB 120mm fan with Pro protocol
        SpecOmega = 0x1D04,
        SpecOmegaBootloader = 0x1D05,

        // Coolit water cooling devices
        CoolitH80 = 0x0C0437,
        CoolitCoolingNode = 0x0C0438,
        CoolitLightingNode = 0x0C0439,
        CoolitH100 = 0x0C043A,
        CoolitH80i = 0x0C043B,
        CoolitH100i = 0x0C043C,
        CoolitWhiptail = 0x0C043D,
        CoolitH100iGT = 0x0C0440,
        CoolitH110iGT = 0x0C0441,
        CoolitH110i = 0x0C0442,

        // Asetek Pro water cooling devices
        AsetekProH150iPro = 0x0C12,
        AsetekProH115iPro = 0x0C13,
        AsetekProH110iPro = 0x0C14,
        AsetekProH100iPro = 0x0C15,
        AsetekProH80iPro = 0x0C16,
    }
}
