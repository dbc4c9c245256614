/*
 * Shared base for the DRAM effect controllers, providing GetGroupOffset, which shifts a sensor's
 * animation by its position in a synchronised set.
 */
using System;
using System.Linq;
using System.Windows;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;

namespace CyvaVan.Win7.Controls
{
	public class DramBaseLedEffectController
	{
		protected static int GetGroupOffset(DramBaseLedColorSensorViewModel model,
		  DramBaseLedSyncSetSettings settings)
		{
			if (!settings.IsSync || settings.LedSyncDelay == DramLedSyncDelay.Off
								 || settings.Sensors == null)
				return 0;
			if (model.DialogTimestamp != default)
				return 0;
			var sensorList =
			  settings.Sensors.OrderBy(item => item.OriginalName).ToList();

			for (var i = 0; i < sensorList.Count; i++)
			{
				if (!sensorList[i].Equals(model.InstanceKey))
					continue;
				// Position in the set sorted by OriginalName, reversed unless LeftToRight, then
				// multiplied by the delay constant over 100 with integer division; e.g. 4 sensors
				// matched at i = 1, right to left, gives 2 before scaling. A sensor not found in
				// the set gets 0.
				var id = settings.LedSpeedDirection ==
						 DramLedSpeedDirection.LeftToRight ? i : sensorList.Count - i - 1;
				switch (settings.LedSyncDelay)
				{
					case DramLedSyncDelay.Short:
						id *= DramSyncDelayHelper.GroupDelayShort / 100;
						break;
					case DramLedSyncDelay.Medium:
						id *= DramSyncDelayHelper.GroupDelayMedium / 100;
						break;
					case DramLedSyncDelay.Long:
						id *= DramSyncDelayHelper.GroupDelayLong / 100;
						break;
				}

				return id;
			}

			return 0;
		}
	}
}
