/*
 * Listens to the shared device-data stream, keeps only messages addressed to this Barbuda device,
 * and passes each one to ProcessData. ProcessData reads the sensor type from the message's path
 * token and picks a byte converter for the payload according to that type.
 */
namespace CyvaVan.Core.ViewModels.Barbuda
{
    using System;
    using System.Reactive.Linq;
    using CyvaVan.Common.DevicesDefinitions;
    using CyvaVan.Common.DevicesDefinitions.Barbuda;
    using CyvaVan.Common.DevicesDefinitions.Common;
    using CyvaVan.Common.Shared.DataSerialization;
    using CyvaVan.Common.Shared.DataSerialization.Barbuda;
    using CyvaVan.Common.Shared.DevicesData;
    using CyvaVan.Core.Services;

    /// <summary>
    /// Barbuda device view model.
    /// </summary>
    public sealed class BarbudaDeviceViewModel : DeviceViewModelBase
    {
        /// <summary>
        /// Holds the data-stream subscription made in the constructor.
        /// </summary>
        private readonly IDisposable subscription;
        private readonly IAppCommonServices services;
        private readonly BarbudaPathTokenParser tokenParser = BarbudaPathTokenParser.Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarbudaDeviceViewModel"/> class.
        /// </summary>
        /// <param name="instance">The instance of Barbuda device.</param>
        /// <param name="appCommonServices">The application common services.</param>
        public BarbudaDeviceViewModel(DeviceInstance instance, IAppCommonServices appCommonServices) : base(instance, appCommonServices)
        {
            services = appCommonServices;
            // The subscription starts inside the constructor, and the IsThisDeviceData filter
            // decides which messages ever reach ProcessData.
            subscription = services.DataService.Data
                .Where(IsThisDeviceData)
                .Subscribe(ProcessData);
        }

        #region Public methods

        /// <inheritdoc/>
        public override void ProcessData(DeviceCommunicationData data)
        {
            // The sensor type and the index type are both parsed from the same path token. A token
            // whose sensor type matches none of the three cases falls through the switch without
            // any conversion.
            BarbudaSensorType sensorType = tokenParser.GetEnumValue<BarbudaSensorType>(data.DevicePathToken);
            tokenParser.GetEnumValue<BarbudaIndexType>(data.DevicePathToken);
            byte[] readBytes = data.Data;
            switch (sensorType)
            {
                case BarbudaSensorType.Temperature:
                    ByteDataDeserializer.ConvertIntFromBytes(readBytes);
                    break;
                case BarbudaSensorType.Fan:
                    ByteDataDeserializer.ConvertIntFromBytes(readBytes);
                    break;
                // Voltage payloads are read as a double, while temperature and fan payloads go
                // through the integer converter.
                case BarbudaSensorType.Voltage:
                    ByteDataDeserializer.ConvertDoubleFromBytes(readBytes);
                    break;
            }
        }

        #endregion
    }
}
