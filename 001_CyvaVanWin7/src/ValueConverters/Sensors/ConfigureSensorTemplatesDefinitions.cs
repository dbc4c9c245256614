/*
 * Maps sensor view model types to an icon template and a background brush for the sensor
 * configuration views. The public lookups take either an instance or a Type and walk the static
 * type table. They return the first entry whose key is the type itself or one of its base classes.
 * Each table entry is built once, during type initialization, and loads its icon from a shared
 * dictionary of icon resources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
    public static class ConfigureSensorTemplatesDefinitions
    {
        public static SolidColorBrush GetSensorBackground(Object sensor)
        {
            return GetSensorViewInfo(sensor).Background;
        }

        public static ControlTemplate GetSensorIcon(Object sensor)
        {
            return GetSensorViewInfo(sensor).Icon;
        }

        public static ControlTemplate GetSensorIcon(Type type)
        {
            return GetSensorViewInfo(type).Icon;
        }

        private static ConfigureSensorInfo GetSensorViewInfo(Object sensor)
        {
            // A null sensor fails here with NullReferenceException before any lookup.
            Type sensorType = sensor.GetType();
            return GetSensorViewInfo(sensorType);
        }

        /// <summary>
        /// Matches by exact type or by class inheritance, so a derived view model gets its base's
        /// entry; the first match found while enumerating wins, and an unlisted type throws
        /// ArgumentException naming it.
        /// </summary>
        private static ConfigureSensorInfo GetSensorViewInfo(Type current)
        {
            foreach (var item in data)
            {
                Type type = item.Key;
                if (current.Equals(type) || current.IsSubclassOf(type))
                {
                    return item.Value;
                }
            }

            throw new ArgumentException(String.Format("Unsupported ViewModel {0}", current.Name));
        }

        private class ConfigureSensorInfo
        {
            public ControlTemplate Icon { get; private set; }
            public SolidColorBrush Background { get; private set; }

            public ConfigureSensorInfo(String imageKey, SolidColorBrush background)
            {
                // The as cast gives null instead of throwing when the resource is not a
                // ControlTemplate.
                Icon = iconResources[imageKey] as ControlTemplate;
                Background = background;
            }
        }

        /// <summary>
        /// Must stay declared above data: static initializers run in textual order, and the
        /// ConfigureSensorInfo constructors in data read this dictionary.
        /// </summary>
        private static readonly ResourceDictionary iconResources = new ResourceDictionary
        {
            Source = new Uri("pack://application:,,,/CyvaVan;component/Resources/Icons.xaml", UriKind.RelativeOrAbsolute)
        };

        /// <summary>
        /// Several types share one icon key and brush; for example, the three pump types all use
        /// the pump icon on DeepSkyBlue.
        /// </summary>
        private static readonly ReadOnlyDictionary<Type, ConfigureSensorInfo> data = new ReadOnlyDictionary<Type, ConfigureSensorInfo>(new Dictionary<Type, ConfigureSensorInfo>
        {
            { typeof(TemperatureSensorViewModel), new ConfigureSensorInfo("Icon.Temperature", Brushes.DarkOrange) },
            { typeof(ConfigurableAsetekPumpSensorViewModel), new ConfigureSensorInfo("Icon.Pump", Brushes.DeepSkyBlue) },
            { typeof(AsetekProPumpSensorViewModel), new ConfigureSensorInfo("Icon.Pump", Brushes.DeepSkyBlue) },
            { typeof(CoolitPumpSensorViewModel), new ConfigureSensorInfo("Icon.Pump", Brushes.DeepSkyBlue) },
            { typeof(FanSpeedSensorViewModel), new ConfigureSensorInfo("Icon.Fan", Brushes.DeepSkyBlue) },
            { typeof(LedColorSensorViewModelBase), new ConfigureSensorInfo("Icon.Led", Brushes.DarkGray) },
            { typeof(LedStripSensorViewModelBase), new ConfigureSensorInfo("Icon.Led", Brushes.DarkGray) },
            { typeof(LoadSensorViewModel), new ConfigureSensorInfo("Icon.Chip", Brushes.DarkGray) },
            { typeof(DramTimingsSensorViewModel), new ConfigureSensorInfo("Icon.Chip", Brushes.DarkGray) },
            { typeof(FanPwmSensorViewModel), new ConfigureSensorInfo("Icon.Chip", Brushes.DarkGray) },
            { typeof(VoltageSensorViewModel), new ConfigureSensorInfo("Icon.Flash", Brushes.DarkGray) },
            { typeof(CurrentSensorViewModel), new ConfigureSensorInfo("Icon.Current", Brushes.DarkGray) },
            { typeof(LedStripGroupViewModel), new ConfigureSensorInfo("Icon.Led", Brushes.DarkGray) },
            { typeof(PowerSensorViewModel), new ConfigureSensorInfo("Icon.Flash", Brushes.DarkGray) },
            { typeof(EfficiencySensorViewModel), new ConfigureSensorInfo("Icon.Flash", Brushes.DarkGray) },
        });
    }
}
