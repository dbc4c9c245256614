/*
 * Fan connection states as bytes: 0 for absent, 1 for three-pin and 2 for four-pin.
 */
using System.ComponentModel;

namespace CyvaVan.Module.HidDevices.Barbuda.Definitions
{
	public enum BarbudaFanStateCode : byte
	{
		[Description("The fan is absent")]
		FAN_STATE_UNAVAILABLE,
		[Description("3-pin fan is connected")]
		FAN_STATE_3PIN,
		[Description("4-pin fan is connected")]
		FAN_STATE_4PIN,
		/// <summary>
		/// An alias with value 0, so it compares equal to FAN_STATE_UNAVAILABLE.
		/// </summary>
		FAN_STATE_NOT_AVAILABLE = FAN_STATE_UNAVAILABLE
	}
}
