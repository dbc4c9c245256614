/*
 * Reads an ASCII reply string from a response buffer, skipping byte 0.
 */
using CyvaVan.Module.HidDevices.Core;
using System;
using System.Text;

namespace CyvaVan.Module.HidDevices.Coolit.ResponseParsing
{
	public class StringParser : IResponseParser
	{
		#region Fields

		private static ASCIIEncoding ascii = new ASCIIEncoding();

		#endregion Fields

		#region Methods

		public object Parse(byte[] rawData)
		{
			if (rawData == null || rawData.Length < 2)
				return "";
			var end = Math.Min(64, rawData.Length);
			// Text runs from byte 1 to the first zero byte, or at most to byte 63, with CR and LF
			// trimmed from both ends; e.g. 0,'O','K',0 gives "OK".
			for (int i = 1; i < end; ++i)
			{
				if (rawData[i] == 0)
				{
					var result = ascii.GetString(rawData, 1, i - 1).Trim('\r', '\n');
					return result;
				}
			}
			var result2 = ascii.GetString(rawData, 1, end - 1).Trim('\r', '\n');
			return result2;
		}

		#endregion Methods
	}
}
