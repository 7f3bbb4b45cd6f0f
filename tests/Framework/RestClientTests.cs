using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using telviRo.Framework;
using Xunit;

namespace telviRo.Tests.Framework
{
    /// <summary>
    /// ER chat of a chart through the REST client, against a stand-in of the hospital's ER message
    /// service on 127.0.0.1: a message the crew sends is in the chart's messages and counts in the
    /// chart's summary, read back into the answers the chart list and the chat window read.
    /// </summary>
    public class RestClientTests : IDisposable
    {
        private const string Key = "Y3JldzpzZWNyZXQ=";
        private readonly HttpListener listener = new HttpListener();
        private readonly List<JObject> messages = new List<JObject>();
        private readonly string url;

        public RestClientTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.url = string.Format("http://127.0.0.1:{0}/api/", port);
            this.listener.Prefixes.Add(this.url);
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        [Fact]
        public void MessageSentToTheErIsListedAndCountedForItsChart()
        {
            var client = new RestClient();
            client.PostMobileMessage("101", "Arriving in 5 minutes", "7", this.url, Key);

            MessageRsp chat = JsonConvert.DeserializeObject<MessageRsp>(client.GetMobileMessage("101", this.url, Key));
            MobileMessage sent = Assert.Single(chat.value);
            Assert.Equal("Arriving in 5 minutes", sent.MESSAGE);
            Assert.Null(sent.DT_ACK);

            PatientRsp counts = JsonConvert.DeserializeObject<PatientRsp>(client.SummarySearchByPRIDLIST("101,102", this.url, Key));
            Assert.Equal(1, counts.value.Single(p => p.ID == 101).MessageCount);
            Assert.Equal(0, counts.value.Single(p => p.ID == 102).MessageCount);
            Assert.Equal(1, JsonConvert.DeserializeObject<PatientRsp>(client.SummarySearchByPRID(101, this.url, Key)).value.Single().MessageCount);

            Assert.Throws<WebException>(() => client.GetMobileMessage("101", this.url, "wrong"));
        }

        /// <summary>
        /// The stand-in service: keeps the posted messages and answers with their rows in "value".
        /// </summary>
        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string path = context.Request.Url.AbsolutePath;
                object answer = null;
                if (context.Request.Headers["Authorization"] != "Basic " + Key)
                {
                    context.Response.StatusCode = 401;
                }
                else if (context.Request.HttpMethod == "POST" && path.EndsWith("/api/Messages"))
                {
                    JObject posted = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    posted["ID"] = this.messages.Count + 1;
                    posted["MESSAGE_TYPE"] = "Crew";
                    posted["DT_SENT"] = DateTimeOffset.Now;
                    this.messages.Add(posted);
                    answer = posted;
                }
                else if (path.EndsWith("/api/Messages"))
                {
                    answer = new { value = this.messages.Where(m => (string)m["PRID"] == context.Request.QueryString["prid"]) };
                }
                else if (path.EndsWith("/api/Patients/SummarySearch"))
                {
                    answer = new
                    {
                        value = context.Request.QueryString["prids"].Split(',').Select(id => new
                        {
                            ID = long.Parse(id),
                            MessageCount = this.messages.Count(m => (string)m["PRID"] == id),
                            UnreadMobileMessageCount = 0
                        })
                    };
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                if (answer != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }

                context.Response.Close();
            }
        }
    }
}
