using System;
using System.Configuration;
using System.Linq;
using System.Net;
using ChartingPortal;
using Newtonsoft.Json;
using telviRo.Data.Gateways;
using telviRo.Framework;
using Xunit;

namespace telviRo.Tests.Framework
{
    /// <summary>
    /// ER chat of a chart through the REST client, against the stand-in of the hospital's ER message
    /// service (stubs/ChartingPortal) on 127.0.0.1: a message the crew sends is in the chart's
    /// messages and counts in the chart's summary, read back into the answers the chart list and
    /// the chat window read.
    /// </summary>
    public class RestClientTests : IDisposable
    {
        private static readonly string Key = ConfigurationManager.AppSettings["EncodedBasicKey"];
        private readonly ErMessageServer service;
        private readonly string url = ConfigurationManager.AppSettings["RestAPIURL"];

        public RestClientTests()
        {
            this.service = new ErMessageServer(this.url, Key);
            this.service.Start();
        }

        public void Dispose()
        {
            this.service.Dispose();
        }

        [Fact]
        public void MessageSentToTheErIsListedAndCountedForItsChart()
        {
            var client = new RestClient();
            client.PostMobileMessage("101", "Arriving in 5 minutes", "7", this.url, Key);

            // The chart list's counts, at the address and with the key the configuration names.
            PatientRsp counts = JsonConvert.DeserializeObject<PatientRsp>(new ChartGateway(null).GetAPICount("101,102"));
            Assert.Equal(1, counts.value.Single(p => p.ID == 101).MessageCount);
            Assert.Equal(0, counts.value.Single(p => p.ID == 102).MessageCount);

            MessageRsp chat = JsonConvert.DeserializeObject<MessageRsp>(client.GetMobileMessage("101", this.url, Key));
            Assert.Equal(new[] { "Arriving in 5 minutes" }, chat.value.Select(m => m.MESSAGE));
            Patient read = JsonConvert.DeserializeObject<PatientRsp>(client.SummarySearchByPRID(101, this.url, Key)).value.Single();
            Assert.Equal(1, read.MessageCount);

            Assert.Throws<WebException>(() => client.GetMobileMessage("101", this.url, "wrong"));
        }
    }
}
