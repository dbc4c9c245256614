// Stand-in for Microsoft.Owin.Hosting: WebApp.Start serves the configured app on HttpListener until disposed.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public class StartOptions
    {
        public StartOptions(string url)
        {
            this.Urls = new List<string> { url };
        }

        public IList<string> Urls { get; private set; }
    }

    public static class WebApp
    {
        public static IDisposable Start(StartOptions options, Action<IAppBuilder> startup)
        {
            var app = new AppBuilder();
            startup(app);

            var listener = new HttpListener();
            foreach (var url in options.Urls)
            {
                listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            }
            listener.Start();
            _ = Listen(listener, app);
            return listener;
        }

        // Ends when the listener is closed and GetContextAsync throws.
        private static async Task Listen(HttpListener listener, AppBuilder app)
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                _ = Serve(context, app);
            }
        }

        private static async Task Serve(HttpListenerContext context, AppBuilder app)
        {
            try
            {
                if (!await app.Invoke(context, context.Request.Url.AbsolutePath))
                {
                    context.Response.StatusCode = 404;
                }
            }
            catch (Exception)
            {
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
