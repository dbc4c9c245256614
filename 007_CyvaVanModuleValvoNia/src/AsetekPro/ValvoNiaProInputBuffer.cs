using System;

namespace CyvaVan.Module.ValvoNia.AsetekPro
{
    /// <summary>
    /// A reply of the cooler: byte 0 echoes the command, bytes 1-2 carry the device's Luid and the
    /// fields start at byte 3. Numbers are little-endian.
    /// </summary>
    public class ValvoNiaProInputBuffer
    {
        public ValvoNiaProInputBuffer(byte[] data)
        {
            this.Data = data;
        }

        public byte[] Data { get; private set; }

        public ValvoNiaProCommand Command
        {
            get { return (ValvoNiaProCommand)this.Data[0]; }
        }

        public ushort Luid
        {
            get { return this.GetUInt16(1); }
        }

        public ushort GetUInt16(int index)
        {
            return BitConverter.ToUInt16(this.Data, index);
        }

        public bool GetBoolean(int index)
        {
            return BitConverter.ToBoolean(this.Data, index);
        }

        public float GetSingle(int index)
        {
            return BitConverter.ToSingle(this.Data, index);
        }
    }
}
