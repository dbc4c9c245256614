/*
 * Starts the WPF client as a single instance, builds the shared Ninject container, and controls
 * how the app shuts down. Main lets only the first instance construct App. The constructor
 * configures the container and logging, logs system details, applies the saved language to new
 * threads, hooks process-wide exception events, and syncs the run-at-startup option. A later
 * launch brings the existing main window forward through SignalExternalCommandLineArgs. CloseApp
 * shuts down only when every window has actually closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.Services.Devices;
using CyvaVan.Core.Services.Devices.Profile;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Logger;
using CyvaVan.Win7.Services;
using CyvaVan.Win7.Utils;
using CyvaVan.Win7.Views;
using CyvaVan.Win7.Views.ModalDialogs;
using CyvaVan.Win7.Windows;
using GalaSoft.MvvmLight.Command;
using Microsoft.Shell;
using Ninject;
using Application = System.Windows.Application;

namespace CyvaVan.Win7
{
  /// <summary>
  ///     Interaction logic for App.xaml
  /// </summary>
  public partial class App : ISingleInstanceApp
  {
    /// <summary>
    /// When this flag is present, isTestMode is true and reaches the DisplayAdapterComponentFactory
    /// binding.
    /// </summary>
    private const string TestModeArgument = "-test";
    /// <summary>
    /// Name passed to SingleInstance to tell whether another copy is already running.
    /// </summary>
    private const string Unique = "CyvaVan_Application_String";
    private readonly ILog logger;

    public App(bool isTestMode)
    {
      // Runs first because ConfigureContainer calls NLogConfigurator.Configure, so the logger
      // created next uses that configuration.
      var container = ConfigureContainer(isTestMode);

      logger = this.CreateLogger();

      logger.Info("UI session started");

      LogSystemInfo();

      var appSettings = container.Get<IAppSettings>();

      var clinkSettings = appSettings.ClinkSettings;

      var cultureInfo = clinkSettings.Language.ToCultureInfo();
      // Sets the default culture for threads that do not set their own, so threads started after
      // this point use the saved language.
      System.Globalization.CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
      System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

      RegisterExceptionHandlers();

      var appCommonServices = container.Get<IAppCommonServices>();
      // Writes the run-at-startup setting only when the system state differs from the saved
      // option, which avoids needless writes on each launch.
      if(appCommonServices.Utils.GetApplicationRunAtStartup() != clinkSettings.RunAtWindowsStartUp)
      {
        appCommonServices.Utils.SetupApplicationRunAtStartup(clinkSettings.RunAtWindowsStartUp);
      }
    }

    /// <summary>
    /// Registers everything on the static ViewModelLocator.Container and returns that same kernel.
    /// Several registrations depend on earlier ones: IKeyValueStoreFactory before AppSettings,
    /// IDispatcher before ModalDialogService, and DisplayAdapterComponentFactory before
    /// DeviceMonitoringService is resolved.
    /// </summary>
    private static IKernel ConfigureContainer(bool isTestMode)
    {
      var container = ViewModelLocator.Container;

      container.Bind<ISettingsCollection>().To<AppSettingsCollection>();
      container.Bind<IKeyValueStoreFactory>().To<KeyValueStoreFactory>();
      // AppSettings is built once here and bound as a constant, so every request for IAppSettings
      // gets this one instance.
      container.Bind<IAppSettings>().ToConstant(new Services.Settings.AppSettings(container.Get<IKeyValueStoreFactory>()));
      container.Bind<IStringProvider>().To<LocalizationService>();
      container.Bind<IKeyValueStore>().To<AppSettingsStore>();
      container.Bind<NLogConfigurator>().To<ClientNLogConfigurator>();

      container.Bind<SoftwareUpdateService>().ToSelf().InSingletonScope();

      container.Get<NLogConfigurator>().Configure();

      // We must use static view locator so it can be accessed anytime from any other view model class
      ViewModelLocator.Startup();

      // Navigation service configuration
      var navigationService = new NavigationService(ViewModelLocator.Container);
      // Bound before the next line, which resolves IDispatcher for the modal dialog service.
      container.Bind<IDispatcher>().To<ApplicationDispatcher>();
      var modalDialogService = new ModalDialogService(ViewModelLocator.Container, container.Get<IDispatcher>());
      var graphingService = new GraphingService();

      // Main tabs
      navigationService.Configure("Home", typeof(HomeTabView));
      navigationService.Configure("Configure", typeof(ConfigureView));

      // Expanded views types
      navigationService.Configure("PowerSupplyUnit", typeof(PSUExpandedView));
      // Device keys map to view types, and several keys share one view, for example
      // "ZalvivoDevice" and "PowerSupplyUnit" both open PSUExpandedView.
      navigationService.Configure("ZalvivoDevice", typeof(PSUExpandedView));
      navigationService.Configure("BarbudaLedDevice", typeof(LedStripView));
      navigationService.Configure("AntiguaLedDevice", typeof(LedStripView));
      navigationService.Configure("JotunLedDevice", typeof(JotunLedStripView));
      navigationService.Configure("CrystalLedDevice", typeof(CrystalLedStripView));
      navigationService.Configure("RevenantLedDevice", typeof(LedStripView));
      navigationService.Configure("SurturLedDevice", typeof(LedStripView));
      navigationService.Configure("SpecOmegaLedDevice", typeof(SpecOmegaLedStripView));
      navigationService.Configure("SnarkLedDevice", typeof(LedStripView));
      navigationService.Configure("DramRgbProLedDevice", typeof(DramRgbProLedStripView));

      // Modal dialogs
      modalDialogService.Configure("About", typeof(AboutView));
      modalDialogService.Configure("GraphingConfigure", typeof(GraphingConfigureView));
      modalDialogService.Configure("SensorView", typeof(SensorView));
      modalDialogService.Configure("ColorEditor", typeof(ColorEditor));
      modalDialogService.Configure("ManageProfiles", typeof(ManageProfilesView));
      modalDialogService.Configure("Settings", typeof(SettingsView));
      modalDialogService.Configure("CheckForUpdates", typeof(CheckForUpdatesView));
      modalDialogService.Configure("Restart", typeof(RestartDialogView));
      modalDialogService.Configure("FileNotAvailable", typeof(FileNotAvailable));
      modalDialogService.Configure("ChooseCaseImage", typeof(ChooseCaseImageView));
      modalDialogService.Configure("Devices", typeof(DevicesView));
      modalDialogService.Configure("InfoMessageBox", typeof(InfoMessageBoxView));
      modalDialogService.Configure("BarbudaAntiguaWarning", typeof(BarbudaAntiguaWarningView));
      modalDialogService.Configure("UpdatesAvailable", typeof(UpdatesAvailableView));
      modalDialogService.Configure("TextEdit", typeof(TextEditDialog));
      modalDialogService.Configure("OldVersionDetected", typeof(OldVersionDetectedView));
      modalDialogService.Configure("CheckDevicesUpdates", typeof(CheckDevicesUpdatesView));
      modalDialogService.Configure("ForceFirmwareUpdate", typeof(ForceFirmwareUpdateView));
      modalDialogService.Configure("DevicesUpdateProcess", typeof(DevicesUpdateProcessView));
      modalDialogService.Configure("CancelMessageBoxViewModel", typeof(CancelMessageBoxView));
      modalDialogService.Configure("CopyConfiguration", typeof(CopyConfigurationView));
      modalDialogService.Configure("ConfigureFanTypes", typeof(ConfigureFanTypesView));

      // Bindings
      container.Bind<INavigationService>().ToConstant(navigationService);
      container.Bind<IModalDialogService>().ToConstant(modalDialogService);
      container.Bind<IUtilService>().To<UtilService>();
      container.Bind<IGraphingService>().ToConstant(graphingService);
      // Needs the graphing service, settings and dispatcher created above, so it must stay after
      // those bindings.
      var loggingService = new LoggingService(graphingService, container.Get<IAppSettings>(), container.Get<IDispatcher>());
      container.Bind<ILoggingService>().ToConstant(loggingService);

      // Resolves the profile service so it is constructed during startup; the returned instance is
      // not kept here.
      container.Get<ProfileService>();

      // Passes the "-test" choice to display adapter handling before device monitoring below is
      // created.
      container.Bind<DisplayAdapterComponentFactory>().ToConstant(new DisplayAdapterComponentFactory(isTestMode));
      container.Get<Core.Services.Devices.DeviceMonitoringService>();
      return container;
    }

    private void LogSystemInfo()
    {
      try
      {
        // A row of 25 dashes brackets the system details so they stand out in the log.
        logger.Info(new string('-', 25));
        logger.Info("MachineName: {0}", Environment.MachineName);
        logger.Info("Platform: {0} {1} ({2}) {3}", SystemInfo.OSName, SystemInfo.OSProductType, SystemInfo.OSVersion.ToString(), SystemInfo.OSServicePack);
        logger.Info(".NetVersion (run-time): {0}", SystemInfo.DotNetVersionRuntime);
        logger.Info(".NetVersion (highest): {0}", SystemInfo.DotNetVersion);
        logger.Info("WPFTier: {0}", SystemInfo.WPFVisualLayerCaption);
        logger.Info("ElevatedPrivileges: {0}", SystemInfo.UserHasElevatedPrivileges);
        logger.Info(new string('-', 25));
      }
      catch(Exception exception)
      {
        // Any failure while reading system details is only logged, so startup continues.
        logger.Error(exception);
      }
    }

    /// <summary>
    /// WPF requires the UI thread to be single-threaded apartment.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
      // When another instance already holds the name, App is never created and this process exits;
      // SingleInstance forwards the arguments to the running copy.
      if(SingleInstance<App>.InitializeAsFirstInstance(Unique))
      {
        // IsStartupLaunch is assigned after the constructor finishes, so code in the constructor
        // always sees it as false.
        var app = new App(args.Contains(TestModeArgument))
        {
          IsStartupLaunch = args.Contains("-startup")
        };

        app.InitializeComponent();
        app.Run();
      }
    }

    public static App CurrentApp
    {
      get
      {
        // Casts the WPF Application.Current to this class; it fails if Current is not an App.
        return (App)Current;
      }
    }

    public void ReleaseSingleInstanceMutex()
    {
      // Releases what SingleInstance set up, so a later launch can become the first instance.
      SingleInstance<App>.Cleanup();
    }

    public bool IsStartupLaunch { get; private set; }

    /// <summary>
    ///     Gracefully close all windows
    /// </summary>
    public bool CloseAllWindows()
    {
      logger.Trace("CloseAllWindows+");

      // Every window except the main one is closed first, and the main window is closed last.
      var mainWindow = Application.Current.MainWindow;
      foreach(var window in Application.Current.Windows.OfType<Window>())
      {
        if(window != mainWindow)
        {
          window.Close();
          // A ModalLayout can stay open after Close. In that case the method stops and returns
          // false, leaving the remaining windows and the main window open. Windows closed earlier
          // stay closed.
          if(window is ModalLayout)
          {
            var modalLayout = window as ModalLayout;
            if(!modalLayout.IsClosed)
            {
              return false;
            } // if
          } // if
        }  // if
      } // foreach

      mainWindow.Close();

      logger.Trace("CloseAllWindows-");
      return true;
    }

    public void CloseApp()
    {
      logger.Trace("CloseApp+");

      // Shutdown runs only when every window closed. Otherwise the app keeps running and the
      // exception handlers stay registered.
      if(CloseAllWindows())
      {
        UnregisterExceptionHandlers();
        Shutdown();

        logger.Info("UI session ended");        
      }

      logger.Trace("CloseApp-");
    }
    
    /// <summary>
    /// Called in the running instance when another launch is attempted. The arguments are ignored,
    /// and the existing main window is shown instead.
    /// </summary>
    public bool SignalExternalCommandLineArgs(IList<string> args)
    {
      var mainWindow = (MainWindow)Current.MainWindow;
      mainWindow.ShowCyvaVan();
      return true;
    }

    private void RegisterExceptionHandlers()
    {
      logger.Trace("RegisterExceptionHandlers+");
      // Covers exceptions on any thread and task exceptions nobody observed. These handlers close
      // the main window.
      AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
      TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
      logger.Trace("RegisterExceptionHandlers-");
    }

    private void UnregisterExceptionHandlers()
    {
      logger.Trace("UnregisterExceptionHandlers+");
      AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;
      TaskScheduler.UnobservedTaskException -= OnTaskSchedulerUnobservedTaskException;
      logger.Trace("UnregisterExceptionHandlers-");
    }

    /// <summary>
    /// Setting Handled keeps the dispatcher running after a UI-thread exception, which is logged
    /// only.
    /// </summary>
    private void OnCurrentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      logger.Trace("OnCurrentDispatcherUnhandledException");
      e.Handled = true;
      logger.Error(e.Exception);
    }

    private void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
      logger.Trace("OnTaskSchedulerUnobservedTaskException");
      // Marking the exception observed stops the task system from escalating it further.
      e.SetObserved();
      logger.Error(e.Exception);
      // Closing happens through the UI dispatcher because this event is not raised on the UI
      // thread. Any error from Close is swallowed so the handler cannot throw again.
      Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
      {
        try
        {
          Current.MainWindow.Close();
        }
        catch
        {
        }
      }));
    }

    private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      logger.Trace("OnCurrentDomainUnhandledException");
      // ExceptionObject is not always an Exception, and the "as" cast then passes null to the
      // logger.
      logger.Error(e.ExceptionObject as Exception);
      Current.MainWindow.Close();
    }
 }
}
