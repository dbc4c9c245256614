/*
 * Lists what an Antigua device offers beyond IProDevice: reporting its data to a sensor visitor,
 * taking control and external-temperature requests, pushing temperatures and setting every LED to
 * one colour.
 */
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Module.ProDevices.Common;

namespace CyvaVan.Module.ProDevices.Antigua
{
    internal interface IAntiguaDevice : IProDevice
    {
        Task Accept(ISensorVisitor visitor, IGroupsService groupsService);

        void UpdateExternalTemperature();

        void ProcessControlData(DeviceCommunicationData data);

        void ProcessExternalTemperatureData(DeviceCommunicationData data);

        void SetAllLeds(IReadableSettings settings, RgbColor color);
    }
}
