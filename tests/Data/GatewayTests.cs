using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using telviRo.Data.Gateways;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Data.SqlCE;
using Xunit;

namespace telviRo.Tests.Data
{
    /// <summary>
    /// The gateways and rows the chart screens rest on, built as ServiceRegistrar builds them (each
    /// on the IDatabase of SettingsRegistrar's connection string), on a database that the program's
    /// own schema creates (Database.Create) and whose tables DataContext knows, as
    /// ApplicationController prepares it after the database is made.
    /// </summary>
    [Collection("DataContext")]
    public class GatewayTests : IDisposable
    {
        private readonly string folder;
        private readonly ConnectionManager manager;
        private readonly Database database;

        public GatewayTests()
        {
            this.folder = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.folder);
            string path = Path.Combine(this.folder, "telviRo.sdf");
            this.manager = new ConnectionManager(string.Format("data source={0};password={1};encrypt database=TRUE;", path, "secret"));
            this.database = new Database(this.manager);
            this.database.Create();

            DataContext.Current.Database = this.database;
            DataContext.Current.PopulateTableMetadata(new SqlCeMetadataProvider(this.database).GetAllTables(), true);
        }

        public void Dispose()
        {
            this.database.CloseConnection();
            this.manager.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ChartMainRowIsSavedAndListed()
        {
            decimal prid = this.NewChart("Smith", "John", "D-1");

            TableRow prMain = DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(new { Prid = prid }).AsRows().Single();
            prMain["CC"] = "Chest pain";
            Assert.Equal(TableRowState.Updated, prMain.RowState);
            Assert.Equal(1, DataContext.Current.Query("PR_MAIN").Update(prMain).AsNonQuery());

            Chart chart = new ChartGateway(this.database).GetCharts(true).Single();
            Assert.Equal(prid, chart.ChartId);
            Assert.Equal("Smith, John", chart.PatientName);
            Assert.Equal("Chest pain", chart.Complaint);
            Assert.Equal("D-1", chart.DispatchId);
        }

        [Fact]
        public void NewRowGetsItsIdentityAndTheNamedColumn()
        {
            TableRow row = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            Assert.Equal(TableRowState.New, row.RowState);
            Assert.Equal("SQL_PR_MAIN_ID", row.IdentityColumn);
            row.Add("IS_SCREEN_ONLY", true);

            DataContext.Current.Query("PR_MAIN").Insert(row).AsNonQuery("PRID");
            TableRow second = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            DataContext.Current.Query("PR_MAIN").Insert(second).AsNonQuery("PRID");

            Assert.NotEqual(row["PRID"], second["PRID"]);
            Assert.Equal(Convert.ToDecimal(row["SQL_PR_MAIN_ID"]), (decimal)row["PRID"]);
            TableRow stored = DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(new Dictionary<string, object> { { "PRID", row["PRID"] } }).AsRows().Single();
            Assert.Equal(TableRowState.Original, stored.RowState);
            Assert.DoesNotContain("IS_SCREEN_ONLY", stored.PropertyNames);
        }

        [Fact]
        public void RowChangesAreRejectedToTheStoredValues()
        {
            decimal prid = this.NewChart("Doe", "Jane", "D-2");
            TableRow prMain = DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(row => row.Equals<decimal>("PRID", prid)).AsRows().Single();
            var changed = new List<string>();
            prMain.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            prMain.IsStopRaiseChange = true;
            prMain["DISPID"] = "quiet";
            prMain.IsStopRaiseChange = false;
            prMain["CC"] = "Fall";
            prMain.RejectChanges();

            Assert.Equal(new[] { "CC", "DISPID", "CC" }, changed);
            Assert.Equal("D-2", prMain["DISPID"]);
            Assert.Null(prMain["CC"]);
            Assert.Equal(TableRowState.Unchanged, prMain.RowState);
        }

        [Fact]
        public void VitalsAndTheirProcedureAreLoggedAsOneActivity()
        {
            decimal prid = this.NewChart("Roe", "Ann", "D-3");
            TableRow vitals = DataContext.Current.Query("PR_VITALS").SelectAllColumns().EmptyRow();
            vitals["PRID"] = prid;
            vitals["DT"] = new DateTime(2024, 5, 1, 10, 30, 0);
            vitals["VS_HR"] = 88m;
            vitals["VS_BPS"] = 120m;
            vitals["GCS_E"] = 4m;
            vitals["GCS_V"] = 5m;
            vitals["GCS_M"] = 6m;
            DataContext.Current.Query("PR_VITALS").Insert(vitals).AsNonQuery("EVENTID");

            TableRow procedure = DataContext.Current.Query("PR_PROCEDURES").SelectAllColumns().EmptyRow();
            procedure["PRID"] = prid;
            procedure["EVENTID"] = vitals["EVENTID"];
            procedure["PROCEDURE"] = "Airway";
            procedure["FIELD3"] = "Suction";
            DataContext.Current.Query("PR_PROCEDURES").Insert(procedure).AsNonQuery();

            Activity activity = new ActivityLogGateway(this.database).GetAllActivities(prid).Single();
            Assert.Equal((decimal)vitals["EVENTID"], activity.EventId);
            Assert.Equal("88", activity.BasicVital.HeartRate.Split('.')[0]);
            Assert.Equal(15m, activity.BasicVital.Score);
            Assert.Equal("Airway", activity.Procedure.Name);
            Assert.Equal("Suction", activity.Procedure.Field3Value);
            Assert.Equal("Action:", activity.Procedure.Field3Label);
        }

        [Fact]
        public void MedicationsGivenBeforeArrivalAreSavedAndRead()
        {
            decimal prid = this.NewChart("Poe", "Ed", "D-4");
            var gateway = new PatientChartMedsIVGateway(this.database);

            Assert.True(gateway.InsertMedsIVDetails(prid, new System.Collections.ObjectModel.ObservableCollection<object> { new Meds { Name = "Aspirin" }, new Meds { Name = "Nitro" } }));
            Assert.True(gateway.InsertMedsIVDetails(prid, new System.Collections.ObjectModel.ObservableCollection<object> { new Meds { Name = "Oxygen" } }));

            var meds = gateway.GetMedsIVDetails(prid).Cast<PatientChartMedsIV>().ToArray();
            Assert.Equal(new[] { "Aspirin,Nitro", "Oxygen" }, meds.Select(m => m.Medication));
            Assert.Equal(new[] { 1m, 2m }, meds.Select(m => m.MedSeq));
            Assert.Equal(2m, gateway.GetMaxSeqMeds(prid));
        }

        [Fact]
        public void CrewOfAChartIsSavedAndRead()
        {
            decimal prid = this.NewChart("Loe", "Al", "D-5");
            var gateway = new CrewGateway(this.database);

            Assert.True(gateway.UpdatePrMainCrew1(42m, prid));
            Assert.True(gateway.UpdatePrMainCrewOther("Volunteer", prid));
            Assert.True(gateway.InsertCrewLevel("P", 1, prid));
            Assert.True(gateway.UpdateCrewRole(7m, 1, prid));
            Assert.True(gateway.InsertCrewLevel("S", 2, prid));

            Crew selected = gateway.GetSelectedCrewUser(prid);
            Assert.Equal(42m, selected.SelectedCrew1User);
            Assert.Equal("Volunteer", selected.CrewOther);
            Crew[] crew = gateway.GetCrew(prid);
            Assert.Equal(new[] { "P", "S" }, crew.Select(c => c.PS));
            Assert.Equal(7m, crew[0].Role);
            Assert.NotEqual(crew[0].CrewId, crew[1].CrewId);
        }

        [Fact]
        public void DispatchIsFoundByItsChart()
        {
            this.NewChart("Moe", "Bo", "CAD-77");
            var gateway = new DispatchGateway(this.database);

            Assert.True(gateway.GetDispatchDetailsFromPRMain("CAD-77"));
            Assert.False(gateway.GetDispatchDetailsFromPRMain("CAD-78"));
        }

        [Fact]
        public void UsersAndTheirAdminRightAreReadForLogin()
        {
            this.Execute("INSERT INTO USERS (USER_ID, USERNAME, FNAME, LNAME, PASSWORD) VALUES (5, 'medic', 'Pat', 'Lee', 'pw')");
            this.Execute("INSERT INTO USERS (USER_ID, USERNAME, FNAME, LNAME, PASSWORD) VALUES (6, 'admin', 'Kim', 'Ray', 'pw2')");
            this.Execute("INSERT INTO SEC_PRIV (PRIV_ID, PRIV_NAME) VALUES (9, 'MDTModTB_S')");
            this.Execute("INSERT INTO SEC_ROLE_PRIV (ROLE_ID, PRIV_ID) VALUES (3, 9)");
            this.Execute("INSERT INTO SEC_ROLE_USER (ROLE_ID, USER_ID) VALUES (3, 6)");
            var gateway = new UserGateway(this.database);

            User[] users = gateway.GetAllUsers();
            Assert.Equal(new[] { "admin", "medic" }, users.Select(u => u.UserName));
            Assert.Equal("pw", users[1].Password);
            Assert.Equal(5m, users[1].UserId);
            Assert.True(gateway.IsAdminUser(users[0]));
            Assert.False(gateway.IsAdminUser(users[1]));
        }

        [Fact]
        public void LookupsComeFromTheirCodeTables()
        {
            this.Execute("INSERT INTO TB_GENDER (ID, NAME) VALUES (1, 'Male')");
            this.Execute("INSERT INTO TB_GENDER (ID, NAME) VALUES (2, 'Female')");
            this.Execute("INSERT INTO TB_GENDER (ID, NAME, HIDDEN) VALUES (3, 'Retired', 1)");
            var gateway = new LookupGateway(this.database);

            LookupValue[] genders = gateway.GetLookupFor("GENDER").ToArray();
            Assert.Equal(new[] { "Female", "Male" }, genders.Select(g => g.Display));
            Assert.Equal(2m, genders[0].Value);
            Assert.Throws<InvalidOperationException>(() => gateway.GetLookupFor("NO_SUCH_LOOKUP"));
        }

        [Fact]
        public void PertinentChoicesShowWhatTheChartHoldsAndWhatItRulesOut()
        {
            decimal prid = this.NewChart("Hoe", "Cy", "D-6");
            decimal other = this.NewChart("Joe", "Di", "D-7");
            this.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME) VALUES (1, 'Front')");
            this.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME) VALUES (2, 'Rear')");
            this.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME) VALUES (3, 'Side')");
            this.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME, HIDDEN) VALUES (4, 'Retired', 1)");
            this.Execute("INSERT INTO PR_MVI_IMPACT (PRID, CODE) VALUES (" + prid + ", 1)");
            this.Execute("INSERT INTO PR_MVI_IMPACT_NEGATIVE (PRID, CODE) VALUES (" + prid + ", 2)");
            this.Execute("INSERT INTO PR_MVI_IMPACT (PRID, CODE) VALUES (" + other + ", 3)");

            MultiSelectionTable[] choices = new PatientInformationGateway(this.database).GetPertinentTableRecord("PR_MVI_IMPACT", prid, "TB_PRMVI_IMPACT").ToArray();

            Assert.Equal(new[] { "Front", "Rear", "Side" }, choices.Select(c => c.Name));
            Assert.Equal(new int?[] { 1, 0, 0 }, choices.Select(c => c.Present));
            Assert.Equal(new int?[] { 0, 1, 0 }, choices.Select(c => c.NotPresent));
        }

        [Fact]
        public void MissingRowsGiveNothing()
        {
            Assert.Empty(DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(new { Prid = 999m }).AsRows());
            Assert.Null(new ChartGateway(this.database).GetAlsAssess(999m));
            Assert.Null(new CrewGateway(this.database).GetSelectedCrewUser(999m));
            TableRow nobody = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            nobody["SQL_PR_MAIN_ID"] = 999;
            Assert.Equal(0, DataContext.Current.Query("PR_MAIN").Update(nobody).AsNonQuery());
            Assert.Equal(0, DataContext.Current.Query("PR_MAIN").Delete(nobody).AsNonQuery());
        }

        [Fact]
        public void DuplicateKeyIsRefused()
        {
            TableRow user = DataContext.Current.Query("USERS").SelectAllColumns().EmptyRow();
            user["USER_ID"] = 5m;
            user["USERNAME"] = "medic";
            DataContext.Current.Query("USERS").Insert(user).AsNonQuery();

            Assert.Throws<SqlCeException>(() => DataContext.Current.Query("USERS").Insert(user).AsNonQuery());
            Assert.Single(DataContext.Current.Query("USERS").SelectAllColumns().AsRows());
        }

        /// <summary>
        /// A patient and a chart for it, saved as DispatchService.SaveChart saves a new chart.
        /// </summary>
        private decimal NewChart(string lastName, string firstName, string dispatchId)
        {
            TableRow ptMain = DataContext.Current.Query("PT_MAIN").SelectAllColumns().EmptyRow();
            ptMain["LNAME"] = lastName;
            ptMain["FNAME"] = firstName;
            DataContext.Current.Query("PT_MAIN").Insert(ptMain).AsNonQuery("PTID");

            TableRow prMain = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            prMain["PTID"] = ptMain["PTID"];
            prMain["DISPID"] = dispatchId;
            prMain["DT_DISP"] = new DateTime(2024, 5, 1, 10, 0, 0);
            DataContext.Current.Query("PR_MAIN").Insert(prMain).AsNonQuery("PRID");
            prMain["PARENT_PRID"] = prMain["PRID"];
            DataContext.Current.Query("PR_MAIN").Update(prMain).AsNonQuery();
            return (decimal)prMain["PRID"];
        }

        private void Execute(string sql)
        {
            this.database.CreateCommand(sql).AsNonQuery();
        }
    }
}
