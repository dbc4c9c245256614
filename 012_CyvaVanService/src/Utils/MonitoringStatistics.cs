/*
 * Counts, for each device, how many communication-data entries pass through Visit, accumulating
 * across calls until Reset. The count is per entry, not per call: a batch with two entries for
 * device A and one for device B gives A = 2 and B = 1. GetStats then reports "devices = 2, sensors
 * = 3".
 */
using System.Collections.Generic;
using System;
using System.Linq;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;

namespace CyvaVan.Service.Utils
{
	/// <summary>
	/// Represents the monitoring statistics calculated through <see cref="ISensorVisitor.Visit"/>
	/// 
	/// Records the number of times when <see cref="ISensorVisitor.Visit"/> was called for every device instance
	/// </summary>
	internal class MonitoringStatistics : ISensorVisitor
	{
		#region Fields

		Dictionary<DeviceInstance, int> sensorsPerDevice = new Dictionary<DeviceInstance, int>();

		#endregion

		#region ISensorVisitor

		public MonitoringStatistics(IReadableSettings settings)
		{
			// The settings are only stored and exposed; counting does not use them.
			this.Settings = settings;
		}

		public IReadableSettings Settings { get; private set; }

		public void Visit(DeviceCommunicationData[] communicationData)
		{
			foreach (DeviceCommunicationData data in communicationData)
			{
				DeviceInstance device = data.DeviceInfo;
				int count = 0;
				// For a new device TryGetValue leaves count at 0, so its first entry stores 1.
				this.sensorsPerDevice.TryGetValue(device, out count);
				count++;
				this.sensorsPerDevice[device] = count;
			}
		}

		#endregion

		#region Methods

		public string GetStats()
		{
            // With no devices recorded, both numbers are 0 because the sum of an empty collection
            // is 0.
            return String.Format("Total reads: devices = {0}, sensors = {1}", this.sensorsPerDevice.Keys.Count, this.sensorsPerDevice.Values.Sum());
		}

		public void Reset()
		{
			this.sensorsPerDevice.Clear();
		}
		#endregion
	}
}
