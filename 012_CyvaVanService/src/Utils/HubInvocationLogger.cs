/*
 * Traces SignalR hub calls in both directions as a hub pipeline module. Before an incoming client
 * call runs, it logs the call together with each named argument. It also logs the end of the call,
 * and the exception if the call fails. Outgoing calls to clients are logged with their arguments
 * both before and after sending. Arguments are written as indented JSON. Each hook logs and then
 * returns the base implementation's result, so the invocation goes on as the base decides.
 */
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using System;
using System.Linq;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Extensions;

namespace CyvaVan.Service.Utils
{
    internal class HubInvocationLogger : HubPipelineModule
    {
        protected override bool OnBeforeIncoming(IHubIncomingInvokerContext context)
        {
            var methodDescriptor = context.MethodDescriptor;

            // A logger is made per call from the hub descriptor, so entries are filed under the
            // hub that handles the call.
            var log = methodDescriptor.Hub.CreateLogger();
            log.Trace("--> {0}", methodDescriptor.Name);

            // Zip pairs each declared parameter with the argument at the same position and stops
            // at the shorter list. When the two differ in length, only the matched pairs are
            // logged.
            var serializedParameters = methodDescriptor
                .Parameters.Zip(context.Args, (p, a) => Tuple.Create(p, a));

            foreach (var param in serializedParameters)
            {
                log.Trace("\t{0}: {1}", param.Item1.Name, SerializeObject(param.Item2));
            }

            return base.OnBeforeIncoming(context);
        }

        protected override object OnAfterIncoming(Object result, IHubIncomingInvokerContext context)
        {
            var methodDescriptor = context.MethodDescriptor;

            var log = methodDescriptor.Hub.CreateLogger();
            log.Trace("<-- {0}", methodDescriptor.Name);

            return base.OnAfterIncoming(result, context);
        }

        protected override void OnIncomingError(Microsoft.AspNet.SignalR.Hubs.ExceptionContext exceptionContext, IHubIncomingInvokerContext invokerContext)
        {
            var methodDescriptor = invokerContext.MethodDescriptor;

            var log = methodDescriptor.Hub.CreateLogger();
            // The method name becomes the message and the exception travels with it, so failing
            // calls are logged at error level rather than trace.
            log.Error(methodDescriptor.Name, exceptionContext.Error);

            base.OnIncomingError(exceptionContext, invokerContext);
        }

        protected override bool OnBeforeOutgoing(IHubOutgoingInvokerContext context)
        {
            var invocation = context.Invocation;
            // An outgoing invocation names its hub as a string rather than a descriptor, so the
            // logger is looked up by that name.
            var log = this.CreateLoggerByName(invocation.Hub);

            log.Trace("--> {0}", invocation.Method);
            // Args is checked for null because an outgoing invocation may carry no argument array.
            if (invocation.Args != null)
            {
                foreach (var param in invocation.Args)
                {
                    log.Trace("\t{0}", SerializeObject(param));
                }
            }
            return base.OnBeforeOutgoing(context);
        }

        protected override void OnAfterOutgoing(IHubOutgoingInvokerContext context)
        {
            var invocation = context.Invocation;
            var log = this.CreateLoggerByName(invocation.Hub);

            log.Trace("<-- {0}", invocation.Method);
            if (invocation.Args != null)
            {
                foreach (var param in invocation.Args)
                {
                    log.Trace("\t{0}", SerializeObject(param));
                }
            }
            base.OnAfterOutgoing(context);
        }

        private string SerializeObject(object obj)
        {
            // A null argument is logged as an empty string rather than as JSON null.
            if (obj == null)
            {
                return String.Empty;
            }

            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }
    }
}
