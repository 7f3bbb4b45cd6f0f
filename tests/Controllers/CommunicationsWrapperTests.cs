/*
 * Uploads a newly created chart through the singleton Communications wrapper, after the
 * CommunicationsTest base registers the device and downloads the database. It then checks the
 * status events, the single CHARTS row the server received, and the WEB_PRID that the wrapper
 * keeps as NewPrid.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using meldaRel;
using telviRo.Tests.MeldaRel;
using Xunit;
using Communications = telviRo.Wrappers.Communications;

namespace telviRo.Tests.Controllers
{
    /// <summary>
    /// telviRo's Communications wrapper as the login and chart controllers call it,
    /// over meldaRel and the mobile server stand-in.
    /// </summary>
    public class CommunicationsWrapperTests : CommunicationsTest
    {
        [Fact]
        public void AnUploadShowsItsStatusAndKeepsTheServersChartNumber()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();
            Communications communication = Communications.GetInstanceOfEmsCommunication;
            var status = new List<bool>();
            // An entry is true only when the event says started while IsChartUploading is set, so
            // the expected true, false pairs a start notice seen during the upload with an end
            // notice.
            Communications.UploadStatusEventHandler onStatus = started => status.Add(started && communication.IsChartUploading);
            communication.ChartUploadStatusEvent += onStatus;
            try
            {
                communication.UploadChart(prid, this.DatabasePath);
            }
            finally
            {
                // The handler is removed in finally because the instance is shared, so a failing
                // upload cannot leave it subscribed for later tests.
                communication.ChartUploadStatusEvent -= onStatus;
            }

            DataRow chart = Assert.Single(this.Received.Tables["CHARTS"].Rows.Cast<DataRow>());
            Assert.Equal(new[] { true, false }, status);
            Assert.False(communication.IsChartUploading);
            Assert.Equal(System.Convert.ToInt32(chart["WEB_PRID"]), communication.NewPrid);
        }
    }
}
