using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Module.ValvoNia.AsetekPro
{
    /// <summary>
    /// A request to the cooler: the command byte, then the added fields in order. Numbers are
    /// little-endian, as the replies carry them.
    /// </summary>
    public class ValvoNiaProOutputBuffer
    {
        private readonly List<byte> data = new List<byte>();

        public ValvoNiaProOutputBuffer(ValvoNiaProCommand command)
        {
            this.Command = command;
            this.data.Add((byte)command);
        }

        public ValvoNiaProCommand Command { get; private set; }

        public byte[] Data
        {
            get { return this.data.ToArray(); }
        }

        public void Add(byte value)
        {
            this.data.Add(value);
        }

        public void Add(bool value)
        {
            this.data.Add(value ? (byte)1 : (byte)0);
        }

        public void Add(ushort value)
        {
            this.data.AddRange(BitConverter.GetBytes(value));
        }

        public void Add(float value)
        {
            this.data.AddRange(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Sent as a single-precision float, the form in which the cooler reports temperatures.
        /// </summary>
        public void Add(double value)
        {
            this.Add((float)value);
        }

        public void Add(byte[] value)
        {
            this.data.AddRange(value);
        }

        public void Add(ValvoNiaProPumpMode mode)
        {
            this.data.Add((byte)mode);
        }
    }
}
