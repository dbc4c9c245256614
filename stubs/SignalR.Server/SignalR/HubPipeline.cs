// Stand-in for SignalR's hub pipeline: modules called around incoming hub invocations and outgoing client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHubPipeline
    {
        IHubPipeline AddModule(HubPipelineModule pipelineModule);
    }

    public interface IHubIncomingInvokerContext
    {
        IHub Hub { get; }

        MethodDescriptor MethodDescriptor { get; }

        IList<object> Args { get; }
    }

    public interface IHubOutgoingInvokerContext
    {
        ClientHubInvocation Invocation { get; }
    }

    public class HubDescriptor
    {
        public string Name { get; set; }

        public Type HubType { get; set; }
    }

    public class MethodDescriptor
    {
        public HubDescriptor Hub { get; set; }

        public string Name { get; set; }

        public IList<ParameterDescriptor> Parameters { get; set; }
    }

    public class ParameterDescriptor
    {
        public string Name { get; set; }

        public Type ParameterType { get; set; }
    }

    // A call of a client method, as it is sent to the clients.
    public class ClientHubInvocation
    {
        [JsonProperty("H")]
        public string Hub { get; set; }

        [JsonProperty("M")]
        public string Method { get; set; }

        [JsonProperty("A")]
        public object[] Args { get; set; }
    }

    public class ExceptionContext
    {
        public ExceptionContext(Exception error)
        {
            this.Error = error;
        }

        public Exception Error { get; set; }
    }

    public abstract class HubPipelineModule
    {
        // Returning false skips the hub method (and the modules after this one).
        protected internal virtual bool OnBeforeIncoming(IHubIncomingInvokerContext context)
        {
            return true;
        }

        protected internal virtual object OnAfterIncoming(object result, IHubIncomingInvokerContext context)
        {
            return result;
        }

        protected internal virtual void OnIncomingError(ExceptionContext exceptionContext, IHubIncomingInvokerContext invokerContext)
        {
        }

        // Returning false drops the client call.
        protected internal virtual bool OnBeforeOutgoing(IHubOutgoingInvokerContext context)
        {
            return true;
        }

        protected internal virtual void OnAfterOutgoing(IHubOutgoingInvokerContext context)
        {
        }
    }

    internal class HubInvokerContext : IHubIncomingInvokerContext, IHubOutgoingInvokerContext
    {
        public IHub Hub { get; set; }

        public MethodDescriptor MethodDescriptor { get; set; }

        public IList<object> Args { get; set; }

        public ClientHubInvocation Invocation { get; set; }
    }

    internal class HubPipeline : IHubPipeline
    {
        private readonly List<HubPipelineModule> modules = new List<HubPipelineModule>();

        public IHubPipeline AddModule(HubPipelineModule pipelineModule)
        {
            lock (this.modules)
            {
                this.modules.Add(pipelineModule);
            }
            return this;
        }

        // The first module added is the outermost: it sees the call first and the result and errors last.
        public async Task<object> Invoke(IHubIncomingInvokerContext context, Func<Task<object>> invoke)
        {
            var modules = this.Modules();
            if (!modules.All(m => m.OnBeforeIncoming(context)))
            {
                return null;
            }

            object result;
            try
            {
                result = await invoke();
            }
            catch (Exception e)
            {
                var exceptionContext = new ExceptionContext(e);
                foreach (var module in Enumerable.Reverse(modules))
                {
                    module.OnIncomingError(exceptionContext, context);
                }
                // This always rethrows, so a module cannot mark the error handled. In SignalR, a
                // module that sets exceptionContext.Error to null stops the throw, and the call
                // returns exceptionContext.Result, a property this stub's ExceptionContext lacks.
                throw;
            }

            foreach (var module in Enumerable.Reverse(modules))
            {
                result = module.OnAfterIncoming(result, context);
            }
            return result;
        }

        public void Send(IHubOutgoingInvokerContext context, Action send)
        {
            var modules = this.Modules();
            if (!modules.All(m => m.OnBeforeOutgoing(context)))
            {
                return;
            }

            send();
            foreach (var module in Enumerable.Reverse(modules))
            {
                module.OnAfterOutgoing(context);
            }
        }

        private List<HubPipelineModule> Modules()
        {
            lock (this.modules)
            {
                return this.modules.ToList();
            }
        }
    }
}
