// Stand-in for OWIN's app builder: runs the handlers added to it in order until one answers.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin
{
    internal class AppBuilder : IAppBuilder
    {
        private readonly List<Func<HttpListenerContext, string, Task<bool>>> handlers = new List<Func<HttpListenerContext, string, Task<bool>>>();

        public IAppBuilder Use(Func<HttpListenerContext, string, Task<bool>> handler)
        {
            this.handlers.Add(handler);
            return this;
        }

        /// <summary>
        /// Tried in turn until one returns true; OWIN middleware instead call the next themselves.
        /// </summary>
        public async Task<bool> Invoke(HttpListenerContext context, string path)
        {
            foreach (var handler in this.handlers)
            {
                if (await handler(context, path))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
