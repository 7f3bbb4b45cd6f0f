using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace telviRo.Framework
{
    /// <summary>
    /// Client of the hospital's REST service for the ER messages of the charts (RestAPIURL): the
    /// message counts of charts, a chart's messages, and a message sent from the crew to the ER.
    /// Each call takes the service's address and the Basic authorization key (EncodedBasicKey) and
    /// returns the service's JSON answer as it comes; the answers have their rows in "value".
    /// </summary>
    public class RestClient
    {
        #region Methods
        /// <summary>
        /// The message counts of the charts whose PRIDs are listed, comma separated ("101,102"):
        /// a PatientRsp, one Patient per chart.
        /// </summary>
        public string SummarySearchByPRIDLIST(string prids, string url, string encodedBasicKey)
        {
            using (var client = CreateClient(encodedBasicKey))
            {
                return client.DownloadString(new Uri(new Uri(url), "Patients/SummarySearch?prids=" + Uri.EscapeDataString(prids)));
            }
        }

        /// <summary>
        /// The message counts of one chart: a PatientRsp.
        /// </summary>
        public string SummarySearchByPRID(long? prid, string url, string encodedBasicKey)
        {
            return this.SummarySearchByPRIDLIST(prid.ToString(), url, encodedBasicKey);
        }

        /// <summary>
        /// The messages of a chart, to and from the ER: a MessageRsp.
        /// </summary>
        public string GetMobileMessage(string prid, string url, string encodedBasicKey)
        {
            using (var client = CreateClient(encodedBasicKey))
            {
                return client.DownloadString(new Uri(new Uri(url), "Messages?prid=" + Uri.EscapeDataString(prid)));
            }
        }

        /// <summary>
        /// Sends a message of the crew about a chart to the ER of the receiving hospital.
        /// </summary>
        public string PostMobileMessage(string prid, string message, string recId, string url, string encodedBasicKey)
        {
            using (var client = CreateClient(encodedBasicKey))
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(new Uri(new Uri(url), "Messages"), "POST", JsonConvert.SerializeObject(new { PRID = prid, MESSAGE = message, REC_ID = recId }));
            }
        }

        private static WebClient CreateClient(string encodedBasicKey)
        {
            var client = new WebClient { Encoding = Encoding.UTF8 };
            client.Headers[HttpRequestHeader.Authorization] = "Basic " + encodedBasicKey;
            return client;
        }
        #endregion
    }
}
