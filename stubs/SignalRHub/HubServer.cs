// Stand-in for the SignalR hub "MyHub" of the local Windows service that commands the clients
// (shutdown, chart uploads, configuration updates, room assignment, ER chat). It speaks the
// SignalR 2 protocol that Microsoft.AspNet.SignalR.Client uses (negotiate, connect, start, send,
// poll, abort, ping) over HttpListener, with the server-sent-events and long-polling transports.
// Send() makes it call a method on every connected client; Received tells what the clients invoke.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignalRHub
{
    /// <summary>
    /// A SignalR 2 hub on HttpListener.
    /// </summary>
    public class HubServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        private readonly ConcurrentDictionary<string, HubClient> clients = new ConcurrentDictionary<string, HubClient>();

        /// <summary>
        /// Initializes a new instance of the <see cref="HubServer"/> class.
        /// </summary>
        /// <param name="url">The address the clients connect to, e.g. http://127.0.0.1:8085/ (they
        /// add signalr/).</param>
        public HubServer(string url)
        {
            this.listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
        }

        /// <summary>
        /// Raised when a client invokes a hub method: its name and arguments.
        /// </summary>
        public event Action<string, JArray> Received;

        /// <summary>
        /// Raised when a client has started its connection.
        /// </summary>
        public event Action<string> Connected;

        /// <summary>
        /// Starts listening.
        /// </summary>
        public void Start()
        {
            this.listener.Start();
            this.listener.BeginGetContext(this.OnContext, null);
        }

        /// <summary>
        /// Calls a method on every connected client.
        /// </summary>
        /// <param name="method">The client method, e.g. ReceiveSendMsgToMobileAppFromWPF.</param>
        /// <param name="args">Its arguments.</param>
        public void Send(string method, params object[] args)
        {
            foreach (HubClient client in this.clients.Values)
            {
                var invocation = new JObject { { "H", client.HubName }, { "M", method }, { "A", JArray.FromObject(args) } };
                client.Messages.Add(invocation.ToString(Formatting.None));
            }
        }

        /// <summary>
        /// Stops listening and drops the clients.
        /// </summary>
        public void Dispose()
        {
            foreach (HubClient client in this.clients.Values)
                client.Closed.Cancel();
            this.listener.Close();
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = this.listener.EndGetContext(result);
                this.listener.BeginGetContext(this.OnContext, null);
            }
            catch (Exception)
            {
                // The listener was closed.
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    this.Handle(context);
                }
                catch (Exception)
                {
                    // The client went away in the middle of a response.
                }
                finally
                {
                    context.Response.Close();
                }
            });
        }

        private void Handle(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string action = context.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last().ToLowerInvariant();
            string transport = query["transport"];
            HubClient client;
            this.clients.TryGetValue(query["connectionToken"] ?? string.Empty, out client);

            switch (action)
            {
                case "negotiate":
                    string id = Guid.NewGuid().ToString();
                    var hubs = JArray.Parse(query["connectionData"] ?? "[]");
                    this.clients[id] = new HubClient(id, hubs.Count > 0 ? (string)hubs[0]["Name"] ?? (string)hubs[0]["name"] : "MyHub");
                    Write(context, new JObject
                    {
                        { "Url", "/signalr" }, { "ConnectionToken", id }, { "ConnectionId", id },
                        { "KeepAliveTimeout", null }, { "DisconnectTimeout", 30.0 }, { "ConnectionTimeout", 110.0 },
                        { "TryWebSockets", false }, { "ProtocolVersion", query["clientProtocol"] },
                        { "TransportConnectTimeout", 5.0 }, { "LongPollDelay", 0.0 }
                    });
                    break;
                case "connect":
                case "reconnect":
                    if (client == null)
                        break;
                    if (transport == "serverSentEvents")
                        this.Stream(context, client, action == "connect");
                    else if (action == "connect")
                        Write(context, new JObject { { "C", client.NextCursor() }, { "S", 1 }, { "M", new JArray() } });
                    else
                        this.Poll(context, client);
                    break;
                case "poll":
                    if (client != null)
                        this.Poll(context, client);
                    break;
                case "start":
                    Write(context, new JObject { { "Response", "started" } });
                    if (client != null && this.Connected != null)
                        this.Connected(client.Id);
                    break;
                case "send":
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    JObject call = JObject.Parse(HttpUtility.ParseQueryString(body)["data"]);
                    if (this.Received != null)
                        this.Received((string)call["M"], (JArray)call["A"] ?? new JArray());
                    Write(context, new JObject { { "I", call["I"] } });
                    break;
                case "abort":
                    HubClient gone;
                    if (client != null && this.clients.TryRemove(client.Id, out gone))
                        gone.Closed.Cancel();
                    break;
                case "ping":
                    Write(context, new JObject { { "Response", "pong" } });
                    break;
                default:
                    context.Response.StatusCode = 404;
                    break;
            }
        }

        /// <summary>
        /// Long polling: answers with the waiting messages, or with none after 20 seconds.
        /// </summary>
        private void Poll(HttpListenerContext context, HubClient client)
        {
            var messages = new JArray();
            string first;
            try
            {
                if (client.Messages.TryTake(out first, 20000, client.Closed.Token))
                {
                    messages.Add(JObject.Parse(first));
                    string next;
                    while (client.Messages.TryTake(out next))
                        messages.Add(JObject.Parse(next));
                }
            }
            catch (OperationCanceledException)
            {
                // The client aborted: answer with nothing.
            }

            Write(context, new JObject { { "C", client.NextCursor() }, { "M", messages } });
        }

        /// <summary>
        /// Server-sent events: keeps the response open and writes each message as it comes.
        /// </summary>
        private void Stream(HttpListenerContext context, HubClient client, bool initialize)
        {
            HttpListenerResponse response = context.Response;
            response.ContentType = "text/event-stream";
            response.SendChunked = true;
            Action<string> write = data =>
            {
                byte[] bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.OutputStream.Flush();
            };

            write("initialized");
            if (initialize)
                write(new JObject { { "C", client.NextCursor() }, { "S", 1 }, { "M", new JArray() } }.ToString(Formatting.None));
            try
            {
                foreach (string message in client.Messages.GetConsumingEnumerable(client.Closed.Token))
                    write(new JObject { { "C", client.NextCursor() }, { "M", new JArray(JObject.Parse(message)) } }.ToString(Formatting.None));
            }
            catch (OperationCanceledException)
            {
                // The client aborted.
            }
        }

        private static void Write(HttpListenerContext context, JObject json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
