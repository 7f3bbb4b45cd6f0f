/*
 * Checks that Communications builds a device's SQL Server Compact database from the server data in
 * Held, and then updates it. Each fact first registers the device and downloads the database,
 * because the update paths need the database at DatabasePath to exist. The update facts then
 * change rows in Held and stamp them a minute after now. Next they call StartConfigurationUpdates
 * and check by SQL what the device holds, or check that the call returns false.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using meldaRel;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// The first download of a device's local database: the schema, the configuration tables the
    /// server lists (users and services among them), tb_fips from obsaNix, the print designs and
    /// templates beside the program, and the final DDL; then a configuration update.
    /// </summary>
    public class DatabaseDownloadTests : CommunicationsTest
    {
        [Fact]
        public void TheServersSchemaAndTablesAndTheFipsCodesMakeACompleteLocalDatabase()
        {
            this.RegisterDevice();
            this.DownloadDatabase();

            // Exactly two users must arrive, read in name order, so a missing or extra user fails
            // the sequence match.
            Assert.Equal(new[] { "driver", "medic" }, this.Query("SELECT USERNAME FROM USERS ORDER BY USERNAME").Rows.Cast<DataRow>().Select(r => r[0]));
            // The first USERS row in Held is the one for ServerData.UserId, so the device must
            // store the password exactly as the server sent it.
            Assert.Equal(this.Held.Tables["USERS"].Rows[0]["PASSWORD"], this.Query("SELECT PASSWORD FROM USERS WHERE USER_ID = @USER_ID", new SqlCeParameter("@USER_ID", ServerData.UserId)).Rows[0][0]);
            Assert.Equal(2, this.Query("SELECT * FROM SERVICES").Rows.Count);
            Assert.Equal(2, this.Query("SELECT * FROM SERVICE_USER").Rows.Count);
            Assert.Equal(5, this.Query("SELECT * FROM TB_FIPS").Rows.Count);
            // Single fails unless TB_TB holds exactly one row; here that row describes the
            // HOSPITAL table by its key and name columns.
            DataRow hospitals = this.Query("SELECT * FROM TB_TB").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "HOSPITAL", "HOSP_ID", "NAME" }, new[] { "ABBR", "PK_FIELD", "NAME_FIELD" }.Select(c => hospitals[c]));
            Assert.Equal("Sangamon", this.Query("SELECT CO_NAME FROM TB_FIPS WHERE ZIP_CODE = @ZIP_CODE", new SqlCeParameter("@ZIP_CODE", "62701")).Rows[0][0]);
            Assert.Equal(1m, this.Query("SELECT DP_EXTENDED_INTUBATION FROM TB_DATAPOINTS").Rows[0][0]);
            // The index must exist, so the final DDL has to run after the tables are filled.
            Assert.Single(this.Query("SELECT * FROM INFORMATION_SCHEMA.INDEXES WHERE INDEX_NAME = @INDEX_NAME", new SqlCeParameter("@INDEX_NAME", "IX_USERS_USERNAME")).Rows);

            // The print designs and templates are written under the program folder beside the
            // executable, not beside the database.
            string programFolder = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Contains("xsl:stylesheet", File.ReadAllText(Path.Combine(programFolder, "print", "pcroutput_mobile.xslt")));
            Assert.Equal("<XML>DO NOT DELETE</XML>", File.ReadAllText(Path.Combine(programFolder, "print", "complete.xsl")));
            Assert.Contains("cardiac", File.ReadAllText(Path.Combine(programFolder, "Template", "cardiac.xml")));

            // The last reported progress value must be 100 once the download finishes.
            Assert.Equal(100, this.Progress.Last());
            Assert.True(Communications.DatabaseComplete(this.DatabasePath));
            DataRow info = this.Query("SELECT * FROM MOBILEDB_INFO").Rows[0];
            // NextTable "false" and NextScript equal to the last MOBILE_SCHEMA ID mark that no
            // table or script is left to apply.
            Assert.Equal("false", info["NextTable"]);
            Assert.Equal(Convert.ToInt32(this.Held.Tables["MOBILE_SCHEMA"].Rows.Cast<DataRow>().Last()["ID"]), Convert.ToInt32(info["NextScript"]));
        }

        [Fact]
        public void AConfigurationUpdateOfOneUserLeavesTheOtherUsersAndUpdatesTheFacilitysDefaultsHospitalsEkgEventsAndMedications()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            // Stamping a minute ahead keeps the changed rows newer than anything written during
            // the download just made.
            DateTime changed = DateTime.Now.AddMinutes(1);
            // The first USERS row in Held is the medic, so the driver row is left unchanged and
            // must survive the update.
            DataRow medic = this.Held.Tables["USERS"].Rows[0];
            medic["LNAME"] = "Medic-Smith";
            medic["TS_MODIFIED"] = changed;
            DataRow defaults = this.Held.Tables["PR_DEFAULTS"].Rows[0];
            defaults["HEAD"] = 2m;
            defaults["TS_MODIFIED"] = changed;
            // The service's hospital 1 comes again and 3 is added; the agency keeps only the
            // service's hospitals (method 1).
            this.Held.Tables["TB_PRHOSPITALS"].Rows[0]["TS_MODIFIED"] = changed;
            // Hospital 3 belongs to facility 70, the same CMDFAC_ID as the defaults checked below,
            // so HOSPITAL ends with IDs 1 and 3.
            this.Held.Tables["TB_PRHOSPITALS"].Rows.Add(3, 70, changed);
            this.Held.Tables["SERVICE_MDT_FILTER_AGENCY"].Rows.Add(1, 1, changed);
            // Event type 4 joins the downloaded event 1, so the table ends with 1 and 4.
            this.Held.Tables["SERVICE_MDT_EKGIMPORT_EVENTS"].Rows.Add(4, changed);

            Assert.True(Communications.StartConfigurationUpdates(this.DatabasePath));

            Assert.Equal(new[] { "driver Driver", "medic Medic-Smith" },
                this.Query("SELECT USERNAME, LNAME FROM USERS ORDER BY USERNAME").Rows.Cast<DataRow>().Select(r => r["USERNAME"] + " " + r["LNAME"]));
            Assert.Equal(2m, this.Query("SELECT HEAD FROM PR_DEFAULTS WHERE CMDFAC_ID = @CMDFAC_ID", new SqlCeParameter("@CMDFAC_ID", 70)).Rows.Cast<DataRow>().Single()["HEAD"]);
            Assert.Equal(new object[] { 1m, 3m }, this.Query("SELECT HOSP_ID FROM HOSPITAL ORDER BY HOSP_ID").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(new object[] { 1m, 4m }, this.Query("SELECT EVENT_TYPE FROM SERVICE_MDT_EKGIMPORT_EVENTS ORDER BY EVENT_TYPE").Rows.Cast<DataRow>().Select(r => r[0]));
            // Single also fails if the update added or removed medications.
            Assert.Equal("Aspirin", this.Query("SELECT NAME FROM TB_MEDS").Rows.Cast<DataRow>().Single()[0]);
        }

        [Fact]
        public void AConfigurationUpdateWithAServiceTheDeviceNeverDownloadedStillUpdatesTheUsers()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            DateTime changed = DateTime.Now.AddMinutes(1);
            // The services come before the users in the update.
            this.Held.Tables["SERVICES"].Rows.Add(9, 90, 900, "Township Rescue", 1, 1, changed);
            DataRow medic = this.Held.Tables["USERS"].Rows[0];
            medic["LNAME"] = "Medic-Smith";
            medic["TS_MODIFIED"] = changed;

            Assert.True(Communications.StartConfigurationUpdates(this.DatabasePath));

            // The user change must still be applied even though service 9 has no local data on the
            // device.
            Assert.Equal("Medic-Smith", this.Query("SELECT LNAME FROM USERS WHERE USER_ID = @USER_ID", new SqlCeParameter("@USER_ID", ServerData.UserId)).Rows[0][0]);
        }

        [Fact]
        public void AConfigurationUpdateWithATableTheDeviceLacksReturnsFalse()
        {
            this.RegisterDevice();
            this.DownloadDatabase();
            // A code table the server lists after the device's database was made, and its schema
            // has no such table.
            this.Held.Tables["TB_MDT_DATABASE_POPULATE"].Rows.Add("TB_PRSTRETCHER", "Stretchers");
            // Held gains this table and one row stamped a minute ahead, but the device's schema
            // was built without it.
            DataTable stretchers = this.Held.Tables.Add("TB_PRSTRETCHER");
            stretchers.Columns.Add("ID", typeof(decimal));
            stretchers.Columns.Add("NAME", typeof(string));
            stretchers.Columns.Add("TS_MODIFIED", typeof(DateTime));
            stretchers.Rows.Add(1, "Bariatric", DateTime.Now.AddMinutes(1));

            // The update returns false when it meets a listed table that is absent on the device.
            Assert.False(Communications.StartConfigurationUpdates(this.DatabasePath));
        }
    }
}
