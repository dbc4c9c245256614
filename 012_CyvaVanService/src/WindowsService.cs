/*
 * Hosts the service. Starting it brings up an OWIN web app with SignalR from Startup and resolves
 * and starts the devices monitor. It also listens for system suspend and for a shutdown request
 * arriving through the communication provider. A stop, from the service controller, a suspend, a
 * shutdown request or the console host, tears these down, and a null app marks the service as
 * already stopped. Dispose releases the components, the monitor and static device locks once.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.Owin;
using Microsoft.Owin.Hosting;
using Owin;
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading.Tasks;
using CyvaVan.Service.Common.Interfaces;
using CyvaVan.Service.Service;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common;

namespace CyvaVan.Service
{
    public class WindowsService : ServiceBase
    {
        private IContainer components;
        private IDisposable app;
        private IDevicesMonitor monitor;
        private IDisposable shutdownSubscription;

        public WindowsService()
        {
            // Init cpuid dll
            CPUIDSDK.Init();

            InitializeComponent();

            ServiceName = ServiceDefinitions.ServiceName;
        }

        /// <summary>
        /// The finalizer passes false, so only the flag and the base cleanup run; the monitor and
        /// the static locks are released only by an explicit Dispose.
        /// </summary>
        ~WindowsService()
        {
            Dispose(false);
        }

        private bool disposed;

        /// <summary>
        /// Gives Program access to the protected OnStart when running from a console.
        /// </summary>
        internal void Start(string[] args)
        {
            this.OnStart(args);
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated call returns at once, so the monitor and the locks are released at most
            // once.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (monitor != null)
                {
                    monitor.Dispose();
                }

                ElmetecThreadDevicesGuardLock.DisposeStatics();
            }

            disposed = true;
            base.Dispose(disposing);
        }

        protected override void OnStop()
        {
            // A shut-down request has stopped the service already.
            if (app == null)
            {
                return;
            }

            // The subscription goes first, so a shutdown request that arrives during teardown no
            // longer reaches DoStopService.
            shutdownSubscription.Dispose();
            monitor.Stop();
            // Called between Stop and Dispose of the monitor, while the monitor still exists.
            monitor.SetDevicesPreset();
            monitor.Dispose();
            app.Dispose();
            // Clearing app makes a later OnStop return early, since a stop can come from several
            // sources.
            app = null;
            
            PowerManagementWatcher.Instance.PowerManagementStatusChanged -= PowerManagementStatusChanged;
        }

        protected override void OnShutdown()
        {
            base.OnShutdown();
        }

        protected override void OnStart(string[] args)
        {
            base.OnStart(args);
            // OnStop removes this handler again.
            PowerManagementWatcher.Instance.PowerManagementStatusChanged += PowerManagementStatusChanged;

            var startup = new Service.Startup(args);
            var options = new StartOptions(startup.Url);
            // The resolutions below run only after the app has started and its configuration has
            // run.
            app = WebApp.Start(options, startup.Configuration);

            monitor = GlobalHost.DependencyResolver.Resolve<IDevicesMonitor>();
            monitor.Start();

            // Stopped off the hub call that asks for it, so the call is answered first.
            shutdownSubscription = GlobalHost.DependencyResolver.Resolve<ICommunicationProvider>().ShutdownServiceEvent
                .Subscribe(arg => Task.Run(() => DoStopService(arg)));

            Console.WriteLine("Server running on {0}", startup.Url);
        }

        private void PowerManagementStatusChanged(object sender, PowerManagementWatcher.PowerManagementStatusChangedEventArgs e)
        {
            // Only a suspend stops the service; other power states are ignored.
            if (e.PowerManagementStatus == PowerManagementWatcher.PowerStatus.Suspend)
            {
                this.Stop();
            }
        }

        /// <summary>
        /// Stop goes through ServiceBase and so into OnStop, whatever the argument holds.
        /// </summary>
        private void DoStopService(object arg)
        {
            this.Stop();
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
