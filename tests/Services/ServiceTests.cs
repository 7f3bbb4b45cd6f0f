using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Funq;
using MDTComm;
using telviRo.Application;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Cache;
using telviRo.Framework.Data.SqlCE;
using Xunit;

namespace telviRo.Tests.Services
{
    /// <summary>
    /// The jobs the screens hand to the services, on services resolved from the container as the
    /// start fills it (ServiceRegistrar, with the IDatabase SettingsRegistrar would register), on a
    /// database the program's own schema creates, prepared as ApplicationController prepares it.
    /// </summary>
    [Collection("DataContext")]
    public class ServiceTests : IDisposable
    {
        private readonly string folder;
        private readonly ConnectionManager manager;
        private readonly Database database;
        private readonly Container container;

        public ServiceTests()
        {
            this.folder = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.folder);
            this.manager = new ConnectionManager(string.Format("data source={0};password={1};encrypt database=TRUE;", Path.Combine(this.folder, "telviRo.sdf"), "secret"));
            this.database = new Database(this.manager);
            SchemaDatabase.Create(this.database);

            DataContext.Current.Database = this.database;
            DataStore.Current.Clear();
            DataContext.Current.PopulateTableMetadata(new SqlCeMetadataProvider(this.database).GetAllTables(), true);

            this.container = new Bootstrapper().Container;
            new ServiceRegistrar().RegisterDependencies(this.container);
            this.container.Register<IDatabase>(this.database);
        }

