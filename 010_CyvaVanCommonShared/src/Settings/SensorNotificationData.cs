/*
 * Holds one sensor's alert settings, which are saved per profile and replaced by sensor: a minimum
 * and a maximum limit, each with its own enable flag, and the actions on a breach, namely running
 * a file, shutting down after an optional delay, lighting every LED in one color and running every
 * fan at full speed.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// The alert limits of a sensor and what happens when a reading passes them.
    /// </summary>
    [Serializable]
    public class SensorNotificationData
    {
        public SensorNotificationData() { }

        public SensorNotificationData(SensorInstance sensor)
        {
            this.Sensor = sensor;
        }

        public SensorInstance Sensor { get; set; }

        public bool IsMinEnabled { get; set; }

        public double MinValue { get; set; }

        public bool IsMaxEnabled { get; set; }

        public double MaxValue { get; set; }

        public bool IsRunFile { get; set; }

        public string FilePath { get; set; }

        public bool IsShutdownPC { get; set; }

        public bool IsShutdownDelayEnabled { get; set; }

        public int ShutdownDelay { get; set; }

        public bool IsTriggerAllLeds { get; set; }

        public RgbColor LedColor { get; set; }

        public bool IsSetAllFans100Percents { get; set; }
    }
}
