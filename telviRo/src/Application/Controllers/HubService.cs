/*
 * A plain data holder made only of public get/set auto-properties, with no methods and no logic.
 * Callers fill in and read whatever subset they need; nothing here checks or links the values.
 */
using telviRo.Domain;
using log4net;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Http;
using Microsoft.AspNet.SignalR.Client.Transports;
using Newtonsoft.Json;

namespace telviRo.Application.Controllers
{
    public class HubService
    {
        public string MethodName { get; set; }
        public string GUID { get; set; }
        public string UserName { get; set; }
        public string DeviceId { get; set; }
        public string ServiceId { get; set; }
        public string Response { get; set; }
        public string InputParam { get; set; }
        /// <summary>
        /// Status and FromMobAdm are the only bool members, so they read false until set, while
        /// every string member reads null until set.
        /// </summary>
        public bool Status { get; set; }
        public string ReqAction { get; set; }
        public string ReqActionDesc { get; set; }
        public string Message { get; set; }
        public string MessageParam { get; set; }
        public string PatientName { get; set; }
        public string ChartId { get; set; }
        public string AdminResponse { get; set; }
        public string OpenChartId { get; set; }
        public string CurrChartId { get; set; }
        public string CurrOpenProcessedChartId { get; set; }
        public string CurrTotalProcessedChartId { get; set; }
        /// <summary>
        /// The two array members start as null, not as empty arrays, so readers must check for null
        /// before looking at their length.
        /// </summary>
        public string[] OpenChartList { get; set; }
        public string[] ProcessedChartList { get; set; }
        public string ChartUploadId { get; set; }
        public string FailedChartId { get; set; }
        public string ConnectionID { get; set; }
        public bool FromMobAdm { get; set; }
    }
}
