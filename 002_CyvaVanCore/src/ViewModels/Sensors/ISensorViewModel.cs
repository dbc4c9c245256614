using System;
using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public interface ISensorViewModel
    {
        SensorInstance InstanceKey { get; }

        string Name { get; set; }

        /// <summary>
        /// The place in the sensor tiles.
        /// </summary>
        int Order { get; set; }

        ConfigurationTabSensorPosition Position { get; set; }

        CopyConfigurationMode CopyConfigurationMode { get; }

        /// <summary>
        /// Fires with the sensor after its settings were saved, for the device to apply them.
        /// </summary>
        IObservable<object> SensorChangedObservable { get; }

        void Accept(ISensorViewModelVisitor visitor);

        /// <summary>
        /// Gives the dialog's copies the saved values.
        /// </summary>
        void ResetDialogData();

        /// <summary>
        /// Saves the dialog's copies and has the device apply them.
        /// </summary>
        void SaveWithNotification();

        bool CanCopyToSensor(ISensorViewModel sensor);

        void CopyToSensors(List<ISensorViewModel> sensors, List<ProfileViewModel> profiles);
    }
}
