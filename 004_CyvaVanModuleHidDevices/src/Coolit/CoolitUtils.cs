using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.Coolit;

namespace CyvaVan.Module.HidDevices.Coolit
{
    public static class CoolitUtils
    {
        /// <summary>
        /// Fans, pumps, temperature sensors and LEDs of each model, in that order.
        /// </summary>
        private static readonly Dictionary<CoolitModel, int[]> SensorCounts = new Dictionary<CoolitModel, int[]>
        {
            { CoolitModel.H80i, new[] { 2, 1, 1, 1 } },
            { CoolitModel.H100i, new[] { 4, 1, 1, 1 } },
            { CoolitModel.GrowlerCPU, new[] { 1, 1, 1, 1 } },
            { CoolitModel.GrowlerGPU, new[] { 1, 1, 1, 1 } },
            { CoolitModel.BG1, new[] { 1, 1, 1, 1 } },
            { CoolitModel.C100_Pump, new[] { 0, 1, 1, 1 } },
            { CoolitModel.H100A, new[] { 2, 1, 1, 1 } },
            { CoolitModel.H1O_2014, new[] { 2, 1, 1, 1 } },
            { CoolitModel.H2A, new[] { 2, 1, 1, 1 } },
            { CoolitModel.Hydro_Pro, new[] { 3, 1, 1, 1 } },
            { CoolitModel.PH2, new[] { 2, 1, 1, 1 } },
        };

        /// <summary>
        /// The model from a product ID such as "0c043b".
        /// </summary>
        public static CoolitModel GetModelFromPid(string pid)
        {
            return (CoolitModel)Convert.ToByte(pid.Substring(4), 16);
        }

        /// <summary>
        /// How many fans, pumps, temperature sensors or LEDs the model has; 0 for other sensor
        /// types and unknown models.
        /// </summary>
        public static int GetMaxSensorsCount(CoolitModel model, CoolitSensorType type)
        {
            int[] counts;
            if (!SensorCounts.TryGetValue(model, out counts))
            {
                return 0;
            }

            switch (type)
            {
                case CoolitSensorType.Fan:
                    return counts[0];
                case CoolitSensorType.Pump:
                    return counts[1];
                case CoolitSensorType.Temperature:
                    return counts[2];
                case CoolitSensorType.Led:
                    return counts[3];
                default:
                    return 0;
            }
        }

        /// <summary>
        /// "Fan #1", "Pump", "Temp #1", "LED #1", counted from one by address; device data
        /// sensors take no label.
        /// </summary>
        public static string GetCoolitSensorName(CoolitSensorType type, CoolitSensorAddress address, CoolitModel model)
        {
            switch (type)
            {
                case CoolitSensorType.Fan:
                    return $"{SensorDefaultNames.FanSpeed} #{(int)address + 1}";
                case CoolitSensorType.Pump:
                    return SensorDefaultNames.Pump;
                case CoolitSensorType.Temperature:
                    return $"{SensorDefaultNames.Temperature} #{(int)address + 1}";
                case CoolitSensorType.Led:
                    return $"{SensorDefaultNames.Led} #{(int)address + 1}";
                default:
                    return string.Empty;
            }
        }
    }
}
