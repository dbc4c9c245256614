/*
 * Wraps a HID device that is in bootloader mode. The constructor derives a four-digit hex serial
 * and a dotted bootloader version from the device, and creates the communication object that this
 * class owns and releases in Dispose. RunFirmwareUpdate runs an update process over that
 * communication object. It forwards the process's progress percentages to the caller and turns
 * firmware-update exceptions into error strings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DataSerialization.Antigua;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Module.HidDevices.Antigua.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua;
using FirmwareUpdateLib.Antigua;
using FirmwareUpdateLib.Barbuda;
using FirmwareUpdateLib.FirmwareUpdate;
using HumanInterfaceDevice;

namespace CyvaVan.Module.HidDevices.Antigua.Device
{
	public class AntiguaBootloaderDevice : IAntiguaBootloaderDevice, IDisposable
	{
		public string Serial { get; private set; }

		public string BootloaderVersion { get; private set; }

		private readonly BarbudaAntiguaHidCommunication hidCommunication;
		private BarbudaAntiguaHidDevice hidDevice;

		public AntiguaBootloaderDevice(BarbudaAntiguaHidDevice hidDevice)
		{
			// The "x4" format gives lowercase hex padded to four digits, so a VersionNumber of
			// 0x1A becomes "001a".
			Serial = hidDevice.VersionNumber.ToString("x4");
			hidCommunication = new BarbudaAntiguaHidCommunication(hidDevice);
			// Major is the value divided by 100 and minor is the remainder, with no zero padding:
			// an integer 123 gives "1.23" and 105 gives "1.5".
			BootloaderVersion = $"{hidDevice.BootloaderVersion / 100}.{hidDevice.BootloaderVersion % 100}";
			this.hidDevice = hidDevice;
		}

		public async Task RunFirmwareUpdate(string fileName, Action<int> onProgressChanged, Action<string> onError)
		{
			var process = new AntiguaFirmwareUpdateProcess(hidCommunication, fileName);
			// The handler passes only the Percents value from the event arguments on to the
			// caller's callback.
			process.ProgressChanged += (o, e) => onProgressChanged(e.Percents);
			try
			{
				process.UpdateFirmware();
			}
			catch (FirmwareUpdateException ex)
			{
				// Only FirmwareUpdateException is turned into an onError call; any other exception
				// propagates to the caller.
				onError(FirmwareUpdateErrorCodeToString(ex.Error));
			}
		}

		public void Dispose()
		{
			// Only the communication object created in the constructor is disposed here; the HID
			// device passed in is not.
			hidCommunication.Dispose();
		}

		private string FirmwareUpdateErrorCodeToString(FirmwareUpdateException.ErrorCode errorCode)
		{
			return errorCode.ToString();
		}

		private IEnumerable<DeviceCommunicationData> GetDeviceData()
		{
			var dataFactory = new DeviceCommunicationDataFactory(new DeviceInstance(AntiguaDeviceDefinition.DistinguishInfo, Serial), AntiguaPathTokenParser.Instance);

			yield return dataFactory.CreateData(BootloaderVersion, AntiguaSensorType.SENSOR_TYPE_BOOTLOADER_VERSION);
		}
	}
}
