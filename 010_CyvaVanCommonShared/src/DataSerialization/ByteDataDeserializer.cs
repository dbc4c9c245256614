/*
 * Extension methods that turn a byte array back into a value, reading from offset zero in the byte
 * order BitConverter uses on the machine. Enums come back from a four-byte int, names from the
 * bytes after a marshalled value, structs by marshalling the pinned array, and a Barbuda preset
 * from consecutive ints.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;

namespace CyvaVan.Common.Shared.DataSerialization
{
    /// <summary>
    /// Reads back what ByteDataSerializer writes.
    /// </summary>
    public static class ByteDataDeserializer
    {
        /// <summary>
        /// Needs at least four bytes; BitConverter throws ArgumentException on a shorter array, and
        /// bytes past the fourth are ignored.
        /// </summary>
        public static int ConvertIntFromBytes(this byte[] bytes)
        {
            return BitConverter.ToInt32(bytes, 0);
        }

        public static ushort ConvertUInt16FromBytes(this byte[] bytes)
        {
            return BitConverter.ToUInt16(bytes, 0);
        }

        public static byte ConvertByteFromBytes(this byte[] bytes)
        {
            return bytes[0];
        }

        public static byte ConvertSingleByteFromBytes(this byte[] bytes)
        {
            return bytes[0];
        }

        public static double ConvertDoubleFromBytes(this byte[] bytes)
        {
            return BitConverter.ToDouble(bytes, 0);
        }

        public static float ConvertFloatFromBytes(this byte[] bytes)
        {
            return BitConverter.ToSingle(bytes, 0);
        }

        public static string ConvertStringFromBytes(this byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// The name that DeviceCommunicationDataFactory.CreateDataWithName puts after a value of
        /// type T.
        /// </summary>
        public static string ConvertNameFromBytes<T>(this byte[] bytes) where T : struct
        {
            // For T of int the size is 4, so a 10-byte array yields the name from its last six
            // bytes; an array shorter than the size throws.
            int size = Marshal.SizeOf(typeof(T));
            return Encoding.UTF8.GetString(bytes, size, bytes.Length - size);
        }

        public static T ConvertEnumFromBytes<T>(this byte[] bytes) where T : struct
        {
            return (T)Enum.ToObject(typeof(T), ConvertIntFromBytes(bytes));
        }

        public static T ConvertStructFromBytes<T>(this byte[] bytes) where T : struct
        {
            // The array is pinned so the garbage collector cannot move it while PtrToStructure
            // reads it; it must hold at least Marshal.SizeOf(T) bytes.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static BarbudaFanSpeedTempPresetData ConvertBarbudaFanSpeedTempPresetDataFromBytes(this byte[] bytes)
        {
            int count = BarbudaDeviceDefinition.PresetPointsCount;
            // The ints are read back to back: if count were 6, the ints at offsets 0 to 20 are the
            // temperatures and those at 24 to 44 the speeds.
            int[] values = Enumerable.Range(0, 2 * count).Select(i => BitConverter.ToInt32(bytes, i * sizeof(int))).ToArray();
            return new BarbudaFanSpeedTempPresetData(values.Take(count).ToArray(), values.Skip(count).ToArray());
        }
    }
}
