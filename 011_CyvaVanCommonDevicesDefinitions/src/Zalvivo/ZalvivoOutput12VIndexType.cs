using System;

namespace CyvaVan.Common.DevicesDefinitions.Zalvivo
{
    /// <summary>
    /// Describes 12V rails avaialable in Zalvivo PSU devices
    /// </summary>
    public enum ZalvivoOutput12VIndexType : Int32
    {
        /// <summary>
        /// PCIE 1 cable
        /// </summary>
        PCIE1 = 0x00,

        /// <summary>
        /// PCIE 2 cable
        /// </summary>
        PCIE2 = 0x01,

        /// <summary>
        /// PCIE 3 cable
        /// </summary>
        PCIE3 = 0x02,

        /// <summary>
        /// PCIE 4 cable
        /// </summary>
        PCIE4 = 0x03,

        /// <summary>
        /// PCIE 5 cable
        /// </summary>
        PCIE5 = 0x04,

        /// <summary>
        /// PCIE 6 cable
        /// </summary>
        PCIE6 = 0x05,

        /// <summary>
        /// PCIE 7 cable
        /// </summary>
        PCIE7 = 0x06,

        /// <summary>
        /// PCIE 8 cable
        /// </summary>
        PCIE8 = 0x07,
        
        /// <summary>
        /// PCIE 9 cable
        /// </summary>
        PCIE9 = 0x08,
        
        /// <summary>
        /// PCIE 10 cable
        /// </summary>
        PCIE10 = 0x09,

        /// <summary>
        /// ATX cable
        /// </summary>
        ATX = 0x0A,

        /// <summary>
        /// STAT cable
        /// </summary>
        STAT = 0x0B
    }
}
