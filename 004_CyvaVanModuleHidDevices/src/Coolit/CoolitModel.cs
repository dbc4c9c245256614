namespace CyvaVan.Module.HidDevices.Coolit
{
    /// <summary>
    /// The model byte a cooler reports; its product ID is "0c04" followed by this byte in hex.
    /// </summary>
    public enum CoolitModel : byte
    {
        BG1 = 0x37,
        C100_Pump = 0x38,
        H100A = 0x39,
        H1O_2014 = 0x3A,
        H80i = 0x3B,
        H100i = 0x3C,
        H2A = 0x3D,
        Hydro_Pro = 0x40,
        PH2 = 0x41,
        GrowlerCPU = 0x50,
        GrowlerGPU = 0x51,
        Growler = GrowlerCPU,
    }
}
