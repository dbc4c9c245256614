/*
 * Represents an opened Antigua device. It offers a reader and writer pair, its serial, a visitor
 * entry point that takes a groups service, handling of incoming control data, a setter that colors
 * all LEDs from readable settings, and external temperature updates drawn from groups.
 */
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using System;
using System.Threading.Tasks;

namespace CyvaVan.Module.HidDevices.Antigua.Interface
{
	public interface IAntiguaDevice : IDisposable
	{
		IAntiguaDataReader DataReader { get; }

		IAntiguaDataWriter DataWriter { get; }

		string Serial { get; }

		Task Accept(ISensorVisitor visitor, IGroupsService groupsService);

		void ProcessControlData(DeviceCommunicationData data);

		void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color);

		void UpdateExternalTemperature(IGroupsService groupsService);
	}
}
