/*
 * Ties a Jotun fan to its device so that each fan change calls the device's UpdateFanState again.
 */
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using System;

namespace CyvaVan.Core.ViewModels.Sensors.Mediators
{
    public class JotunMediator
    {
        public static void RegisterFan(JotunDeviceViewModel vm, JotunFanSensorViewModel fan)
        {
            fan.SensorChangedObservable.Subscribe(arg =>
            {
                vm.UpdateFanState(fan);
            });

            // Runs once at once so the device reflects the fan before any change is raised.
            vm.UpdateFanState(fan);
        }
    }
}
