/*
 * Sets a cooler fan's mode with a value, or its PWM directly, asynchronously by sensor address.
 */
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Coolit;

namespace CyvaVan.Module.HidDevices.Coolit
{
    public interface IFanController
    {
        Task SetFanMode(CoolitSensorAddress address, CoolitFanMode mode, byte value);

        Task SetFanPWM(CoolitSensorAddress address, byte pwm);
    }
}
