/*
 * Routes each published sensor reading, together with that sensor's notification settings, to an
 * alert processor, and exposes the processor's alert sensors and its reset. Subscription happens
 * in the constructor, so readings published earlier are never seen; after that, each reading is
 * handled as it arrives on the publishing thread.
 */
using System;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Service.Common;
using CyvaVan.Service.Service;
using CyvaVan.Service.Common.Core;
using CyvaVan.Common.Shared.Settings.CachedSettings;

namespace CyvaVan.Service.Notifications
{
    internal class NotificationService
    {
        private readonly IReadableSettings settingsSource;
        private readonly SensorValueProvider sensorValuesProvider;
        private readonly NotificationProcessor notificationProcessor;

        public NotificationService(IReadableSettings settings, DevicesMonitor monitor, SensorValueProvider valuesProvider)
        {
            sensorValuesProvider = valuesProvider;
            settingsSource = settings;
            notificationProcessor = new NotificationProcessor(monitor);
            sensorValuesProvider.SensorValues.Subscribe(OnSensorDataChanged);
        }

        public SensorInstance[] GetAlertSensors()
        {
            return notificationProcessor.GetAlertSensors();
        }

        /// <summary>
        /// The alerts of every profile end; the key names the profile the client had active.
        /// </summary>
        public Task ResetAlertState(string profileKey)
        {
            notificationProcessor.ResetAlertState();
            // The reset has already finished when this returns, so the task handed back is already
            // complete.
            return CompletedTask.Empty;
        }
        
        private void OnSensorDataChanged(SensorValue sensValue)
        {
            // Settings are fetched again for each reading instead of being stored here.
            SensorNotificationData notificationSettings = settingsSource.GetNotificationSettings(sensValue.Sensor);
            notificationProcessor.ProcessSensorData(notificationSettings, sensValue);
        }
    }
}
