/*
 * Forwards each change a QuareViaCase LED sensor reports to its case view model's UpdateLedState.
 */
using System;

namespace CyvaVan.Core.ViewModels.Sensors.Mediators
{
    class QuareViaCaseMediator
    {
        public static void RegisterLed(QuareViaCase.QuareViaCaseViewModel vm, QuareViaCaseLedSensorViewModel led)
        {
            led.SensorChangedObservable.Subscribe(vm.UpdateLedState);
        }
    }
}
