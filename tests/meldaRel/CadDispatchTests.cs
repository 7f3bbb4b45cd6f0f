using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// The CAD dispatch poll as telviRo's dispatch screen runs it: the service's dispatches come as
    /// updatedCADData; with the mobile server gone the poll returns quietly. (commCADLost is raised
    /// only when the failed call leaves the client Faulted, which Mono's WCF client never does.)
    /// </summary>
    public class CadDispatchTests : CommunicationsTest
    {
        [Fact]
        public void ThePollBringsTheServicesDispatchesAndPassesOverALostServer()
        {
            this.RegisterDevice();
            var polled = new List<DataTable>();
            int opened = 0;
            Communications.updatedCADDataHandler onData = table => polled.Add(table);
            EventHandler onOpen = (sender, e) => opened++;
            Communications.updatedCADData += onData;
            Communications.commCADOpen += onOpen;
            try
            {
                Communications.refreshCAD();
                DataTable dispatches = Assert.Single(polled);
                Assert.Equal("24-0117", dispatches.Rows.Cast<DataRow>().Single()["INCIDENT"]);
                Assert.Equal(1, opened);

                this.Server.Dispose();
                Communications.refreshCAD();
                Assert.Single(polled);
            }
            finally
            {
                Communications.updatedCADData -= onData;
                Communications.commCADOpen -= onOpen;
            }
        }
    }
}
