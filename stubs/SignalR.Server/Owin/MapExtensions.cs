// Stand-in for Microsoft.Owin's Map extension: a branch of the pipeline for the requests under a path.
using System;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Owin
{
    public static class MapExtensions
    {
        public static IAppBuilder Map(this IAppBuilder app, string pathMatch, Action<IAppBuilder> configuration)
        {
            var branch = new AppBuilder();
            configuration(branch);
            return app.Use((context, path) =>
            {
                if (path.StartsWith(pathMatch, StringComparison.OrdinalIgnoreCase)
                    && (path.Length == pathMatch.Length || path[pathMatch.Length] == '/'))
                {
                    return branch.Invoke(context, path.Substring(pathMatch.Length));
                }
                return Task.FromResult(false);
            });
        }
    }
}
