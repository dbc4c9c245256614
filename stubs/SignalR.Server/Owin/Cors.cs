// Stand-in for Microsoft.Owin.Cors: CorsOptions and UseCors, which marks allowed origins and answers preflight requests.
using System.Threading.Tasks;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        public static readonly CorsOptions AllowAll = new CorsOptions { AllowAnyOrigin = true };

        internal bool AllowAnyOrigin { get; private set; }
    }
}

namespace Owin
{
    public static class CorsExtensions
    {
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            return app.Use((context, path) =>
            {
                var request = context.Request;
                var origin = request.Headers["Origin"];
                // Options other than AllowAll add no CORS headers here, unlike
                // Microsoft.Owin.Cors, which applies their policy.
                if (origin == null || !options.AllowAnyOrigin)
                {
                    return Task.FromResult(false);
                }

                context.Response.AddHeader("Access-Control-Allow-Origin", origin);
                context.Response.AddHeader("Access-Control-Allow-Credentials", "true");
                var preflightMethod = request.Headers["Access-Control-Request-Method"];
                if (request.HttpMethod != "OPTIONS" || preflightMethod == null)
                {
                    return Task.FromResult(false);
                }

                context.Response.AddHeader("Access-Control-Allow-Methods", preflightMethod);
                var preflightHeaders = request.Headers["Access-Control-Request-Headers"];
                if (preflightHeaders != null)
                {
                    context.Response.AddHeader("Access-Control-Allow-Headers", preflightHeaders);
                }
                return Task.FromResult(true);
            });
        }
    }
}
