/*
 * Represents one Barbuda device and exposes its serial and separate reader and writer objects. It
 * takes sensor visitors asynchronously and has calls for control data, for setting all fans to 100
 * percent, for setting all LEDs to one color, and for external temperatures. Callers dispose it
 * when done.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Interface
{
    using System;
    using System.Threading.Tasks;
    using CyvaVan.Common.Shared.Communication;
    using CyvaVan.Common.Shared.DevicesData;
    using CyvaVan.Common.Shared.Settings;

    public interface IBarbudaDevice : IDisposable
    {
        IBarbudaDataReader DataReader { get; }

        IBarbudaDataWriter DataWriter { get; }

        string Serial { get; }

        Task Accept(ISensorVisitor visitor, IGroupsService groupsService);

        void ProcessControlData(DeviceCommunicationData data);

        void SetAllFans100Percents();

        void SetAllLeds(CyvaVan.Common.Shared.Settings.CachedSettings.IReadableSettings settings, RgbColor color);

        void UpdateExternalTemperature(IGroupsService groupsService);
    }
}
