using System.Collections.Generic;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Core.ViewModels.Sensors.Factories
{
    /// <summary>
    /// What a device family tells its sensor collection: the key of the sensor a reading belongs
    /// to, how to make that sensor and how to read the value.
    /// </summary>
    public interface ISensorCollectionComponent<TId>
    {
        void CacheExistingSensors(Dictionary<TId, ISensorViewModel> existingSensors);

        TId CommunicationGetId(DeviceCommunicationData data);

        /// <summary>
        /// Null for a reading that has no sensor.
        /// </summary>
        ISensorViewModel CreateSensor(DeviceCommunicationData data, DeviceWithCollectionViewModelBase device);

        TId GetIdFunc(ISensorViewModel sensor);

        /// <summary>
        /// NaN for a reading without a number.
        /// </summary>
        double GetValue(DeviceCommunicationData data, ISensorViewModel sensor);
    }
}
