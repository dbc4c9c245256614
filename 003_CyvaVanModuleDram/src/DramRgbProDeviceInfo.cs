/*
 * Parses a device-information reply held in Data into a product ID, bootloader and application
 * versions, and a mode chosen by the product ID. Each property reads Data again on every access.
 */
using System;

namespace CyvaVan.Module.Dram
{
    internal sealed class DramRgbProDeviceInfo
    {
        #region Constructors

        public DramRgbProDeviceInfo(byte[] data)
        {
            Data = data;
        }

        #endregion

        #region Public Properties

        public byte[] Data { get; set; }

        public ushort PID => BitConverter.ToUInt16(Data, 2);

        /// <summary>
        /// Byte 5 is the major version, byte 4 the minor and bytes 6-7 the build, read in the
        /// machine's byte order. The application version uses bytes 9, 8 and 10-11, so Data needs
        /// at least 12 bytes.
        /// </summary>
        public Version Bootloader =>
            new Version(Data[5], Data[4], BitConverter.ToUInt16(Data, 6));

        public Version Application =>
            new Version(Data[9], Data[8], BitConverter.ToUInt16(Data, 10));


        public DramRgbProMode DeviceMode
        {
            get
            {
                switch (PID)
                {
                    case ApplicationPID:
                        return DramRgbProMode.Application;
                    case BootloaderPID:
                        return DramRgbProMode.Bootloader;
                    default:
                        return DramRgbProMode.Undefined;
                }
            }
        }

        #endregion

        #region Public Fields

        public const int Size = 30;

        public const ushort VID = 0x1B1C;
        public const ushort ApplicationPID = 0x0101;
        public const ushort BootloaderPID = 0x0100;

        #endregion
    }
}
