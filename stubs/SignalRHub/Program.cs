// Stand-in for the SignalR hub "MyHub" of the local Windows service. Run it with the address the
// client's SignalRMessageURL setting names (default http://127.0.0.1:8085/). Each line typed in is a
// message for the connected clients: the method name, then its arguments as a JSON array, e.g.
//   ReceiveSendMsgToMobileAppFromWPF ["1234"]
//   ReceiveMessageForShutdownFromWS [{"MethodName":"Shutdown","UserName":"admin"}]
// Every hub method a client invokes is printed.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignalRHub
{
    /// <summary>
    /// Runs the hub stand-in from the command line.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8085/";
            using (var hub = new HubServer(url))
            {
                hub.Connected += id => Console.WriteLine("connected " + id);
                hub.Received += (method, arguments) => Console.WriteLine("received " + method + " " + arguments.ToString(Formatting.None));
                hub.Start();
                Console.WriteLine("MyHub stand-in listening on " + url);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    int space = line.IndexOf(' ');
                    string method = space < 0 ? line : line.Substring(0, space);
                    JArray arguments = space < 0 ? new JArray() : JArray.Parse(line.Substring(space + 1));
                    hub.Send(method, arguments.ToObject<object[]>());
                }
            }
        }
    }
}
