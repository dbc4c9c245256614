/*
 * Lists the one-byte command codes of the DRAM RGB Pro protocol. The values cluster by range:
 * 0x20–0x26, 0x40–0x45, 0x60–0x63 and 0x81–0x82, then single codes from 0xC0 to 0xF0.
 */
namespace CyvaVan.Module.Dram
{
    public enum DramRgbProCommand : byte
    {
        SetBinaryData = 0x20,
        BinaryStart = 0x21,
        ResetConfiguration = 0x22,
        SwitchMode = 0x23,
        SetSMBSpeed = 0x24,
        SetTestByte = 0x25,
        CalculateConfigurationBlockCrc = 0x26,
        GetBinaryData = 0x40,
        GetStatus = 0x41,
        GetChecksum = 0x42,
        GetStorageBlockCount = 0x43,
        GetProtocolVersion = 0x44,
        GetTestByte = 0x45,
        GetStorageBlockSize = 0x60,
        GetDeviceInfo = 0x61,
        CalculateAppStorageCrc = 0x62,
        ReadConfiguration = 0x63,
        WriteApplication = 0x81,
        WriteConfiguration = 0x82,
        SetEffectCurrentTime = 0xC0,
        SetStaticLedsRG = 0xD0,
        SetStaticLedsGBAndFlush = 0xE0,
        TimeSync = 0xF0
    }
}
