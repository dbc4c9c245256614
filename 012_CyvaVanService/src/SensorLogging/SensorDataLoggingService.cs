/*
 * Keeps the latest value of each sensor in memory by subscribing to the sensor value stream at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Service.Common;

namespace CyvaVan.Service.SensorLogging
{
    internal class SensorDataLoggingService
    {
        private readonly Dictionary<SensorInstance, double> sensorValuesCache = new Dictionary<SensorInstance, double>();

        public SensorDataLoggingService(ISettingsShared settings, SensorValueProvider valuesProvider)
        {
            valuesProvider.SensorValues.Subscribe(ProcessSensorData);
        }

        private void ProcessSensorData(SensorValue sensorValue)
        {
            // The indexer adds a new sensor or overwrites its previous value, so repeated readings
            // never throw.
            sensorValuesCache[sensorValue.Sensor] = sensorValue.Value;
        }
    }
}
