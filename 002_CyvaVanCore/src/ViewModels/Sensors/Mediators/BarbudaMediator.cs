/*
 * Links a Barbuda fan to its device: every fan change reruns the device's UpdateFanState.
 */
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using System;

namespace CyvaVan.Core.ViewModels.Sensors.Mediators
{
    public class BarbudaMediator
    {
        public static void RegisterFan(BarbudaDeviceViewModel vm, BarbudaFanSensorViewModel fan)
        {
            fan.SensorChangedObservable.Subscribe(arg =>
            {
                vm.UpdateFanState(fan);
            });

            // The immediate call syncs the device before any change is raised.
            vm.UpdateFanState(fan);
        }
    }
}
