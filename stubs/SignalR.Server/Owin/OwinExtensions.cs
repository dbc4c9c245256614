// Stand-in for SignalR's RunSignalR extension: serves the hubs at the builder's path.
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace Owin
{
    public static class OwinExtensions
    {
        public static void RunSignalR(this IAppBuilder builder, HubConfiguration configuration)
        {
            builder.Use(new HubDispatcher(configuration).ProcessRequest);
        }
    }
}
