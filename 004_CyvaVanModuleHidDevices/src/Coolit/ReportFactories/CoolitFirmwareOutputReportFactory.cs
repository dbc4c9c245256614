/*
 * Builds output reports for a HID device, with the current Command string written into the report
 * data by one shared CoolitFirmwareCommandByteWriter.
 */
using CyvaVan.Module.HidDevices.Coolit.BufferManipulation;
using CyvaVan.Module.HidDevices.Core;
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices.Coolit.ReportFactories
{
	public class CoolitFirmwareOutputReportFactory : IReportFactory
	{
		#region Fields

		private readonly byte outputReportId;

		private HidDevice device;

		private CoolitFirmwareCommandByteWriter writer = new CoolitFirmwareCommandByteWriter();

		#endregion Fields

		#region Constructors

		public CoolitFirmwareOutputReportFactory(HidDevice hidDevice, byte reportId = 0)
		{
			this.device = hidDevice;
			this.outputReportId = reportId;
		}

		#endregion Constructors

		#region Properties

		public string Command { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// The id argument is not used; the report takes the id given to the constructor, 0 by
		/// default. A null Command makes the ASCII encoder throw.
		/// </summary>
		public OutputReport Create(byte id)
		{
			var report = device.CreateOutputReport(outputReportId);
			writer.Command = Command;
			report.Data.Accept(writer);
			return report;
		}

		#endregion Methods
	}
}
