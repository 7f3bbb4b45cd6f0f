using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// Patient look-up on the mobile server and the import of a found patient into a local chart
    /// (PatientImportHandler), as telviRo's patient search does it.
    /// </summary>
    public class PatientImportTests : CommunicationsTest
    {
        [Fact]
        public void AFoundPatientIsImportedIntoTheChartWithAllergiesHistoryRelativesAndMembership()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();

            // A lower-case surname still finds both matching patients.
            DataTable byName = Communications.LookupPatientName("rivera");
            Assert.Equal(new[] { "Ana", "Luis" }, byName.Rows.Cast<DataRow>().Select(r => r["FNAME"].ToString()).OrderBy(n => n));
            Assert.Equal("Smith", Communications.LookupPatientSSN("555-55-5555").Rows.Cast<DataRow>().Single()["LNAME"]);
            // GetPatientInfo returns the patient's tables as a DataSet; PT_ALLERGIES holds two
            // rows for patient 501.
            DataSet info = Communications.GetPatientInfo(501);
            Assert.Equal(2, info.Tables["PT_ALLERGIES"].Rows.Count);

            // ImportPatient takes the server's patient id, the local chart's PRID and the database
            // path, and reports success as a bool.
            Assert.True(Communications.ImportPatient(501, prid, this.DatabasePath));

            DataRow patient = this.Query("SELECT * FROM PT_MAIN WHERE PTID = @PTID", new SqlCeParameter("@PTID", 501)).Rows.Cast<DataRow>().Single();
            Assert.Equal("Rivera", patient["LNAME"]);
            // PT_FROM_WEB is 1 for a patient imported from the server.
            Assert.Equal(1, Convert.ToInt32(patient["PT_FROM_WEB"]));
            DataTable allergies = this.Query("SELECT * FROM PT_ALLERGIES WHERE PRID = @PRID ORDER BY ALLERGY_NAME", new SqlCeParameter("@PRID", prid));
            Assert.Equal(new[] { "Latex", "Penicillin" }, allergies.Rows.Cast<DataRow>().Select(r => r["ALLERGY_NAME"].ToString()));
            // Each imported allergy gets its own local identity value, so two rows give two
            // distinct ids.
            Assert.Equal(2, allergies.Rows.Cast<DataRow>().Select(r => r["SQL_PT_ALLERGIES_ID"]).Distinct().Count());
            DataRow history = this.Query("SELECT PTID, PMHX_NAME FROM PT_PMHX WHERE PRID = @PRID", new SqlCeParameter("@PRID", prid)).Rows.Cast<DataRow>().Single();
            // PTID is compared as decimal 501 because the local column reads back as decimal.
            Assert.Equal(new object[] { 501m, "Asthma" }, history.ItemArray);
            DataRow relative = this.Query("SELECT * FROM PT_RELATIVES WHERE PTID = @PTID", new SqlCeParameter("@PTID", 501)).Rows.Cast<DataRow>().Single();
            Assert.Equal(502m, relative["RELATED_PTID"]);
            DataRow chart = this.Query("SELECT PTID, SUBSCRIBER FROM PR_MAIN WHERE PRID = @PRID", new SqlCeParameter("@PRID", prid)).Rows[0];
            Assert.Equal(501m, chart["PTID"]);
            // The chart is linked to the patient by PTID, and SUBSCRIBER is 1 from the patient's
            // membership.
            Assert.Equal(1, Convert.ToInt32(chart["SUBSCRIBER"]));
        }

        [Fact]
        public void APatientWithoutRelativesIsImported()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();

            // Patient 503 has no relatives; the import still succeeds and leaves PT_RELATIVES
            // empty.
            Assert.True(Communications.ImportPatient(503, prid, this.DatabasePath));

            Assert.Equal("Smith", Assert.Single(this.Query("SELECT LNAME FROM PT_MAIN").Rows.Cast<DataRow>())["LNAME"]);
            Assert.Equal("Sulfa", Assert.Single(this.Query("SELECT ALLERGY_NAME FROM PT_ALLERGIES").Rows.Cast<DataRow>())["ALLERGY_NAME"]);
            Assert.Empty(this.Query("SELECT * FROM PT_RELATIVES").Rows);
            Assert.Equal(503m, this.Query("SELECT PTID FROM PR_MAIN").Rows[0]["PTID"]);
        }

        [Fact]
        public void InThePrLayoutAPatientIsImportedWhenTheRelativesPatientRowsAreNotSent()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();
            DataSet info = Communications.GetPatientInfo(501);
            // Removing PT_MAIN_RELATIVES stands for a server answer that carries no rows for the
            // relatives' patients.
            info.Tables.Remove("PT_MAIN_RELATIVES");

            using (var cn = new SqlCeConnection(new mobileDatabase(this.DatabasePath).GetConnectionString()))
            {
                var import = new PatientImportHandler(cn, info, "");
                // Setting the private PR_PTMAIN_ACTIVE makes the handler write the PR_ tables
                // keyed by chart, as the assertions below read them.
                typeof(PatientImportHandler).GetField("PR_PTMAIN_ACTIVE", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(import, true);
                import.SetPRID(prid);
                Assert.True(import.ProcessPatientImport(501, 0));
            }

            Assert.Equal("Rivera", this.Query("SELECT LNAME FROM PR_PTMAIN WHERE PRID = @PRID", new SqlCeParameter("@PRID", prid)).Rows[0]["LNAME"]);
            Assert.Empty(this.Query("SELECT * FROM PR_PTRELATIVES").Rows);
            // The chart still gets its PTID even though no relatives were written.
            Assert.Equal(501m, this.Query("SELECT PTID FROM PR_MAIN WHERE PRID = @PRID", new SqlCeParameter("@PRID", prid)).Rows[0]["PTID"]);
        }

        [Fact]
        public void APatientTheServerDoesNotHoldIsNotImported()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            int prid = this.NewChart();

            Assert.Empty(Communications.LookupPatientName("Nobody").Rows);
            // An id the server does not hold (999) makes ImportPatient return false and write no
            // PT_MAIN row.
            Assert.False(Communications.ImportPatient(999, prid, this.DatabasePath));
            Assert.Empty(this.Query("SELECT * FROM PT_MAIN").Rows);
        }
    }
}
