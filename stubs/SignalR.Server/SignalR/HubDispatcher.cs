// Stand-in for SignalR's hub endpoint (RunSignalR): the long-polling transport's requests negotiate, connect, start, poll, reconnect, send and abort.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Infrastructure;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Hubs
{
    internal class HubDispatcher
    {
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);

        private readonly HubConfiguration configuration;

        public HubDispatcher(HubConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public async Task<bool> ProcessRequest(HttpListenerContext context, string path)
        {
            var connectionManager = (ConnectionManager)this.configuration.Resolver.Resolve<IConnectionManager>();
            var query = context.Request.QueryString;
            var token = query["connectionToken"];
            string response;
            switch (path.TrimEnd('/'))
            {
                case "/negotiate":
                    var connectionId = Guid.NewGuid().ToString();
                    var url = context.Request.Url.AbsolutePath;
                    // KeepAliveTimeout is null, so clients run without keep-alives, and
                    // TryWebSockets is false; SignalR by default sends keep-alives, offers
                    // WebSockets where supported and uses a longer ConnectionTimeout.
                    response = JsonConvert.SerializeObject(new
                    {
                        Url = url.Substring(0, url.Length - path.Length),
                        ConnectionToken = connectionId,
                        ConnectionId = connectionId,
                        KeepAliveTimeout = (double?)null,
                        DisconnectTimeout = ConnectionManager.DisconnectTimeout.TotalSeconds,
                        ConnectionTimeout = PollTimeout.TotalSeconds,
                        TryWebSockets = false,
                        ProtocolVersion = "2.1",
                        TransportConnectTimeout = 5.0,
                        LongPollDelay = 0.0,
                    });
                    break;
                case "/connect":
                    // Other transports go unanswered here; SignalR also serves webSockets,
                    // serverSentEvents and foreverFrame.
                    if (query["transport"] != "longPolling")
                    {
                        return false;
                    }
                    await connectionManager.Connect(token, HubNames(query["connectionData"]));
                    // S:1 tells the client that the transport is up.
                    response = "{\"C\":\"0\",\"S\":1,\"M\":[]}";
                    break;
                case "/start":
                    response = "{\"Response\":\"started\"}";
                    break;
                case "/poll":
                // A reconnect is served as a poll and never calls OnReconnected, which SignalR's
                // hubs get on this request.
                case "/reconnect":
                    response = await connectionManager.Poll(token, PollTimeout);
                    if (response == null)
                    {
                        // The client was dropped (or the host restarted): take it back as newly connected.
                        await connectionManager.Connect(token, HubNames(query["connectionData"]));
                        response = await connectionManager.Poll(token, PollTimeout);
                    }
                    break;
                case "/send":
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = await reader.ReadToEndAsync();
                    }
                    response = await connectionManager.Invoke(FormValue(body, "data"), this.configuration.EnableDetailedErrors);
                    break;
                case "/abort":
                    await connectionManager.Disconnect(token, true);
                    response = string.Empty;
                    break;
                default:
                    return false;
            }

            var bytes = Encoding.UTF8.GetBytes(response);
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
            return true;
        }

        // connectionData is [{"Name":"hub"}, ...].
        private static IEnumerable<string> HubNames(string connectionData)
        {
            if (string.IsNullOrEmpty(connectionData))
            {
                return Enumerable.Empty<string>();
            }
            return JArray.Parse(connectionData).Select(h => (string)((JObject)h).GetValue("Name", StringComparison.OrdinalIgnoreCase));
        }

        private static string FormValue(string body, string name)
        {
            foreach (var pair in body.Split('&'))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (WebUtility.UrlDecode(parts[0]) == name)
                {
                    return parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
                }
            }
            return null;
        }
    }
}
