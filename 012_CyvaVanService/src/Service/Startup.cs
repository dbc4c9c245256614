/*
 * Sets up the service's OWIN host from command-line arguments. The constructor parses the
 * arguments into the URL, test flags and pause. Configuration then builds a Ninject kernel from
 * those flags and installs it as SignalR's global resolver. It overrides the JSON serializer and a
 * service resolver in that kernel, and adds a logging module to the hub pipeline. It then serves
 * hubs under "/signalr" and finally configures NLog through the same resolver.
 */
using System;
using System.Linq;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using Owin;
using CyvaVan.Service.Common.Core;
using Ninject;
using CyvaVan.Service.Service;
using CyvaVan.Service.Utils;
using CyvaVan.Service.Utils.NinjectModules;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Logger;
using Microsoft.Owin.Cors;
using System.Configuration;
using Microsoft.Owin.Hosting;
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Service.Service
{
    public class Startup
    {
        public const string UrlOptionName = "-url";
        public const string TestModeOptionName = "-test";
        public const string TestAllModeOptionName = "-testall";

        // amount of ms service waits between communication cycles, default is 1000
        private const string PauseArgumentName = "-pause";

        private bool isTestMode = false;
        private bool isTestAllMode = false;
        private int pause;

        private string url = CommunicationDefinitions.ServiceUrl;

        public string Url { get { return url; } }

        public Startup(string[] args)
        {
            ParseArgs(args);
        }

        public void Configuration(IAppBuilder app)
        {
            var container = ConfigureDependencies();
            // Set before ConfigureContainer so the global resolver and the hub configuration share
            // one container that holds the overrides.
            GlobalHost.DependencyResolver = container;
            ConfigureContainer(container);
            ConfigureHubPipeline(GlobalHost.HubPipeline);
            // Cross-origin requests are allowed from any origin. Detailed errors go to clients,
            // and no JavaScript proxies are generated.
            app.Map("/signalr", map =>
            {
                map.UseCors(CorsOptions.AllowAll);

                var hubConfiguration = new HubConfiguration();
                hubConfiguration.Resolver = container;
                hubConfiguration.EnableDetailedErrors = true;
                hubConfiguration.EnableJavaScriptProxies = false;

                map.RunSignalR(hubConfiguration);
            });

            // Resolved only after the kernel's module is loaded, so it gets whichever NLog setup
            // the test or production module binds.
            var nlogConfigurator = GlobalHost.DependencyResolver.Resolve<NLogConfigurator>();
            nlogConfigurator.Configure();
        }

        private void ParseArgs(string[] args)
        {
            var argsList = args.ToList();

            // IndexOf returns -1 when the option is absent, so index 0 means missing. For
            // {"-url","x"}, index is 1 and url becomes "x". A trailing "-url" with no value leaves
            // the default.
            int index = argsList.IndexOf(UrlOptionName) + 1;
            if ((index > 0) && (index < argsList.Count) && (!String.IsNullOrEmpty(argsList[index])))
            {
                url = args[index];
            }

            if (argsList.IndexOf(TestModeOptionName) >= 0)
            {
                isTestMode = true;
            }

            if (argsList.IndexOf(TestAllModeOptionName) >= 0)
            {
                isTestAllMode = true;
            }

            // For "-pause 500", pause is 500. A missing or non-numeric value falls back to 1000
            // ms.
            index = args.ToList().IndexOf(PauseArgumentName) + 1;
            string pauseString = (index > 0 && args.Length > index) ? args[index] : string.Empty;
            if (!Int32.TryParse(pauseString, out pause))
            {
                pause = 1000;
            }
        }

        private NinjectDependencyResolver ConfigureDependencies()
        {
            var kernel = new StandardKernel();
            // Either test flag selects the test module, which gets both flags separately.
            if (this.isTestMode || this.isTestAllMode)
            {
                kernel.Load(new TestModule(this.isTestMode, this.isTestAllMode, this.pause));
            }
            else
            {
                kernel.Load(new ProductionModule(this.pause));
            }

            return new NinjectDependencyResolver(kernel);
        }

        private void ConfigureContainer(NinjectDependencyResolver container)
        {
            var serializer = container.Resolve<JsonSerializer>();
            serializer.TypeNameHandling = TypeNameHandling.None;

            // Re-registers a factory that returns this one configured instance, so later
            // resolutions get TypeNameHandling.None.
            container.Register(typeof(JsonSerializer), () => serializer);

            var serviceDependencyResolver = new ServiceDependencyResolver(container.Container);
            container.Register(typeof(IServiceDependencyResolver), () => serviceDependencyResolver);
        }

        private void ConfigureHubPipeline(IHubPipeline pipeline)
        {
            pipeline.AddModule(new HubInvocationLogger());
        }
    }
}
