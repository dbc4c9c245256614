/*
 * Identifies a ValvoNia Pro sensor by type and index, and gives it a short display label.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    public struct AsetekProSensorID
    {
        public AsetekProSensorID(ValvoNiaProSensorType sensorType, byte index = 0) : this()
        {
            SensorType = sensorType;
            Index = index;
        }

        public ValvoNiaProSensorType SensorType { get; set; }

        public byte Index { get; set; }

        /// <summary>
        /// Fan types show a 1-based number, so Index 0 reads as "Fan #1"; both lighting types share
        /// "LED", and unlisted types fall back to the enum name.
        /// </summary>
        public override string ToString()
        {
            switch (SensorType)
            {
                case ValvoNiaProSensorType.FanSpeed:
                case ValvoNiaProSensorType.FanDutyCycle:
                    return String.Format("{0} #{1}", "Fan", Index + 1);
                case ValvoNiaProSensorType.PumpSpeed:
                    return "Pump";
                case ValvoNiaProSensorType.Temperature:
                    return "Temp";
                case ValvoNiaProSensorType.LightingMode:
                case ValvoNiaProSensorType.LightingColor:
                    return "LED";
                default:
                    return SensorType.ToString();
            }
        }
    }
}
