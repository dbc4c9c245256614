using System;
using System.Reactive;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// The client's connection to the service: the readings it pushes and the requests sent to it.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// Every reading the service pushes, one item per device path.
        /// </summary>
        IObservable<DeviceCommunicationData> Data { get; }

        /// <summary>
        /// The colours the LED devices show now, for the live preview.
        /// </summary>
        IObservable<DeviceCommunicationData> LedColorReceived { get; }

        IObservable<DeviceChangedEventArgs> DeviceConfigurationChanged { get; }

        IObservable<SensorInstance> AlertSensor { get; }

        IObservable<string> ShowMessageRequest { get; }

        IObservable<string> RunFileRequest { get; }

        /// <summary>
        /// The service asks for the readings of the devices only the client sees.
        /// </summary>
        IObservable<Unit> DeviceDataQueryRequest { get; }

        void Start();

        void SendControlData(DeviceCommunicationData data);

        void SendClientDevicesData(DeviceCommunicationData[] data);

        void ResetAlertState(string profileKey);

        void SettingsChanged();
    }
}
