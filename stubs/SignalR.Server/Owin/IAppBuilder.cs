// Stand-in for OWIN's IAppBuilder: the request pipeline that WebApp serves.
using System;
using System.Net;
using System.Threading.Tasks;

namespace Owin
{
    public interface IAppBuilder
    {
        // Appends a handler; it gets the request and its path below this builder's base, and tells whether it answered.
        IAppBuilder Use(Func<HttpListenerContext, string, Task<bool>> handler);
    }
}
