/*
 * The non-generic base keeps named views of sensors, creating each view on first request, and
 * announces each added sensor through OnData. The generic class finds a sensor by the id its
 * component parses from the reading. On first sight it builds the sensor through the component and
 * stores it under the id the component gives for that sensor. It then passes the reading's value
 * to the sensor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.ViewModels.Sensors.Factories;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// The sensors of one device, in the order they first reported.
    /// </summary>
    public abstract class DeviceSensorCollection
    {
        /// <summary>
        /// The view of all sensors.
        /// </summary>
        public const string MainKey = "Main";

        /// <summary>
        /// Only the main view is ever filled by Add; views under any other key stay empty here.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<ISensorViewModel>> views = new Dictionary<string, ObservableCollection<ISensorViewModel>>();
        private readonly Subject<ISensorViewModel> onData = new Subject<ISensorViewModel>();

        /// <summary>
        /// Each sensor once, when its first reading makes it.
        /// </summary>
        public IObservable<ISensorViewModel> OnData => this.onData;

        public IEnumerable GetView(string key)
        {
            // An unknown key creates and keeps an empty view, so later calls with it get the same
            // collection.
            return this.View(key);
        }

        public void ProcessData(DeviceCommunicationData data)
        {
            // A null name keeps whatever name the component gave the sensor.
            this.ProcessData(data, null);
        }

        /// <summary>
        /// A sensor made from this reading takes the given name.
        /// </summary>
        public abstract void ProcessData(DeviceCommunicationData data, string name);

        protected void Add(ISensorViewModel sensor)
        {
            this.View(MainKey).Add(sensor);
            // Subscribers are told only after the sensor is already in the main view.
            this.onData.OnNext(sensor);
        }

        private ObservableCollection<ISensorViewModel> View(string key)
        {
            if (!this.views.TryGetValue(key, out var view))
            {
                view = new ObservableCollection<ISensorViewModel>();
                this.views[key] = view;
            }

            return view;
        }
    }

    /// <summary>
    /// Sensors found by the key the family's component reads from each reading.
    /// </summary>
    public class DeviceSensorCollection<TId> : DeviceSensorCollection
    {
        private readonly Dictionary<TId, ISensorViewModel> sensors = new Dictionary<TId, ISensorViewModel>();
        private readonly ISensorCollectionComponent<TId> component;
        private readonly DeviceWithCollectionViewModelBase device;

        public DeviceSensorCollection(DeviceWithCollectionViewModelBase device, ISensorCollectionComponent<TId> component)
        {
            this.device = device;
            this.component = component;
            // Sensors the component puts in the dictionary here are updated by readings but never
            // added to the main view or announced.
            component.CacheExistingSensors(this.sensors);
        }

        public override void ProcessData(DeviceCommunicationData data, string name)
        {
            // Lookup uses CommunicationGetId while storage uses GetIdFunc, so the two must agree
            // for a sensor to be found again on later readings.
            if (!this.sensors.TryGetValue(this.component.CommunicationGetId(data), out ISensorViewModel sensor))
            {
                sensor = this.component.CreateSensor(data, this.device);
                if (sensor == null)
                {
                    // A reading the component makes no sensor for is dropped with no value set.
                    return;
                }

                if (name != null)
                {
                    sensor.Name = name;
                }

                this.sensors[this.component.GetIdFunc(sensor)] = sensor;
                this.Add(sensor);
            }

            // NaN leaves the value unchanged, and only float sensors take it. A Robbins current
            // reading of 2.5 sets Value to 2.5; parsing then runs for every reading, the first
            // included.
            double value = this.component.GetValue(data, sensor);
            if (!double.IsNaN(value) && sensor is FloatValueSensorViewModelBase floatSensor)
            {
                floatSensor.Value = value;
            }

            (sensor as ISelfParseCommunicationData)?.Parse(data);
        }
    }
}
