/*
 * Forwards each batch of communication data to every visitor held in this list, in insertion
 * order. The settings passed to the constructor are only stored and exposed; the forwarding does
 * not use them, and an empty list forwards nothing.
 */
using System.Collections.Generic;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;

namespace CyvaVan.Service.Service
{
	public class CompositeSensorVisitor : List<ISensorVisitor>, ISensorVisitor
	{
		public CompositeSensorVisitor(IReadableSettings settings)
		{
			this.Settings = settings;
		}

		public IReadableSettings Settings { get; private set; }

		public void Visit(CyvaVan.Common.Shared.DevicesData.DeviceCommunicationData[] communicationData)
		{
			foreach (ISensorVisitor sensorVisitor in this)
			{
				sensorVisitor.Visit(communicationData);
			}
		}
	}
}
