/*
 * Runs a background polling loop in which each registered device component accepts a composite
 * sensor visitor, and routes incoming control and firmware-update messages to the matching
 * component. The constructor subscribes to device-change, control-data and alert-reset streams.
 * Start launches MainLoop, which builds the component lists and repeats passes until Stop cancels
 * the shared token. Work goes through three schedulers: pro-device work on one queue, other device
 * control on a thread scheduler, and periodic sensor reads on a separate queue. RunTask logs
 * failures of dispatched work instead of rethrowing them, and Dispose tears down schedulers,
 * subscriptions and disposable components.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Schedulers;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.DevicesSharing;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Devices.Zalvivo;
using CyvaVan.Module.ValvoNia;
using CyvaVan.Module.CpuId;
using CyvaVan.Module.Dram;
using CyvaVan.Module.HidDevices;
using CyvaVan.Module.ProDevices;
using CyvaVan.Module.DisplayAdapter;
using CyvaVan.Service.Common.Components;
using CyvaVan.Service.Common.Interfaces;
using CyvaVan.Service.Common.Services;
using CyvaVan.Service.Common.Utils;
using CyvaVan.Service.Notifications;
using CyvaVan.Service.Service;
using CyvaVan.Service.Utils;

namespace CyvaVan.Service.Common.Core
{
	public class DevicesMonitor : IDevicesMonitor
	{
		#region Fields

		/// <summary>
		/// Serves both as the source of control and reset messages and as one of the visitor
		/// targets in MainLoop.
		/// </summary>
		private readonly ICommunicationProvider dataHandler;

		private readonly IServiceDependencyResolver resolver;
		private readonly IGroupsService groupsService;
		private readonly ILog logger;

		private readonly SensorValueProvider sensorValueProvider;
		private readonly NotificationService notificationService;
		/// <summary>
		/// Runs control work for every component that is not an IProDevicesComponent, as chosen by
		/// GetProcessingTaskScheduler.
		/// </summary>
		private readonly ThreadTaskScheduler devicesProcessingTaskSсheduler;
		/// <summary>
		/// Serialises pro-device control requests and bootloader firmware updates on one queue.
		/// </summary>
		private readonly QueuedTaskScheduler proDevicesProcessingTaskSсheduler;
		/// <summary>
		/// Used only for the periodic Accept calls in AcceptDeviceComponent, so sensor reads do not
		/// share a queue with control requests.
		/// </summary>
		private readonly QueuedTaskScheduler updateDevicesTaskSсheduler;
		/// <summary>
		/// Filled in the constructor and disposed in Dispose.
		/// </summary>
		private readonly List<IDisposable> subscriptions = new List<IDisposable>();
		/// <summary>
		/// These three lists stay empty until MainLoop calls InitializeComponents. Until then,
		/// control requests and fan or LED commands find no component.
		/// </summary>
		private readonly List<IDeviceControl> controlComponents = new List<IDeviceControl>();
		private readonly List<IDisposable> disposableComponents = new List<IDisposable>();
		private readonly List<IFirmwareUpdateComponent> firmwareUpdateComponents = new List<IFirmwareUpdateComponent>();
		/// <summary>
		/// Cancelling it ends the main loop and cancels tasks that RunTask has not yet started.
		/// </summary>
		private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

		/// <summary>
		/// Assigned once per MainLoop run by InitializeComponents.
		/// </summary>
		private ReadOnlyCollection<IDeviceComponent> deviceComponents;
		private Task mainLoopTask;
		/// <summary>
		/// Visited on every pass, then logged and reset at the end of that pass.
		/// </summary>
		private readonly MonitoringStatistics stats;

		private readonly int pause;
		/// <summary>
		/// Raised by the dongle check or the registry fixup. It is cleared only after the client
		/// accepts the reboot message, so sending is retried on each pass.
		/// </summary>
		private bool doSendRebootMessage;
		private bool disposed;

		#endregion Fields

		#region Constructors

		public DevicesMonitor(ICommunicationProvider communication, IServiceDependencyResolver dependencyResolver, IReadableSettings settings, int pause)
		{
			this.pause = pause;
			this.logger = this.CreateLogger<DevicesMonitor>();
			this.groupsService = dependencyResolver.Resolve<IGroupsService>();
			// groupsService must be resolved before this line, because the provider and, through
			// it, the notification service depend on it.
			this.sensorValueProvider = new SensorValueProvider(this.groupsService);
			this.notificationService = new NotificationService(settings, this, sensorValueProvider);
			this.stats = new MonitoringStatistics(settings);
			this.resolver = dependencyResolver;
			this.dataHandler = communication;
			this.updateDevicesTaskSсheduler = new QueuedTaskScheduler();
			this.proDevicesProcessingTaskSсheduler = new QueuedTaskScheduler();
			this.devicesProcessingTaskSсheduler = new ThreadTaskScheduler();
			// SubscribeComponents is a lazy iterator. AddRange enumerates it, so all four
			// subscriptions take effect here.
			this.subscriptions.AddRange(this.SubscribeComponents());
			TaskScheduler.UnobservedTaskException += this.TaskScheduler_UnobservedTaskException;
		}

		~DevicesMonitor()
		{
			this.Dispose(false);
		}

		#endregion Constructors

		#region Methods

		public void Start()
		{
			// A second call does nothing. Because MainLoop is async void, mainLoopTask completes
			// when MainLoop reaches its first await, not when the loop ends.
			if (this.mainLoopTask == null)
			{
				this.mainLoopTask = Task.Factory.StartNew(this.MainLoop, this.cancellationTokenSource.Token);
			}
		}

		public void Stop()
		{
			// Does not wait for the loop. The loop exits at its next check of the token.
			this.cancellationTokenSource.Cancel();
		}

		public void SetDevicesPreset()
		{
			foreach (IPresetable component in this.controlComponents.OfType<IPresetable>())
			{
				component.SetDevicePreset();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			}

			// When called from the finalizer, disposing is false, so only the flag is set and no
			// managed objects are touched.
			if (disposing)
			{
				this.devicesProcessingTaskSсheduler.Dispose();
				this.proDevicesProcessingTaskSсheduler.Dispose();
				this.updateDevicesTaskSсheduler.Dispose();
				this.subscriptions.ForEach(s => s.Dispose());
				this.subscriptions.Clear();
				foreach (IDisposable component in this.disposableComponents)
				{
					component.Dispose();
				}
			}

			this.disposed = true;
		}

		public async void SetAllFans100Percents()
		{
			// Each component is awaited in turn, so the fan commands run one after another and not
			// in parallel.
			foreach (IControlFansComponent fanControl in this.controlComponents.OfType<IControlFansComponent>())
			{
				await this.RunTask(() => fanControl.SetAllFans100Percents(), this.GetProcessingTaskScheduler(fanControl));
			}
		}

		public async void SetAllLedsColor(RgbColor color)
		{
			foreach (IControlLedComponent ledControl in this.controlComponents.OfType<IControlLedComponent>())
			{
				// Settings are resolved again for each LED component on every call.
				await this.RunTask(() => ledControl.SetAllLeds(this.resolver.Resolve<IReadableSettings>(), color), this.GetProcessingTaskScheduler(ledControl));
			}
		}

		public async void RestoreAllFansFromAlert()
		{
			foreach (IRestoreControlFansComponent fanControl in this.controlComponents.OfType<IRestoreControlFansComponent>())
			{
				await this.RunTask(() => fanControl.RestoreAllFansFromAlert(), this.GetProcessingTaskScheduler(fanControl));
			}
		}

		public void SendRunFileRequest(string localPath)
		{
			this.dataHandler.SendRunFileRequest(localPath);
		}

		private TaskScheduler GetProcessingTaskScheduler(object deviceComponent)
		{
			// The cast gives both branches the TaskScheduler type.
			return deviceComponent is IProDevicesComponent ? this.proDevicesProcessingTaskSсheduler : (TaskScheduler)this.devicesProcessingTaskSсheduler;
		}

		public async void OnControllerData(DeviceCommunicationData data)
		{
			// Each ControlData message also reaches OnFirmwareUpdateData through a second
			// subscription.
			foreach (IDeviceControl controlComponent in this.FindDeviceControl(data.DeviceInfo))
			{
				await this.RunTask(() => controlComponent.ProcessDeviceRequest(data), this.GetProcessingTaskScheduler(controlComponent));
			}
		}

		public async void OnFirmwareUpdateData(DeviceCommunicationData data)
		{
			// Only bootloader device types are handled here. Any other type falls through the
			// switch without doing anything.
			switch (DeviceTypeDetector.GetDeviceType(data.DeviceInfo))
			{
				case DeviceType.ICueLinkBootloader:
				case DeviceType.HubBootloader:
				case DeviceType.ObsidianHubBootloader:
				case DeviceType.BiosBootloader:
				case DeviceType.CapHawkBootloader:
				case DeviceType.EngineAIOBootloader:
				case DeviceType.FanHubBootloader:
				case DeviceType.LightingNodeEDGEBootloader:
					// If no firmware component implements IProDevicesComponent, First throws
					// inside the lambda, and RunTask then logs the exception.
					await this.RunTask(() => this.firmwareUpdateComponents.OfType<IProDevicesComponent>().First().UpdateFirmware(data, this.dataHandler), this.proDevicesProcessingTaskSсheduler);
					break;
			}
		}

		private async Task RunTask(Func<Task> function, TaskScheduler scheduler)
		{
			try
			{
				// Unwrap makes the await wait for the Task that function returns, not just for its
				// start. If the token is already cancelled, the resulting cancellation exception
				// is logged by the second catch.
				await Task.Factory.StartNew(function, this.cancellationTokenSource.Token, TaskCreationOptions.None, scheduler).Unwrap();
			}
			catch (AggregateException aex)
			{
				// Awaiting rethrows the inner exception itself, so this branch sees only an
				// AggregateException raised directly; it logs each inner exception.
				aex.Handle(innEx =>
				{
					this.LogException(innEx);
					return true;
				});
			}
			catch (Exception ex)
			{
				this.LogException(ex);
			}
		}

		private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs eventArgs)
		{
			// Marking the exception observed keeps the runtime from escalating it. Each inner
			// exception is then logged.
			eventArgs.SetObserved();
			eventArgs.Exception.Handle(ex =>
			{
				this.LogException(ex);
				return true;
			});
		}

		private void LogException(Exception ex)
		{
			// Every failure routed through this method is logged at Fatal level.
			this.logger.Fatal(ex);
		}

		private void InitializeComponents()
		{
			// List order decides which instance GetControlComponent finds first. The DRAM,
			// Zalvivo, ValvoNia, HID and pro-device components register groups, while the CpuId
			// and client-specific components do not.
			this.deviceComponents = new List<IDeviceComponent>
			{
				this.ResolveRegisterComponent<ICpuIdComponent>(),
				this.ResolveRegisterComponent<IDramComponent>(true),
				this.ResolveRegisterComponent<ZalvivoDeviceComponent>(true),
				this.ResolveRegisterComponent<IValvoNiaComponent>(true),
				this.ResolveRegisterComponent<IHidDeviceComponent>(true),
				this.ResolveRegisterComponent<IProDevicesComponent>(true),
				this.ResolveRegisterComponent<IClientSpecificDevicesComponent>(),
				this.RegisterComponent(new DisplayAdapterComponent()),
				this.RegisterComponent(new PauseComponent(this.pause)),
			}.AsReadOnly();

			// A component may implement several of these interfaces and appear in more than one
			// list.
			this.controlComponents.AddRange(this.deviceComponents.OfType<IDeviceControl>());
			this.disposableComponents.AddRange(this.deviceComponents.OfType<IDisposable>());
			this.firmwareUpdateComponents.AddRange(this.deviceComponents.OfType<IFirmwareUpdateComponent>());
		}

		private IEnumerable<IDisposable> SubscribeComponents()
		{
			yield return DeviceEventMonitor.Instance.Changed.Subscribe(this.OnDevicesChanged);
			yield return this.dataHandler.ControlData.Subscribe(this.OnControllerData);
			yield return this.dataHandler.ControlData.Subscribe(this.OnFirmwareUpdateData);
			yield return this.dataHandler.ResetAlertStateEvent.Subscribe(this.OnResetAlertState);
		}

		private IDeviceComponent ResolveRegisterComponent<TComponent>(bool isRegisterGroups = false) where TComponent : IDeviceComponent
		{
			return this.RegisterComponent(this.resolver.Resolve<TComponent>(), isRegisterGroups);
		}

		private IDeviceComponent RegisterComponent<TComponent>(TComponent component, bool isRegisterGroups = false) where TComponent : IDeviceComponent
		{
			// Groups are registered only when the component implements IGroupsControlled and the
			// caller passes true.
			if (component is IGroupsControlled)
			{
				if (isRegisterGroups)
				{
					((IGroupsControlled)component).RegisterGroups(this.groupsService);
				}
			}

			if (component is IComponentWithNotifications)
			{
				((IComponentWithNotifications)component).RegisterNotificationsCallback(msg => this.dataHandler.SendShowClientMessageRequest(msg));
			}

			return component;
		}

		private async void OnResetAlertState(string profileKey)
		{
			// Alert resets run on the same scheduler as non-pro device control.
			await this.RunTask(() => this.notificationService.ResetAlertState(profileKey), this.devicesProcessingTaskSсheduler);
		}

		private async void OnDevicesChanged(DeviceChangedEventArgs e)
		{
			// This call is not wrapped by RunTask, so its exceptions are not logged here.
			await this.dataHandler.OnDevicesConfigurationChanged(e);
		}

		/// <summary>
		/// Zalvivo devices yield two controls. The first is ZalvivoDeviceComponent, then
		/// the HID component. A type with no case yields nothing.
		/// </summary>
		private IEnumerable<IDeviceControl> FindDeviceControl(DeviceInstance instance)
		{
			switch (DeviceTypeDetector.GetDeviceType(instance))
			{
				case DeviceType.MonitoringHub:
				case DeviceType.SPMRegular:
				case DeviceType.SPMProfessional:
					yield return this.GetControlComponent<IHidDeviceComponent>();
					break;

				case DeviceType.LightningNodePro:
				case DeviceType.GmonitorRegular:
				case DeviceType.GmonitorProfessional:
					yield return this.GetControlComponent<IValvoNiaComponent>();
					break;
				case DeviceType.LightingNodePRO2:
				case DeviceType.LightingNodePRO2b:
					yield return this.GetControlComponent<IDramComponent>();
					break;
				case DeviceType.ObsidianHub:
				case DeviceType.Hub:
				case DeviceType.ICueLink:
				case DeviceType.DRAM:
				case DeviceType.MobilePumpControl:
				case DeviceType.SerialLED:
				case DeviceType.Psu:
				case DeviceType.PsuCommander:
				case DeviceType.PsuCommanderHub:
				case DeviceType.CapHawk:
				case DeviceType.LightingNodeEDGE:
				case DeviceType.EngineAIO:
				case DeviceType.FanHub:
					yield return this.GetControlComponent<IProDevicesComponent>();
					break;

				case DeviceType.Zalvivo:
					yield return this.GetControlComponent<ZalvivoDeviceComponent>();
					yield return this.GetControlComponent<IHidDeviceComponent>();
					break;
			}
		}

		private T GetControlComponent<T>()
		{
			// Returns null when no such component is registered, so FindDeviceControl can yield
			// null.
			return this.controlComponents.OfType<T>().FirstOrDefault();
		}

		private async void MainLoop()
		{
			// Each Accept hands readings to all four targets added below through this one visitor.
			var visitor = new CompositeSensorVisitor(this.resolver.Resolve<IReadableSettings>());
			IInitialDevicesSettingsMonitor initialDevicesSettingsMonitor = this.resolver.Resolve<IInitialDevicesSettingsMonitor>();
			visitor.Add(initialDevicesSettingsMonitor);
			visitor.Add(this.dataHandler);
			visitor.Add(this.sensorValueProvider);
			visitor.Add(this.stats);

			// Components are resolved here on the loop's thread, not in the constructor.
			this.InitializeComponents();

			var sw = new Stopwatch();
			long count = 0;
			long avgTime = 0;

			try
			{
				// The |= keeps any true value that is already set.
				this.doSendRebootMessage |= !USBDongleStatusChecker.IsCorrect();
			}
			catch (Exception eX)
			{
				this.logger.Error(eX, "USB Dongle checker error");
			}

			DeviceSharingComponent sharingComponent = new DeviceSharingComponent(initialDevicesSettingsMonitor);
			while (!this.cancellationTokenSource.IsCancellationRequested)
			{
				#region HidDevicesRegistryWorkaround

				try
				{
					// Runs on every pass, whether or not the machine is awake.
					this.doSendRebootMessage |= HidDevicesRegistryWorkaround.FixUpRegistry();
				}
				catch (Exception ex)
				{
					this.logger.Error(ex, "Registry workaround error");
				}

				if (this.doSendRebootMessage)
				{
					if (this.dataHandler.SendShowClientMessageRequest("NeedReboot"))
					{
						this.doSendRebootMessage = false;
						this.logger.Debug("Reboot message sended");
					}
				}

				#endregion

				// While the machine sleeps, the pass skips device reads and waits five seconds,
				// but still sends alert sensors.
				if (PowerManagementWatcher.Instance.IsAwake)
				{
					DevicesSharingService.Instance.ActualizeSharingSettings();
					this.dataHandler.SendDeviceSharingSettingsChanged(DevicesSharingService.Instance.GetDevices());

					sw.Restart();
					// All components accept the visitor concurrently. sharingComponent runs only
					// after every one of them has finished.
					await Task.WhenAll(this.deviceComponents.Select(dc => this.AcceptDeviceComponent(dc, visitor, this.cancellationTokenSource.Token)));
					await this.AcceptDeviceComponent(sharingComponent, visitor, this.cancellationTokenSource.Token);
					sw.Stop();

					var ts = sw.ElapsedMilliseconds;
					// Running mean with integer division. For example, with count 2, avgTime 100
					// and ts 130, the result is (200+130)/3 = 110.
					avgTime = ((count * avgTime) + ts) / (count + 1);
					count++;
					this.logger.Info($"TIME = {ts}(avg: {avgTime}) ms");
					// Resetting after logging makes each statistics line cover a single pass.
					this.logger.Info(this.stats.GetStats());
					this.stats.Reset();
				}
				else
				{
					this.logger.Debug("Machine is sleeping ({0})", PowerManagementWatcher.Instance.PowerManagementStatus);
					await Task.Delay(5000);
				}

				// Runs after every pass, including passes where the machine is asleep.
				foreach (SensorInstance mixingCurveSensorInstance in this.notificationService.GetAlertSensors())
				{
					this.dataHandler.SendAlertStateSensor(mixingCurveSensorInstance);
				}
			}
		}

		/// <summary>
		/// Calls to this method are compiled only into DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		private void SendNeedRebootMessageDebug()
		{
			this.doSendRebootMessage = true;
		}

		private async Task AcceptDeviceComponent(IDeviceComponent deviceComponent, ISensorVisitor visitor, CancellationToken token)
		{
			try
			{
				// Skips components once Stop has been requested, so a pass in progress does not
				// start new reads.
				if (token.IsCancellationRequested)
				{
					return;
				}

				var sw = Stopwatch.StartNew();
				// Strips "Component" from the type name for the timing log, so PauseComponent is
				// logged as "Pause".
				string componentName = deviceComponent.GetType().Name.Replace("Component", string.Empty);
				await this.RunTask(() => deviceComponent.Accept(visitor), this.updateDevicesTaskSсheduler);
				sw.Stop();

				this.logger.Debug("{0}: {1} ms", componentName, sw.ElapsedMilliseconds);
			}
			catch (Exception ex)
			{
				this.LogException(ex);
			}
		}
		#endregion Methods
	}
}
