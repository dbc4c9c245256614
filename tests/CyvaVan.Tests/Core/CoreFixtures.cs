/*
 * Test doubles and a builder for the client core's view model tests. FakeDataService stands for
 * the connection to the service: tests push readings and device changes through its public
 * subjects and read back what the client sent. TestSettings keeps client settings in a fresh
 * temporary JSON file per instance and, when given an IDataService, tells it of each settings
 * change. TestDispatcher serialises actions and marks the running thread, and the two string
 * providers return either raw keys or marked texts. CoreFixtures.Services binds these into a
 * Ninject kernel and wraps it in AppCommonServices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Subjects;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Data;
using CyvaVan.Core.Services;
using CyvaVan.Core.Settings;
using CyvaVan.Core.ViewModels;
using Ninject;

namespace CyvaVan.Tests.Core
{
    /// <summary>
    /// The service's side of the connection: pushes readings, records requests.
    /// </summary>
    internal class FakeDataService : IDataService
    {
        /// <summary>
        /// Tests call OnNext here to play readings as if they came from the service.
        /// </summary>
        public readonly Subject<DeviceCommunicationData> DataSubject = new Subject<DeviceCommunicationData>();
        public readonly Subject<DeviceChangedEventArgs> Changes = new Subject<DeviceChangedEventArgs>();
        /// <summary>
        /// Both send methods append here in call order, so a test can read back all the data the
        /// client sent, whether single or batched.
        /// </summary>
        public readonly List<DeviceCommunicationData> Sent = new List<DeviceCommunicationData>();

        public IObservable<DeviceCommunicationData> Data => this.DataSubject;

        /// <summary>
        /// Nothing in this class pushes to this subject or to the request streams below, so their
        /// subscribers receive nothing.
        /// </summary>
        public IObservable<DeviceCommunicationData> LedColorReceived { get; } = new Subject<DeviceCommunicationData>();

        public IObservable<DeviceChangedEventArgs> DeviceConfigurationChanged => this.Changes;

        public IObservable<SensorInstance> AlertSensor { get; } = new Subject<SensorInstance>();

        public IObservable<string> ShowMessageRequest { get; } = new Subject<string>();

        public IObservable<string> RunFileRequest { get; } = new Subject<string>();

        public IObservable<Unit> DeviceDataQueryRequest { get; } = new Subject<Unit>();

        /// <summary>
        /// Does nothing: readings flow only when a test pushes them.
        /// </summary>
        public void Start()
        {
        }

        public void SendControlData(DeviceCommunicationData data) => this.Sent.Add(data);

        public void SendClientDevicesData(DeviceCommunicationData[] data) => this.Sent.AddRange(data);

        public void ResetAlertState(string profileKey)
        {
        }

        public void SettingsChanged()
        {
        }
    }

    /// <summary>
    /// The client's settings as the client keeps them, in a file of their own.
    /// </summary>
    internal class TestSettings : WriteableSettings, IAppSettings
    {
        private readonly IDataService data;

        /// <summary>
        /// Each instance gets a new GUID-named file in the temp folder, so instances never share
        /// stored settings; the data field stays null, so changes here tell no service.
        /// </summary>
        public TestSettings()
            : base(new KeyValueStoreFactory(new AppSettingsCollection(), Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json")))
        {
        }

        /// <summary>
        /// Settings in the given store that tell the service of each write, as the client's do.
        /// </summary>
        public TestSettings(IKeyValueStoreFactory store, IDataService data)
            : base(store)
        {
            this.data = data;
        }

        /// <summary>
        /// Hides the base property so that setting it goes through ChangeCurrentProfile instead of
        /// a plain store; reads still come from the base.
        /// </summary>
        public new string CurrentProfile
        {
            get { return base.CurrentProfile; }
            set { this.ChangeCurrentProfile(value); }
        }

        /// <summary>
        /// A subject nothing here pushes to, so a profile change raises nothing on it.
        /// </summary>
        public IObservable<string> ProfileChange { get; } = new Subject<string>();

        public ClinkSettings ClinkSettings { get; set; } = new ClinkSettings();

        public bool IsNeverCheckUpdates { get; set; }

        public string LogFilePath { get; set; }

        public int LoggingInterval { get; set; }

        public bool LogToFileEnabled { get; set; }

        public List<SensorSettingsForLogging> GraphingSensors { get; set; }

        public CaseImageSettings CaseImage { get; set; }

        /// <summary>
        /// The data service is told before the base handling runs; with the parameterless
        /// constructor, data is null and only the base runs.
        /// </summary>
        protected override void OnCurrentSettingsChanged()
        {
            this.data?.SettingsChanged();
            base.OnCurrentSettingsChanged();
        }
    }

    /// <summary>
    /// The client's UI thread: one action at a time, and Inside is true on the thread running it.
    /// </summary>
    internal class TestDispatcher : IDispatcher
    {
        /// <summary>
        /// Because of ThreadStatic, each thread has its own copy, so Inside is true only on the
        /// thread that is inside Invoke while its action runs.
        /// </summary>
        [ThreadStatic]
        public static bool Inside;

        public void Invoke(Action action)
        {
            // Locking on the dispatcher itself lets only one action run at a time across threads;
            // the lock is reentrant, so a nested Invoke on the same thread runs inline instead of
            // deadlocking.
            lock (this)
            {
                Inside = true;
                action();
                Inside = false;
            }
        }
    }

    internal class KeyStrings : IStringProvider
    {
        /// <summary>
        /// Returns the key's own ToString, so the key CoolitCooler.Title shows as
        /// "CoolitCooler.Title"; a null key throws NullReferenceException.
        /// </summary>
        public string GetString(object key) => key.ToString();
    }

    /// <summary>
    /// Texts told apart from their keys.
    /// </summary>
    internal class Texts : IStringProvider
    {
        /// <summary>
        /// Prefixes the key, so a key X gives "text of X", which lets a test tell a looked-up text
        /// from a raw key.
        /// </summary>
        public string GetString(object key) => "text of " + key;
    }

    internal static class CoreFixtures
    {
        /// <summary>
        /// The services a view model reaches, bound as the client binds them.
        /// </summary>
        public static IAppCommonServices Services(IDataService data, TestSettings settings = null, IStringProvider strings = null)
        {
            // A fresh kernel per call, so each returned services object has its own bindings and
            // its own pool.
            var kernel = new StandardKernel();
            kernel.Bind<IDataService>().ToConstant(data);
            // Without settings, a new temp-file TestSettings is made, and it tells no data service
            // of changes.
            kernel.Bind<IAppSettings>().ToConstant(settings ?? new TestSettings());
            kernel.Bind<IStringProvider>().ToConstant(strings ?? new KeyStrings());
            // The only singleton binding: every request to this kernel for the pool returns the
            // same instance.
            kernel.Bind<DeviceViewModelsPool>().ToSelf().InSingletonScope();
            return new AppCommonServices(kernel);
        }
    }
}
