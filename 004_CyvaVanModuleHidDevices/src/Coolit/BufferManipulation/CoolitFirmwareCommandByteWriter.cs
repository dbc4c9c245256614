/*
 * Writes an ASCII command string into a report buffer behind two zero bytes, cutting it off where
 * the buffer ends.
 */
using HumanInterfaceDevice;
using HumanInterfaceDevice.Types;
using System;
using System.Linq;
using System.Text;

namespace CyvaVan.Module.HidDevices.Coolit.BufferManipulation
{
	public class CoolitFirmwareCommandByteWriter : IBufferVisitor
	{
		#region Fields

		private static ASCIIEncoding ascii = new ASCIIEncoding();

		#endregion Fields

		#region Properties

		public string Command { get; set; }

		#endregion Properties

		#region Methods

		public void Visit(byte[] buffer)
		{
			buffer[0] = 0;
			var bytes = ascii.GetBytes(Command).ToList();
			// The inserted zero plus buffer[0] give two leading zeros; e.g. "AB" in a 4-byte
			// buffer becomes 0,0,'A','B'.
			bytes.Insert(0, 0);
			var data = bytes.ToArray();
			Buffer.BlockCopy(data, 0, buffer, 1, Math.Min(data.Length, buffer.Length - 1));
		}

		#endregion Methods
	}
}
