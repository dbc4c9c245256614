using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;

namespace CyvaVan.Common.Shared.DataSerialization
{
    /// <summary>
    /// Turns values into the bytes of communication data: numbers little-endian as BitConverter
    /// writes them, strings as UTF-8. ByteDataDeserializer reads them back.
    /// </summary>
    public static class ByteDataSerializer
    {
        public static byte[] ConvertToBytes(int value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] ConvertToBytes(double value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] ConvertToBytes(float value)
        {
            return BitConverter.GetBytes(value);
        }

        public static byte[] ConvertToBytes(string value)
        {
            return Encoding.UTF8.GetBytes(value ?? string.Empty);
        }

        /// <summary>
        /// The six temperatures, then the six speeds, each as an int.
        /// </summary>
        public static byte[] ConvertToBytes(BarbudaFanSpeedTempPresetData value)
        {
            return value.TempValues.Concat(value.FanPoints).SelectMany(BitConverter.GetBytes).ToArray();
        }

        /// <summary>
        /// For values whose type is known only at run time; enums go as their int value and other
        /// objects as their text.
        /// </summary>
        public static byte[] ConvertToBytes(object value)
        {
            switch (value)
            {
                case byte[] bytes: return bytes;
                case byte b: return new[] { b };
                case bool flag: return new[] { flag ? (byte)1 : (byte)0 };
                case Enum e: return ConvertToBytes(Convert.ToInt32(e));
                case ushort u: return BitConverter.GetBytes(u);
                case int i: return ConvertToBytes(i);
                case long l: return BitConverter.GetBytes(l);
                case float f: return ConvertToBytes(f);
                case double d: return ConvertToBytes(d);
                case BarbudaFanSpeedTempPresetData preset: return ConvertToBytes(preset);
                default: return ConvertToBytes(value?.ToString());
            }
        }

        public static byte[] ConvertStructToBytes<T>(T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf(typeof(T))];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }

            return bytes;
        }
    }
}
