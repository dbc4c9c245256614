/*
 * Pushes every value from an LED color sensor's change stream into a view model's UpdateLedState
 * handler.
 */
using System;
using CyvaVan.Core.ViewModels.Dram;

namespace CyvaVan.Core.ViewModels.Sensors.Mediators
{
    public class DramMediator
    {
        public static void RegisterLed(DramLedViewModel vm, DramLedColorSensorViewModel led)
        {
            led.SensorChangedObservable.Subscribe(vm.UpdateLedState);
        }
    }
}
