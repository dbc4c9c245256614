/*
 * Builds sensor view models from the key structs of four device families, picking the class from
 * the sensor type and, in places, the parent device's class. Any type a method does not handle
 * gives null. Every sensor gets the app services passed to the constructor. Pro, Barbuda and Jotun
 * names come from one-based indexes, Asetek Pro names from the key's ToString, and Coolit names
 * from the caller, so they match what the service uses.
 */
using CyvaVan.Common.DevicesDefinitions.Coolit;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.ProDevices.DramRgbPro;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    /// <summary>
    /// Makes the sensor view model of a sensor key; null for a key no sensor shows.
    /// </summary>
    public class SensorViewModelFactory
    {
        private readonly IAppCommonServices services;

        public SensorViewModelFactory(IAppCommonServices appCommonServices)
        {
            this.services = appCommonServices;
        }

        public ISensorViewModel CreateProDeviceSensorViewModel(DeviceViewModelBase device, ProDeviceSensorID id)
        {
            // Pro devices get sensors only for LED strips.
            if (id.SensorType != ProDeviceSensorType.LedStrip)
            {
                return null;
            }

            // The index is shown one-based: LedIndex value 0 gives "LED #1".
            string name = "LED #" + ((int)id.LedIndex + 1);
            // DRAM RGB Pro devices get their own strip class; every other device gets the generic
            // one.
            return device is DramRgbProLedDeviceViewModelBase
                ? new DramRgbProLedStripSensorViewModel(id, device, name, this.services)
                : (ISensorViewModel)new LedStripSensorViewModel(id, device, name, this.services);
        }

        public ISensorViewModel CreateAsetekProSensorViewModel(DeviceWithCollectionViewModelBase device, AsetekProSensorID id)
        {
            // The name of every sensor in this switch is the key's ToString.
            switch (id.SensorType)
            {
                case ValvoNiaProSensorType.FanSpeed:
                    return new AsetekProFanSensorViewModel(id, device, id.ToString(), this.services);
                case ValvoNiaProSensorType.PumpSpeed:
                    return new AsetekProPumpSensorViewModel(id, device, id.ToString(), this.services);
                case ValvoNiaProSensorType.Temperature:
                    return new TempWithIdSensorViewModel<AsetekProSensorID>(id, device, id.ToString(), this.services, -1, true);
                case ValvoNiaProSensorType.LedColor:
                    return new AsetekProLedColorSensorViewModel(id, device, id.ToString(), this.services);
                default:
                    return null;
            }
        }

        public ISensorViewModel CreateBarbudaSensorViewModel(DeviceWithCollectionViewModelBase device, BarbudaSensorID id)
        {
            // Barbuda and Jotun map the same three types to their own classes.
            switch (id.SensorType)
            {
                case ProDeviceSensorType.FanSpeed:
                    return new BarbudaFanSensorViewModel(id, device, FanName(id.FanIndex), this.services);
                case ProDeviceSensorType.Temperature:
                    return new BarbudaTempSensorViewModel(id, device, TempName(id.TempIndex), this.services);
                case ProDeviceSensorType.Voltage:
                    return new BarbudaVoltageSensorViewModel(id, device, VoltageName(id.VoltageIndex), this.services);
                default:
                    return null;
            }
        }

        public ISensorViewModel CreateJotunSensorViewModel(DeviceWithCollectionViewModelBase device, JotunSensorID id)
        {
            switch (id.SensorType)
            {
                case ProDeviceSensorType.FanSpeed:
                    return new JotunFanSensorViewModel(id, device, FanName(id.FanIndex), this.services);
                case ProDeviceSensorType.Temperature:
                    return new JotunTempSensorViewModel(id, device, TempName(id.TempIndex), this.services);
                case ProDeviceSensorType.Voltage:
                    return new JotunVoltageSensorViewModel(id, device, VoltageName(id.VoltageIndex), this.services);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The names are the ones the service gives the sensors, so that both find the same
        /// settings.
        /// </summary>
        public ISensorViewModel CreateCoolitSensorViewModel(DeviceWithCollectionViewModelBase device, CoolitSensorID id, string name)
        {
            switch (id.SensorType)
            {
                case CoolitSensorType.FanRpm:
                    // Whiptail is checked before Cooling Node; any other Coolit device gets the
                    // generic fan class.
                    return device is WhiptailViewModel ? new WhiptailFanSensorViewModel(id, device, name, this.services)
                        : device is CoolingNodeViewModel ? new CoolingNodeFanSensorViewModel(id, device, name, this.services)
                        : new CoolitFanSensorViewModel(id, device, name, this.services);
                case CoolitSensorType.PumpRpm:
                    return new CoolitPumpSensorViewModel(id, device, name, this.services);
                case CoolitSensorType.Temperature:
                    return new TempOrCurrentSensorViewModel(id, device, name, this.services, -1);
                // LedColor readings are keyed as Led by the Coolit collection, so they come here
                // too.
                case CoolitSensorType.Led:
                    return new CoolitLedColorSensorViewModel(id, device, name, this.services);
                default:
                    return null;
            }
        }

        private static string FanName(ProDeviceFanIndexType index)
        {
            // Index value 2 gives "Fan #3".
            return "Fan #" + ((int)index + 1);
        }

        private static string TempName(ProDeviceTempIndexType index)
        {
            return "Temp #" + ((int)index + 1);
        }

        private static string VoltageName(ProDeviceVoltageIndexType index)
        {
            // Any index other than 12V and 5V is labelled "3.3V".
            return index == ProDeviceVoltageIndexType.Voltage12V ? "12V" : index == ProDeviceVoltageIndexType.Voltage5V ? "5V" : "3.3V";
        }
    }
}
