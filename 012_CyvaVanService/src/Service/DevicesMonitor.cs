/*
 * Runs the service's device monitoring: it registers the device components, repeatedly reads their
 * sensors in a fixed rotation, and routes control, firmware and alert-reset requests from the
 * communication provider to the matching components. Each piece of component work goes through
 * RunTask, which lets only one function run at a time and logs its exceptions instead of throwing.
 * The main loop takes one component from a rotating queue, reads it through a composite visitor
 * that forwards readings to logging, statistics, initial-settings checks, the communication
 * provider and the sensor value provider, then puts it back. Dispose cancels the shared token,
 * which ends the loop and unsubscribes the handlers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Schedulers;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Devices.Zalvivo;
using CyvaVan.Module.ValvoNia;
using CyvaVan.Module.CpuId;
using CyvaVan.Module.Dram;
using CyvaVan.Module.Gpu.Amd;
using CyvaVan.Module.HidDevices;
using CyvaVan.Service.Common;
using CyvaVan.Service.Groups;
using CyvaVan.Service.Notifications;
using CyvaVan.Service.Utils;
using Microsoft.AspNet.SignalR;

namespace CyvaVan.Service.Service
{
    public class DevicesMonitor : IDisposable
    {
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();
        /// <summary>
        /// Used as a rotating FIFO queue: the main loop takes one component and puts it back at the
        /// tail, so components are read in registration order, over and over.
        /// </summary>
        private readonly BlockingCollection<IDeviceComponent> deviceComponents = new BlockingCollection<IDeviceComponent>();
        private readonly List<IDeviceControl> controlComponents = new List<IDeviceControl>();
        private readonly List<IDisposable> disposableComponents = new List<IDisposable>();
        private readonly List<IFirmwareUpdateComponent> firmwareUpdateComponents = new List<IFirmwareUpdateComponent>();

        /// <summary>
        /// A single worker thread runs the queues made from this scheduler, so component work never
        /// runs in parallel.
        /// </summary>
        private readonly QueuedTaskScheduler queuedTaskScheduler = new QueuedTaskScheduler(maxConcurrencyLevel: 1);
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Lets one RunTask call at a time start its function, whichever scheduler it uses.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);

        private readonly ICommunicationProvider dataHandler;

        private readonly IDependencyResolver resolver;

        private readonly IGroupsService groupsService;
        private readonly ILog logger;

        private readonly SensorValueProvider sensorValueProvider;
        private readonly NotificationService notificationService;
        private readonly InitialDevicesSettingsMonitor initialSettingsMonitor;

        private readonly TaskScheduler controllerProcessingTaskSсheduler;
        private readonly TaskScheduler updateDevicesTaskSсheduler;

        private readonly MonitoringStatistics stats;

        private Task mainLoopTask;

        private readonly int pause;

        /// <summary>
        /// Set when a reboot is needed and cleared only after the client accepts the "NeedReboot"
        /// message, so a failed send is retried on later loop passes.
        /// </summary>
        private bool doSendRebootMessage = false;

        private bool disposed;

        public DevicesMonitor(
            ICommunicationProvider communication,
            IDependencyResolver dependencyResolver,
            ISettingsShared settings,
            int pause
            )
        {
            this.pause = pause;
            this.logger = this.CreateLogger();
            this.groupsService = new GroupsService(settings);
            this.sensorValueProvider = new SensorValueProvider(this.groupsService);
            this.notificationService = new NotificationService(settings, this, this.sensorValueProvider);

            this.stats = new MonitoringStatistics(settings);
            this.initialSettingsMonitor = new InitialDevicesSettingsMonitor(settings, this);
            this.resolver = dependencyResolver;
            this.dataHandler = communication;

            // In this scheduler's queues a lower number means higher priority, so controller
            // requests (0) are preferred over sensor updates (1).
            this.updateDevicesTaskSсheduler = this.queuedTaskScheduler.ActivateNewQueue(1);
            this.controllerProcessingTaskSсheduler = this.queuedTaskScheduler.ActivateNewQueue(0);

            // Components must be registered before the subscriptions below, so incoming control
            // messages find the control and firmware lists already filled.
            InitializeComponents();
            this.subscriptions.AddRange(this.SubscribeComponents());

            // A static event: the handler stays attached for the process lifetime, not only for
            // this instance.
            TaskScheduler.UnobservedTaskException += this.TaskScheduler_UnobservedTaskException;
        }

        ~DevicesMonitor()
        {
            // With disposing false only the disposed flag is set; managed members are left alone.
            Dispose(false);
        }

        public void Start()
        {
            // A second call to Start does nothing, so only one main loop is started.
            if (this.mainLoopTask == null)
            {
                this.logger.Trace("Main loop started!!!");
                this.mainLoopTask = Task.Factory.StartNew(this.MainLoop, this.cancellationTokenSource.Token);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cancelling first makes the main loop stop at its next check and makes pending RunTask
        /// calls skip work that has not started.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                this.cancellationTokenSource.Cancel();

                this.subscriptions.ForEach(s => s.Dispose());
                this.subscriptions.Clear();

                foreach (var component in this.disposableComponents)
                {
                    component.Dispose();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Each component's alert fan state is applied in turn, each awaited before the next
        /// starts.
        /// </summary>
        public async void SetAllFans100Percents()
        {
            foreach (var component in this.controlComponents.OfType<IControlFansComponent>())
            {
                await RunTask(() => component.InstallAlertFanState(), this.controllerProcessingTaskSсheduler);
            }
        }

        public async void SetAllLedsColor(RgbColor color)
        {
            Func<Task> function;

            foreach (var component in this.controlComponents.OfType<IControlLedComponent>())
            {
                // Settings are resolved again for each component, so the current settings are
                // used, not a copy held by the monitor.
                function = () => component.SetAllLeds(this.resolver.Resolve<ISettingsShared>(), color);
                await this.RunTask(function, this.controllerProcessingTaskSсheduler);
            }
        }

        public async void RestoreAllFansFromAlert()
        {
            foreach (var component in this.controlComponents.OfType<IRestoreControlFansComponent>())
            {
                await this.RunTask(() => component.RestoreFromAlertState(), this.controllerProcessingTaskSсheduler);
            }
        }

        public void SendRunFileRequest(string localPath)
        {
            this.dataHandler.SendRunFileRequest(localPath);
        }

        /// <summary>
        /// A message can reach more than one component; for a Zalvivo device it goes to two
        /// components, each awaited before the next.
        /// </summary>
        public async void OnControllerData(DeviceCommunicationData data)
        {
            foreach (var controlComponent in this.FindDeviceControl(data.DeviceInfo))
            {
                this.logger.Debug("Sending control data {0}", controlComponent.GetType().Name);
                await RunTask(() => controlComponent.ProcessDeviceRequest(data), this.controllerProcessingTaskSсheduler);
            }
        }

        public async void OnFirmwareUpdateData(DeviceCommunicationData data)
        {
            var deviceType = DeviceTypeDetector.GetDeviceType(data.DeviceInfo);
            if (deviceType == DeviceType.Identified || deviceType == DeviceType.Unidentified)
            {
                // Runs only for Identified or Unidentified devices; an Identified message is also
                // sent to the HID control component by OnControllerData, since both handlers
                // subscribe to the same stream. If no HID component is in the list, First throws
                // inside the task and RunTask logs it.
                await this.RunTask(() => this.firmwareUpdateComponents.OfType<IHidDeviceComponent>().First().UpdateFirmware(data, this.dataHandler), this.controllerProcessingTaskSсheduler);
            }
        }

        /// <summary>
        /// Waits on the semaphore, starts the function on the given scheduler and awaits the inner
        /// task it returns (Unwrap), so the semaphore is released only after the function's whole
        /// asynchronous work ends. Any exception, including cancellation, is logged and not
        /// rethrown, so callers continue.
        /// </summary>
        private async Task RunTask(Func<Task> function, TaskScheduler scheduler)
        {
            await this.semaphore.WaitAsync();
            try
            {
                try
                {
                    await Task.Factory.StartNew(function, this.cancellationTokenSource.Token, TaskCreationOptions.AttachedToParent, scheduler).Unwrap();
                }
                catch (AggregateException ex)
                {
                    // Every inner exception is logged and marked handled, so nothing is rethrown.
                    ex.Handle(
                        innEx =>
                            {
                                LogException(innEx);
                                return true;
                            });
                }
                catch (Exception ex)
                {
                    this.LogException(ex);
                }
            }
            finally
            {
                this.semaphore.Release();
            }
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs eventArgs)
        {
            // Marking the exception observed keeps the runtime's unobserved-exception policy from
            // being applied; each inner exception is then logged.
            eventArgs.SetObserved();
            eventArgs.Exception.Handle(
                ex =>
                {
                    LogException(ex);
                    return true;
                });
        }

        private void LogException(Exception ex)
        {
            this.logger.Fatal(ex);
        }

        private void InitializeComponents()
        {
            // Registration order sets the main loop's reading order: seven components, with
            // PauseComponent last so it closes each cycle. Only the CPU ID component is registered
            // without groups.
            ResolveRegisterComponent<ICpuIdComponent>();
            ResolveRegisterComponent<IDramComponent>(true);
            ResolveRegisterComponent<ZalvivoDeviceComponent>(true);
            ResolveRegisterComponent<IValvoNiaComponent>(true);
            ResolveRegisterComponent<IHidDeviceComponent>(true);
            RegisterComponent(new ClientSpecificDevicesComponent(this.dataHandler));
            RegisterComponent(new PauseComponent(this.pause));

            // The lists are filled once, after all components are added; a component that
            // implements several interfaces appears in several lists.
            this.controlComponents.AddRange(this.deviceComponents.OfType<IDeviceControl>());
            this.disposableComponents.AddRange(this.deviceComponents.OfType<IDisposable>());
            this.firmwareUpdateComponents.AddRange(this.deviceComponents.OfType<IFirmwareUpdateComponent>());
        }

        private IEnumerable<IDisposable> SubscribeComponents()
        {
            // A lazy iterator: nothing subscribes until the constructor's AddRange enumerates it.
            yield return DeviceEventMonitor.Instance.Changed.Subscribe(
                async e => await this.dataHandler.OnDevicesConfigurationChanged(e));

            yield return this.dataHandler.ControlData.Subscribe(this.OnControllerData);

            yield return this.dataHandler.ControlData.Subscribe(this.OnFirmwareUpdateData);

            yield return this.dataHandler.ResetAlertStateEvent.Subscribe(this.OnResetAlertState);
        }

        private void ResolveRegisterComponent<TComponent>(bool isRegisterGroups = false) where TComponent : IDeviceComponent
        {
            this.RegisterComponent(this.resolver.Resolve<TComponent>(), isRegisterGroups);
        }

        private void RegisterComponent<TComponent>(TComponent component, bool isRegisterGroups = false) where TComponent : IDeviceComponent
        {
            // Groups are registered only when both the flag is set and the component supports
            // groups.
            if (component is IGroupsControlled && isRegisterGroups)
            {
                ((IGroupsControlled)component).RegisterGroups(this.groupsService);
            }

            var componentWithNotifications = component as IComponentWithNotifications;
            if (componentWithNotifications != null)
            {
                // Component notifications go straight to the client as show-message requests.
                componentWithNotifications.RegisterNotificationsCallback(
                    msg => this.dataHandler.SendShowClientMessageRequest(msg));
            }

            this.deviceComponents.Add(component);
        }

        private async void OnResetAlertState(object o)
        {
            await this.RunTask(() => this.notificationService.ResetAlertState(), this.controllerProcessingTaskSсheduler);
        }

        private IEnumerable<IDeviceControl> FindDeviceControl(DeviceInstance instance)
        {
            // A device type not listed here yields no component, so the request is dropped without
            // any RunTask.
            var deviceType = DeviceTypeDetector.GetDeviceType(instance);
            switch (deviceType)
            {
                // Zalvivo requests go to the Zalvivo component first and then to the HID
                // component, each as a separate RunTask.
                case DeviceType.Zalvivo:
                    yield return this.GetControlComponent<ZalvivoDeviceComponent>();
                    yield return this.GetControlComponent<IHidDeviceComponent>();
                    break;
                case DeviceType.ValvoNia:
                case DeviceType.ValvoNiaV2:
                    yield return this.GetControlComponent<IValvoNiaComponent>();
                    break;
                case DeviceType.AsetekDram:
                case DeviceType.Dram:
                    yield return this.GetControlComponent<IDramComponent>();
                    break;
                case DeviceType.HidCooler:
                case DeviceType.HidFanController:
                case DeviceType.HidLightingController:
                case DeviceType.HidPowerSupply:
                case DeviceType.HidPeripheral:
                case DeviceType.HidGeneric:
                    yield return this.GetControlComponent<IHidDeviceComponent>();
                    break;
                case DeviceType.Identified:
                    yield return this.GetControlComponent<IHidDeviceComponent>();
                    break;
                case DeviceType.Unknown:
                    break;
            }
        }

        private T GetControlComponent<T>()
        {
            // Returns the first control component of type T, or null when none was registered.
            return this.controlComponents.OfType<T>().FirstOrDefault();
        }

        private async void MainLoop()
        {
            ISettingsShared settings = this.resolver.Resolve<ISettingsShared>();
            var location = string.Empty;

            // Creating visitors.
            var visitor = new CompositeSensorVisitor(settings);
            visitor.Add(new SensorDataLogger(settings));
            visitor.Add(this.initialSettingsMonitor);
            visitor.Add(this.dataHandler);
            visitor.Add(this.sensorValueProvider);
            visitor.Add(this.stats);

            try
            {
                // A failed dongle check only sets the flag; it is never cleared here, so one
                // failure keeps the reboot request pending until it is sent.
                this.doSendRebootMessage |= !USBDongleStatusChecker.IsCorrect();
            }
            catch (Exception ex)
            {
                this.logger.Error(ex, "USB Dongle checker error");
            }

            // Each pass reads one component; a full cycle of seven passes ends with the
            // PauseComponent.
            while (true)
            {
                if (this.cancellationTokenSource.IsCancellationRequested)
                {
                    this.logger.Debug("Monitor MainLoop has been stopped");
                    break;
                }

                try
                {
                    // Runs on every pass, before each component, and ORs its result into the
                    // pending reboot flag.
                    this.doSendRebootMessage |= HidDevicesRegistryWorkaround.FixUpRegistry();
                }
                catch (Exception ex)
                {
                    this.logger.Error(ex, "Registry workaround error");
                }

                this.logger.Debug("Need to send reboot message = " + this.doSendRebootMessage);
                if (this.doSendRebootMessage && this.dataHandler.SendShowClientMessageRequest("NeedReboot"))
                {
                    this.doSendRebootMessage = false;
                    this.logger.Debug("Reboot message sended");
                }

                IDeviceComponent deviceComponent = null;
                try
                {
                    // Blocks while the queue is empty; if the token is cancelled it throws, the
                    // exception is logged, nothing is re-added, and the next pass exits the loop.
                    deviceComponent = this.deviceComponents.Take(this.cancellationTokenSource.Token);
                    location = deviceComponent.GetType().Name;
                    // While the machine sleeps the component is not read; the loop waits 5 seconds
                    // and puts it back, so no component drops out of the rotation.
                    if (PowerManagementWatcher.Instance.IsAwake)
                    {
                        this.logger.Debug("{0}: start reading sensors", location);
                        await RunTask(() => deviceComponent.Accept(visitor), this.updateDevicesTaskSсheduler);
                        this.logger.Debug("{0}: reading sensors has been finished", location);
                    }
                    else
                    {
                        this.logger.Debug("Machine is sleeping ({0})", PowerManagementWatcher.Instance.PowerManagementStatus);
                        await Task.Delay(5000);
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex);
                }
                finally
                {
                    // Reaching the PauseComponent marks the end of a cycle: the statistics for
                    // that cycle are logged and reset.
                    if (deviceComponent is PauseComponent)
                    {
                        this.logger.Debug(stats.GetStats());
                        this.stats.Reset();
                    }

                    // Re-adding in finally keeps the component in the rotation even when reading
                    // it failed.
                    if (deviceComponent != null)
                    {
                        this.deviceComponents.Add(deviceComponent);
                    }
                }

                // Alert sensors are sent after every component, not once per cycle.
                foreach (var sensorInstance in this.notificationService.GetAlertSensors())
                {
                    this.dataHandler.SendAlertStateSensor(sensorInstance);
                }
            }
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled only in builds where
        /// DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void SendNeedRebootMessageDebug()
        {
            this.doSendRebootMessage = true;
        }
    }
}
