// Stand-in for the hospital's REST service of the charts' ER messages (telviRo's RestAPIURL, Basic
// key EncodedBasicKey), on HttpListener; every request must carry "Authorization: Basic <key>":
//   POST Messages                      a message of the crew, {"PRID", "MESSAGE", "REC_ID"}: kept,
//                                      answered with its row
//   GET  Messages?prid=101             the chart's messages, to and from the ER, in "value"; the
//                                      ER's messages count as read from then on (DT_ACK)
//   GET  Patients/SummarySearch?prids=101,102
//                                      one row per PRID in "value": ID, MessageCount (all its
//                                      messages) and UnreadMobileMessageCount (the ER's, unread)
// The ER's messages are those given to Send (the program reads them from its console).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ChartingPortal
{
    /// <summary>
    /// The hospital's ER message service.
    /// </summary>
    public class ErMessageServer : HttpServer
    {
        private readonly List<JObject> messages = new List<JObject>();

        private readonly string basicKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErMessageServer"/> class.
        /// </summary>
        /// <param name="url">The address to listen on, e.g. http://127.0.0.1:8087/api/.</param>
        /// <param name="basicKey">The Basic authorization key, as in telviRo's EncodedBasicKey.</param>
        public ErMessageServer(string url, string basicKey)
            : base(url)
        {
            this.basicKey = basicKey;
        }

        /// <summary>
        /// Keeps a message of the ER to the crew of a chart, unread.
        /// </summary>
        public void Send(string prid, string message)
        {
            this.Add(new JObject { ["PRID"] = prid, ["MESSAGE"] = message }, "ER");
        }

        private JObject Add(JObject message, string messageType)
        {
            lock (this.messages)
            {
                message["ID"] = this.messages.Count + 1;
                message["MESSAGE_TYPE"] = messageType;
                message["DT_SENT"] = DateTimeOffset.Now;
                message["DT_ACK"] = null;
                this.messages.Add(message);
                return message;
            }
        }

        /// <summary>
        /// Whether a message is one of the ER's that the crew has not read yet.
        /// </summary>
        private static bool Unread(JObject message)
        {
            return (string)message["MESSAGE_TYPE"] == "ER" && message["DT_ACK"].Type == JTokenType.Null;
        }

        protected override void Handle(HttpListenerContext context)
        {
            if ((context.Request.Headers["Authorization"] ?? string.Empty).Trim() != ("Basic " + this.basicKey).Trim())
            {
                context.Response.StatusCode = 401;
                return;
            }

            string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
            object answer;
            if (path.EndsWith("/messages") && context.Request.HttpMethod == "POST")
            {
                answer = this.Add(JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()), "Crew");
            }
            else if (path.EndsWith("/messages"))
            {
                lock (this.messages)
                {
                    List<JObject> chat = this.messages.Where(m => (string)m["PRID"] == context.Request.QueryString["prid"]).ToList();
                    answer = new { value = chat.Select(m => m.DeepClone()).ToList() };
                    foreach (JObject message in chat.Where(Unread))
                        message["DT_ACK"] = DateTimeOffset.Now;
                }
            }
            else if (path.EndsWith("/patients/summarysearch"))
            {
                lock (this.messages)
                {
                    answer = new
                    {
                        value = context.Request.QueryString["prids"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => new
                        {
                            ID = long.Parse(id),
                            MessageCount = this.messages.Count(m => (string)m["PRID"] == id),
                            UnreadMobileMessageCount = this.messages.Count(m => (string)m["PRID"] == id && Unread(m))
                        }).ToList()
                    };
                }
            }
            else
            {
                context.Response.StatusCode = 404;
                return;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
