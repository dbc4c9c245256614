/*
 * Declares device component contracts: accepting a sensor visitor, processing control data, LED
 * and fan control built on that, and firmware update that reports progress through a visitor.
 * Every operation returns a Task that callers can await.
 */
using System.Threading.Tasks;

using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Common.Shared.Communication
{
    public interface IDeviceComponent
    {
        Task Accept(ISensorVisitor visitor);
    }

    public interface IControlLedComponent : IDeviceControl
    {
        Task SetAllLeds(Settings.CachedSettings.IReadableSettings settings, RgbColor color);
    }

    public interface IControlFansComponent : IDeviceControl
    {
        Task SetAllFans100Percents();
    }

    public interface IDeviceControl
    {
        Task ProcessControlData(DeviceCommunicationData data);
    }

    public interface IFirmwareUpdateComponent
    {
        Task UpdateFirmware(DeviceCommunicationData data, ISensorVisitor progressDataVisitor);
    }
}
