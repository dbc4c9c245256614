/*
 * Exposes the case LED controller to the host through the device, LED-control and control
 * interfaces, forwarding each call to one QuareViaCase created with the component. Every call
 * finishes synchronously, so the returned tasks are already complete, and SetAllLeds ignores its
 * settings argument.
 */
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.QuareVia
{
    public class QuareViaCaseComponent : IDeviceComponent, IControlLedComponent, IDeviceControl
    {
        private QuareViaCase quareViaCase = new QuareViaCase();

        public Task Accept(ISensorVisitor visitor)
        {
            this.quareViaCase.Accept(visitor);

            return CompletedTask.Empty;
        }

        public async Task ProcessControlData(DeviceCommunicationData data)
        {
            await this.quareViaCase.ProcessControlData(data);
        }

        public Task SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            this.quareViaCase.SetAllLeds(color);

            return CompletedTask.Empty;
        }
    }
}
