using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// A chart's upload as telviRo's chart upload runs it: the chart's tables as XML over the text
    /// endpoint, each image over the MTOM endpoint, then the finalize; the server's chart number is
    /// kept on the local chart.
    /// </summary>
    public class ChartUploadTests : CommunicationsTest
    {
        [Fact]
        public void TheServerHoldsTheChartWithItsCodedValuesItsImagesAndTheFinalizeAndTheChartItsServerNumber()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();
            // The bytes repeat 0 to 250 (i % 251), so a truncated or reordered transfer fails the
            // byte comparison further on; the length matches FILE_SIZE 3000.
            byte[] picture = Enumerable.Range(0, 3000).Select(i => (byte)(i % 251)).ToArray();
            this.Execute("INSERT INTO PR_BLOB (ID, PRID, NAME, CONTENTS, FILE_SIZE) VALUES (@ID, @PRID, @NAME, @CONTENTS, @FILE_SIZE)", new SqlCeParameter("@ID", 1),
                new SqlCeParameter("@PRID", prid), new SqlCeParameter("@NAME", "scene.jpg"), new SqlCeParameter("@CONTENTS", picture), new SqlCeParameter("@FILE_SIZE", 3000));
            // An air transport modifier goes to the server as a CMS coding row of the chart.
            this.Execute("INSERT INTO PR_AIR_MODIFIER (PRID, ID) VALUES (@PRID, @ID)", new SqlCeParameter("@PRID", prid), new SqlCeParameter("@ID", 4));
            // The authorized representative goes with its name, and the secondary duration's unit
            // as the server's code of the same name.
            this.Execute("INSERT INTO TB_PRFORM_STANDARD_SECTION2 (ID, NAME) VALUES (@ID, @NAME)", new SqlCeParameter("@ID", 2), new SqlCeParameter("@NAME", "Spouse"));
            // AUTHORIZED_REP holds id 2 of the lookup row inserted just above; the upload is
            // expected to send its name as AUTHORIZED_REP_NAME.
            this.Execute("INSERT INTO PR_FORM_STANDARD (PRID, AUTHORIZED_REP) VALUES (@PRID, @ID)", new SqlCeParameter("@PRID", prid), new SqlCeParameter("@ID", 2));
            this.Execute("INSERT INTO TB_NHTSA_CCDURUNITS (ID, NAME) VALUES (@ID, @NAME)", new SqlCeParameter("@ID", 3), new SqlCeParameter("@NAME", "Hours"));
            this.Execute("INSERT INTO TB_NHTSA_SECDURUNITS (ID, NAME) VALUES (@ID, @NAME)", new SqlCeParameter("@ID", 9), new SqlCeParameter("@NAME", "Hours"));
            // Worked case: the chart's SECDURUNITS is 3, which names "Hours" in
            // TB_NHTSA_CCDURUNITS, and "Hours" is id 9 in TB_NHTSA_SECDURUNITS, so 9 is expected
            // in the sent XML.
            this.Execute("UPDATE PR_MAIN SET SECDURUNITS = @ID WHERE PRID = @PRID", new SqlCeParameter("@ID", 3), new SqlCeParameter("@PRID", prid));

            int announced = 0;
            Communications.newEMSChartIDHandler onNumber = id => announced = id;
            // The event is static, so the handler is removed in finally; otherwise it would stay
            // attached into later tests.
            Communications.newEMSChartPRID += onNumber;
            try
            {
                Communications.UploadChart(Convert.ToUInt64(prid), this.DatabasePath);
            }
            finally
            {
                Communications.newEMSChartPRID -= onNumber;
            }

            DataRow chart = Assert.Single(this.Received.Tables["CHARTS"].Rows.Cast<DataRow>());
            Assert.True((bool)chart["FINALIZED"]);
            var sent = new DataSet();
            // CHART_XML is read back into a DataSet; without a schema every value comes back as a
            // string, hence the ToString comparisons.
            sent.ReadXml(new System.IO.StringReader((string)chart["CHART_XML"]));
            Assert.Equal(prid.ToString(), sent.Tables["PR_MAIN"].Rows[0]["PRID"]);
            Assert.Equal(ServerData.ServiceId.ToString(), sent.Tables["PR_MAIN"].Rows[0]["SERVICE_ID"]);
            // PARENT_PRID equals PRID because NewChart sets both from the row's identity.
            Assert.Equal(prid.ToString(), sent.Tables["PR_MAIN"].Rows[0]["PARENT_PRID"]);
            DataRow coding = Assert.Single(sent.Tables["PR_CMS_CODING"].Rows.Cast<DataRow>());
            // The coding row carries the chart's PRID and the modifier id 4 from PR_AIR_MODIFIER.
            Assert.Equal(new[] { prid.ToString(), "4" }, new[] { coding["PRID"], coding["MODIFIER"] });
            Assert.Equal("Spouse", sent.Tables["PR_FORM_STANDARD"].Rows[0]["AUTHORIZED_REP_NAME"]);
            Assert.Equal("9", sent.Tables["PR_MAIN"].Rows[0]["SECDURUNITS"]);

            DataRow image = Assert.Single(this.Received.Tables["CHART_IMAGES"].Rows.Cast<DataRow>());
            // The image is tied to the chart by the server's WEB_PRID, and ORIG_PRID keeps the
            // local PRID as a long.
            Assert.Equal(chart["WEB_PRID"], image["WEB_PRID"]);
            Assert.Equal((long)prid, image["ORIG_PRID"]);
            Assert.Equal("CONTENTS", image["COLUMN_NAME"]);
            Assert.Equal(picture, (byte[])image["DATA"]);
            Assert.Contains("scene.jpg", (string)image["TABLE_XML"]);
            // TABLE_XML carries the blob row's other columns, such as its name, while the CONTENTS
            // bytes travel only in DATA.
            Assert.DoesNotContain("<CONTENTS>", (string)image["TABLE_XML"]);

            Assert.Equal(Convert.ToInt32(chart["WEB_PRID"]), announced);
            // The server number is stored locally in EVTEZA_PRID and read back as a decimal.
            Assert.Equal(Convert.ToDecimal(chart["WEB_PRID"]), this.Query("SELECT EVTEZA_PRID FROM PR_MAIN WHERE PRID = @PRID", new SqlCeParameter("@PRID", prid)).Rows[0][0]);
        }
    }
}