        public void Dispose()
        {
            FenveVoContext.Current.CurrentUser = null;
            DataStore.Current.Clear();
            this.database.CloseConnection();
            this.manager.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void LoginTakesTheUsersPasswordAndRefusesAnother()
        {
            this.AddUser(5, "medic", "s3cret");
            this.AddUser(6, "admin", "pw");
            this.Execute("INSERT INTO SEC_PRIV (PRIV_ID, PRIV_NAME) VALUES (9, 'MDTModTB_S')");
            this.Execute("INSERT INTO SEC_ROLE_PRIV (ROLE_ID, PRIV_ID) VALUES (3, 9)");
            this.Execute("INSERT INTO SEC_ROLE_USER (ROLE_ID, USER_ID) VALUES (3, 6)");

            User[] users = this.container.Resolve<IUserService>().GetAllUsers();
            User user = users.Single(u => u.UserName == "medic");
            IAuthenticationService authentication = this.container.Resolve<IAuthenticationService>();
            IAuthorizationService authorization = this.container.Resolve<IAuthorizationService>();

            Assert.True(authentication.Validate(user, "s3cret"));
            Assert.False(authentication.Validate(user, "secret"));
            Assert.False(authorization.IsAdmin(user));
            Assert.True(authorization.IsAdmin(users.Single(u => u.UserName == "admin")));
        }

        [Fact]
        public void NewChartIsSavedEditedAndListedForItsCrew()
        {
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            this.NewChart("Roe", "D-4", 6m);
            IChartService charts = this.container.Resolve<IChartService>();
            IDispatchService dispatch = this.container.Resolve<IDispatchService>();

            Assert.True(dispatch.GetDispatchDetailsFromPRMain("D-3"));
            Assert.False(dispatch.GetDispatchDetailsFromPRMain("D-9"));

            TableRow prMain = charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", prid } });
            Assert.Equal("D-3", prMain["DISPID"]);
            prMain["CC"] = "Chest pain";
            // As the times screen saves the arrival time.
            prMain["DT_ARRIVE"] = new DateTime(2024, 5, 1, 10, 12, 0);
            Assert.True(charts.SaveTableRow(prMain, "PR_MAIN", "SQL_PR_MAIN_ID", string.Empty));
            Assert.False(charts.SaveTableRow(prMain, "PR_MAIN", " ", null));
            Assert.Equal(new DateTime(2024, 5, 1, 10, 12, 0), charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", prid } })["DT_ARRIVE"]);
            Assert.Null(charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", 999m } })["PRID"]);

            // The patient records list of a crew member without the right to read all charts.
            FenveVoContext.Current.CurrentUser = new User { UserId = 5m };
            Chart listed = charts.GetCharts.Single();
            Assert.Equal(prid, listed.ChartId);
            Assert.Equal("Doe, Al", listed.PatientName);
            Assert.Equal("Chest pain", listed.Complaint);
            Assert.Equal("D-3", listed.DispatchId);
        }

        [Fact]
        public void VitalsAndTheirProcedureAreSavedAsOneLoggedEvent()
        {
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            IVitalService vitals = this.container.Resolve<IVitalService>();

            // As VitalController loads a new event and saves it.
            TableRow row = vitals.GetEditableVitals(0);
            row["PRID"] = prid;
            row["DT"] = new DateTime(2024, 5, 1, 10, 30, 0);
            row.AcceptChanges();
            row["VS_HR"] = 88m;
            row["BP_METHOD"] = 2m;
            row["GCS_E"] = 4m;
            row["GCS_V"] = 5m;
            row["GCS_M"] = 6m;
            Assert.True(vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID", "SQL_PR_VITALS_ID"));
            decimal eventId = Convert.ToDecimal(row["SQL_PR_VITALS_ID"]);
            row["EVENTID"] = eventId;
            Assert.True(vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID"));

            // As a procedure view model saves its procedure on the vitals' event.
            TableRow procedure = vitals.GetEditableProcedures(eventId, "Airway");
            procedure["PRID"] = prid;
            procedure["EVENTID"] = eventId;
            procedure["DT"] = row["DT"];
            procedure["PROCEDURE"] = "Airway";
            procedure["FIELD3"] = "Suction";
            Assert.True(vitals.SaveVitals(procedure, "PR_PROCEDURES", "SQL_PR_PROCEDURES_ID", "SQL_PR_PROCEDURES_ID"));

            TableRow saved = vitals.GetEditableVitals(eventId, prid);
            Assert.Equal(88m, Convert.ToDecimal(saved["VS_HR"]));
            Assert.Equal(2m, Convert.ToDecimal(saved["BP_METHOD"]));
            Assert.Equal(0m, vitals.GetISCCTVAlue(StringDeclarations.IS_CCTCheck));
            Assert.Null(vitals.GetEditableVitals(eventId, prid + 1)["EVENTID"]);
            Activity activity = this.container.Resolve<IActivityLogService>().GetAllActivities(prid).Single();
            Assert.Equal(eventId, activity.EventId);
            Assert.Equal("88", activity.BasicVital.HeartRate.Split('.')[0]);
            Assert.Equal(15m, activity.BasicVital.Score);
            Assert.Equal("Airway", activity.Procedure.Name);
            Assert.Equal("Suction", activity.Procedure.Field3Value);
            Assert.Equal("Action:", activity.Procedure.Field3Label);
        }

        [Fact]
        public void MedicationGivenBeforeArrivalIsSavedAndListed()
        {
            decimal prid = this.NewChart("Poe", "D-5", 5m);
            IPatientChartMedsIVService meds = this.container.Resolve<IPatientChartMedsIVService>();

            // As PatientChartMedsIVController opens a new medication and PatientChartPtaMedsController saves it.
            TableRow row = meds.GetTableRow("PR_PRIOR_MEDS", new Dictionary<string, object> { { "PRID", prid }, { "MEDSEQ", meds.GetMaxSeqMeds(prid) + 1 } });
            row["PRID"] = prid;
            row["MEDICATION"] = "Aspirin";
            Assert.True(meds.SavePatientDetails(row, "SQL_PR_PRIOR_MEDS_ID", "PR_PRIOR_MEDS", "MEDSEQ"));

            PatientChartMedsIV given = meds.GetMedsDataASDataView(prid).Single();
            Assert.Equal("Aspirin", given.Medication);
            Assert.Equal(1m, meds.GetMaxSeqMeds(prid));
            Assert.Equal(new[] { "Aspirin" }, meds.GetMedsIVDetails(prid).Cast<PatientChartMedsIV>().Select(m => m.Medication));
            Assert.True(meds.DeleteTableRowBySqlMedsId(prid, given.MedSeq));
            Assert.Empty(meds.GetMedsDataASDataView(prid));
        }

        [Fact]
        public void SupportTicketIsTakenOnlyOnceTheServiceIsSetUp()
        {
            this.AddUser(5, "medic", "pw");
            User user = this.container.Resolve<IUserService>().GetAllUsers().Single();
            ISupportService support = this.container.Resolve<ISupportService>();
            var ticket = new Support
            {
                QuestionOrProblem = "The printer does not print.",
                EmailAddress = "medic@example.org",
                ContactOption = support.GetContactOptions().Single(o => o.Id == (int)PreferedContactOptions.Email)
            };

            Assert.False(support.SaveSupportTicket(user, ticket));
            this.Execute("INSERT INTO SERVICES (SERVICE_ID, NAME) VALUES (12, 'County EMS')");
            Assert.Equal(12m, support.ServiceId);
            Assert.True(support.SaveSupportTicket(user, ticket));
        }

        [Fact]
        public void UnitSettingsOfferTheServicesUnitsAndShifts()
        {
            this.Execute("INSERT INTO UNITS (UNIT_ID, UNIT_LOCAL_ID) VALUES (1, 'Medic 7')");
            this.Execute("INSERT INTO UNITS (UNIT_ID, UNIT_LOCAL_ID, HIDDEN) VALUES (2, 'Retired', 1)");
            this.Execute("INSERT INTO TB_PRSHIFT (ID, NAME) VALUES (3, 'Night')");
            IUnitSettingService settings = this.container.Resolve<IUnitSettingService>();

            Assert.Equal(new[] { "Medic 7" }, settings.GetAllUnits().Select(u => u.Display));
            Assert.Equal(1m, Convert.ToDecimal(settings.GetAllUnits().Single().Value));
            Assert.Equal(new[] { "Night" }, settings.GetAllShifts().Select(s => s.Display));
        }

        [Fact]
        public void AuthorizationsOfferTheMedicalConsultsOfTheChart()
        {
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            decimal other = this.NewChart("Roe", "D-4", 5m);
            this.database.CreateCommand("INSERT INTO PR_PROCEDURES (PRID, EVENTID, [PROCEDURE], FIELD1) VALUES (@PRID, 11, 'Medical Consult', 'Dr. Hale')").AddParameter("@PRID", System.Data.SqlDbType.Decimal, prid).AsNonQuery();
            this.database.CreateCommand("INSERT INTO PR_PROCEDURES (PRID, EVENTID, [PROCEDURE], FIELD1) VALUES (@PRID, 12, 'Airway', 'Suction')").AddParameter("@PRID", System.Data.SqlDbType.Decimal, prid).AsNonQuery();
            this.database.CreateCommand("INSERT INTO PR_PROCEDURES (PRID, EVENTID, [PROCEDURE], FIELD1) VALUES (@PRID, 13, 'Medical Consult', 'Dr. Moss')").AddParameter("@PRID", System.Data.SqlDbType.Decimal, other).AsNonQuery();
            ILookupService lookups = this.container.Resolve<ILookupService>();

            // As the procedure view models fill the authorization list of a procedure of the chart.
            LookupValue consult = lookups.GetFilteredLookupFor("AUTHORIZATION", prid).Single();
            Assert.Equal("Dr. Hale", consult.Display);
            Assert.Equal(11m, Convert.ToDecimal(consult.Value));
            Assert.Equal(2, lookups.GetFilteredLookupFor("AUTHORIZATION").Count());
            Assert.Empty(lookups.GetFilteredLookupFor("AUTHORIZATION", (object)null));
        }

        /// <summary>
        /// A user as the mobile server delivers it, its password encrypted as AuthenticationService
        /// compares it.
        /// </summary>
        private void AddUser(decimal userId, string userName, string password)
        {
            this.database.CreateCommand("INSERT INTO USERS (USER_ID, USERNAME, FNAME, LNAME, PASSWORD) VALUES (@ID, @NAME, 'Pat', 'Lee', @PASSWORD)")
                .AddParameter("@ID", System.Data.SqlDbType.Decimal, userId)
                .AddParameter("@NAME", System.Data.SqlDbType.NVarChar, userName)
                .AddParameter("@PASSWORD", System.Data.SqlDbType.NVarChar, Convert.ToBase64String(new tripleDES().Encrypt(password, false)))
                .AsNonQuery();
        }

        /// <summary>
        /// A new chart as the dispatch screen saves it through DispatchService.SaveChart.
        /// </summary>
        private decimal NewChart(string lastName, string dispatchId, decimal crew1)
        {
            IDispatchService dispatch = this.container.Resolve<IDispatchService>();
            TableRow ptMain = dispatch.GetTableRow("PT_MAIN");
            ptMain["LNAME"] = lastName;
            ptMain["FNAME"] = "Al";
            TableRow prMain = dispatch.PRMainDetails;
            prMain["DISPID"] = dispatchId;
            prMain["CREW1"] = crew1;
            prMain["DT_DISP"] = new DateTime(2024, 5, 1, 10, 0, 0);

            Assert.True(dispatch.SaveChart(prMain, dispatch.GetTableRow("PR_ADDRESS"), dispatch.GetTableRow("PR_ADDRESS"), ptMain));
            return Convert.ToDecimal(prMain["PRID"]);
        }

        private void Execute(string sql)
        {
            this.database.CreateCommand(sql).AsNonQuery();
        }
    }
}
