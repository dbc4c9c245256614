/*
 * Picks the number of decimal places for a sensor value from its view model's runtime type;
 * SensorValueConverter passes that number to DoublePrecisionFormatter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public static class PrecisionHelper
    {
        public static Int32 GetPrecision(Object obj)
        {
            // A null object throws NullReferenceException here; an object that matches no entry
            // falls through to an ArgumentException with no message.
            Type objType = obj.GetType();
            // The first entry whose key TypesUtil.IsSameOrDerived accepts decides the result.
            foreach (var item in precisionMap)
            {
                if (TypesUtil.IsSameOrDerived(objType, item.Key))
                {
                    return item.Value(obj);
                }
            }

            throw new ArgumentException();
        }


        /// <summary>
        /// Most types use a fixed precision, but DRAM timings ask the instance itself through its
        /// own GetPrecision.
        /// </summary>
        private static readonly ReadOnlyDictionary<Type, Func<Object, Int32>> precisionMap = new ReadOnlyDictionary<Type, Func<Object, Int32>>(new Dictionary<Type, Func<Object, Int32>>
        {
            { typeof(TemperatureSensorViewModel), o => 1 },
            { typeof(FanSpeedSensorViewModel), o => 0 },
            { typeof(LoadSensorViewModel), o => 0 },
            { typeof(FanPwmSensorViewModel), o => 0 },
            { typeof(VoltageSensorViewModel), o => 2 },
            { typeof(CurrentSensorViewModel), o => 0 },
            { typeof(PowerSensorViewModel), o => 0 },
            { typeof(DramTimingsSensorViewModel), o => (o as DramTimingsSensorViewModel).GetPrecision() },
            {  typeof(EfficiencySensorViewModel), o => 0 }
        });
    }
}
