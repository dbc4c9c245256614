// Stand-in for SignalR's GlobalHost and HubConfiguration: the process-wide resolver and the hub endpoint's settings.
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR
{
    public static class GlobalHost
    {
        public static IDependencyResolver DependencyResolver { get; set; } = new DefaultDependencyResolver();

        public static IConnectionManager ConnectionManager
        {
            get { return DependencyResolver.Resolve<IConnectionManager>(); }
        }

        public static IHubPipeline HubPipeline
        {
            get { return DependencyResolver.Resolve<IHubPipeline>(); }
        }
    }

    public class HubConfiguration
    {
        public IDependencyResolver Resolver { get; set; } = GlobalHost.DependencyResolver;

        // When false, hub errors reach the client without the exception's message.
        public bool EnableDetailedErrors { get; set; }

        // This host serves no JavaScript proxy script either way.
        public bool EnableJavaScriptProxies { get; set; }
    }
}
