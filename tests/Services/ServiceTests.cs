/*
 * Drives the program's services and controllers against a real schema database, one test per
 * screen job. Each test seeds rows with SchemaDatabase.Execute or saves a chart through NewChart,
 * calls a service or controller method, then reads the result back through the services.
 * Controllers are mostly made with FormatterServices.GetUninitializedObject and given only the
 * private fields a method reads, set by reflection, so no constructor or window runs. Services
 * resolve from a Bootstrapper container filled by ServiceRegistrar, with this test's Database
 * registered as IDatabase. Dispose clears the user and patient category on FenveVoContext.Current
 * before the database goes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Funq;
using MDTComm;
using telviRo.Application;
using telviRo.Application.Controllers;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Services.Interfaces;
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
        /// <summary>
        /// Field initializers run before the constructor body, so the schema is built and
        /// DataContext.Current points at it before the container resolves any service.
        /// </summary>
        private readonly SchemaDatabase schema = new SchemaDatabase();
        private readonly Database database;
        private readonly Container container;

        public ServiceTests()
        {
            this.database = this.schema.Database;

            this.container = new Bootstrapper().Container;
            new ServiceRegistrar().RegisterDependencies(this.container);
            // Registered after ServiceRegistrar so every service resolving IDatabase gets this
            // test's database; SettingsRegistrar itself is not run.
            this.container.Register<IDatabase>(this.database);
        }

        public void Dispose()
        {
            // These are shared context values that tests set; they are reset so the next test
            // starts with no current user and no category.
            FenveVoContext.Current.CurrentUser = null;
            FenveVoContext.Current.PRCategory = null;
            this.schema.Dispose();
        }

        [Fact]
        public void LoginTakesTheUsersPasswordAndRefusesAnother()
        {
            // Users 5 and 6 get passwords stored through AddUser's encryption.
            this.AddUser(5, "medic", "s3cret");
            this.AddUser(6, "admin", "pw");
            // Privilege 9 goes to role 3 and role 3 to user 6 only; user 5 has no role, so only
            // user 6 should count as admin.
            this.schema.Execute("INSERT INTO SEC_PRIV (PRIV_ID, PRIV_NAME) VALUES (@p0, @p1)", 9m, "MDTModTB_S");
            this.schema.Execute("INSERT INTO SEC_ROLE_PRIV (ROLE_ID, PRIV_ID) VALUES (@p0, @p1)", 3m, 9m);
            this.schema.Execute("INSERT INTO SEC_ROLE_USER (ROLE_ID, USER_ID) VALUES (@p0, @p1)", 3m, 6m);

            User[] users = this.container.Resolve<IUserService>().GetAllUsers();
            User user = users.Single(u => u.UserName == "medic");
            IAuthenticationService authentication = this.container.Resolve<IAuthenticationService>();
            IAuthorizationService authorization = this.container.Resolve<IAuthorizationService>();

            // Validate must accept the plain text AddUser encrypted and refuse one that differs by
            // a single character.
            Assert.True(authentication.Validate(user, "s3cret"));
            Assert.False(authentication.Validate(user, "secret"));
            Assert.False(authorization.IsAdmin(user));
            Assert.True(authorization.IsAdmin(users.Single(u => u.UserName == "admin")));
        }

        [Fact]
        public void NewChartIsSavedEditedAndListedForItsCrew()
        {
            // Two charts on different dispatch ids and crews; only the first has CREW1 5, the user
            // whose chart list is checked at the end.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            this.NewChart("Roe", "D-4", 6m);
            IChartService charts = this.container.Resolve<IChartService>();
            IDispatchService dispatch = this.container.Resolve<IDispatchService>();

            // True for a dispatch id already in PR_MAIN, false for one never saved.
            Assert.True(dispatch.GetDispatchDetailsFromPRMain("D-3"));
            Assert.False(dispatch.GetDispatchDetailsFromPRMain("D-9"));

            // Read by PRID; the row still holds the DISPID NewChart saved.
            TableRow prMain = charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", prid } });
            Assert.Equal("D-3", prMain["DISPID"]);
            prMain["CC"] = "Chest pain";
            prMain["SERVICE_ID"] = 12m;
            prMain["CATEGORY"] = 4m;
            // As the times screen saves the arrival, at-patient, transport-to-scene and at-landing times.
            string[] times = { "DT_ARRIVE", "DT_ATPT", "DT_TRANS_SCENE", "DT_DESCENT" };
            // All four times get the same value, so one comparison below covers each.
            foreach (string time in times)
                prMain[time] = new DateTime(2024, 5, 1, 10, 12, 0);
            // The first save names the identity column and succeeds; the second, with a blank
            // identity column name, must return false rather than throw.
            Assert.True(charts.SaveTableRow(prMain, "PR_MAIN", "SQL_PR_MAIN_ID", string.Empty));
            Assert.False(charts.SaveTableRow(prMain, "PR_MAIN", " ", null));
            // Reread from the database to show all four times came back unchanged.
            TableRow timed = charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", prid } });
            Assert.All(times, time => Assert.Equal(new DateTime(2024, 5, 1, 10, 12, 0), timed[time]));
            // A PRID with no row still yields a TableRow, whose PRID reads null.
            Assert.Null(charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", 999m } })["PRID"]);

            // The chart's patient category, from the categories the start loads: it hides the cardiac
            // page (ChartViewModel) and shows the anatomic location (CCSCHPIController), which also
            // gives the chart the category's ALS assessment when the service bills by category, and
            // shows the rule-out diagnosis for an ALS one.
            this.schema.Execute("INSERT INTO TB_PRCATEGORY (ID, NAME, SHOW_CARDIAC, SHOW_ANALOC) VALUES (@p0, @p1, @p2, @p3)", 4m, "Trauma", 0m, 1m);
            // Service 12 bills category 4 with ALS assessment 3, matching the SERVICE_ID 12 and
            // CATEGORY 4 saved on the chart; the expected 3 on PR_MAIN below comes from this row.
            this.schema.Execute("INSERT INTO SERVICES_BILLING_PTCATEGORIES (SERVICE_ID, CATEGORY_ID, ALS_ASSESS) VALUES (@p0, @p1, @p2)", 12m, 4m, 3m);
            // The SERVICES_BILLING row the controller is handed below, with ALS_ASSESS set to 1.
            this.schema.Execute("INSERT INTO SERVICES_BILLING (ALS_ASSESS) VALUES (@p0)", 1m);
            // Empty criteria return every category row; category 4 has SHOW_CARDIAC 0 and
            // SHOW_ANALOC 1.
            FenveVoContext.Current.PRCategory = this.container.Resolve<telviRo.Data.Gateways.Interfaces.ILookupGateway>().GetDataTable("TB_PRCATEGORY", new Dictionary<string, object>());
            // Page 3.3 is the only page the view model holds, so it is the one whose visibility is
            // set.
            var cardiac = new Page { PageId = "3.3" };
            var chart = (ChartViewModel)FormatterServices.GetUninitializedObject(typeof(ChartViewModel));
            // pageGroups is a private field; the uninitialized view model gets one group holding
            // that page.
            typeof(ChartViewModel).GetField("pageGroups", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(chart, new ObservableCollection<PageGroup> { new PageGroup { Pages = new ObservableCollection<Page> { cardiac } } });
            var pages = new Dictionary<string, TableRow> { { "PR_MAIN", timed }, { "PT_MAIN", charts.GetTableRow("PT_MAIN", new Dictionary<string, object> { { "PTID", timed["PTID"] } }) }, { "TB_DATAPOINTS", charts.GetTableRow("TB_DATAPOINTS", new Dictionary<string, object>()) } };
            // The first argument lets every page through, so category 4's SHOW_CARDIAC of 0 alone
            // decides that the cardiac page ends hidden.
            typeof(ChartViewModel).GetMethod("SetPageVisibilityPageLabel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { (Func<string, bool>)(p => true), chart, pages });
            Assert.False(cardiac.IsVisibleByConfiguration);
            ICCSCHPIService ccschpi = this.container.Resolve<ICCSCHPIService>();
            // Built with only the CCSCHPI service; its model field is set next by reflection.
            var complaint = new CCSCHPIController(null, ccschpi, null, null, null, null, null);
            var page = new CCSCHPIViewModel();
            // The controller's tables hold the saved run record, the datapoints row and the
            // billing row.
            complaint.tables = new Dictionary<string, TableRow> { { "PR_MAIN", timed }, { "TB_DATAPOINTS", pages["TB_DATAPOINTS"] }, { "SERVICES_BILLING", ccschpi.GetTableRow("SERVICES_BILLING", new Dictionary<string, object>()) } };
            typeof(CCSCHPIController).GetField("model", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(complaint, page);
            // Takes the ALS assessment into the run record and sets the rule-out flag on the
            // model.
            typeof(CCSCHPIController).GetMethod("SetALSAssessmentAndRuleOutDiagnosis", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(complaint, null);
            Assert.True(complaint.iSVisibleAnatomy(complaint.tables));
            // Category 4 with service 12 gives assessment 3, written on the same row object the
            // controller holds.
            Assert.Equal(3m, timed["ALS_ASSESSMENT"]);
            Assert.True(page.ISVISIBLERULEOUT);

            // The patient records list of a crew member without the right to read all charts.
            FenveVoContext.Current.CurrentUser = new User { UserId = 5m };
            // No role rows exist in this test, so user 5 sees only the chart whose CREW1 is 5; the
            // second chart's crew is 6.
            Chart listed = charts.GetCharts.Single();
            Assert.Equal(prid, listed.ChartId);
            // The listed name is last name, a comma and a space, then the first name NewChart
            // sets.
            Assert.Equal("Doe, Al", listed.PatientName);
            Assert.Equal("Chest pain", listed.Complaint);
            Assert.Equal("D-3", listed.DispatchId);
        }

        [Fact]
        public void TemplateDefaultsReplaceFilledValuesAndPassOverTablesTheChartDidNotLoad()
        {
            // As ChartController applies a template's defaults to a chart shown as a template
            // (IsFullChart false), whose template also fills the cardiac arrest page.
            TableRow prMain = new TableRow("PR_MAIN");
            // A bare PR_MAIN row, never read from the database, holding a typed complaint.
            prMain["CC"] = "Chest pain";
            var chart = (ChartViewModel)FormatterServices.GetUninitializedObject(typeof(ChartViewModel));
            // The view model is uninitialized; only its chart details and default columns are set.
            chart.ChartDetails = new ChartDetails { PRID = 5m };
            // One default for a table the chart loaded and one for PR_CARDIAC_ARREST, which the
            // tables passed below do not hold.
            chart.DefaultValueColumns = new List<DefaultValueColumn>
            {
                new DefaultValueColumn { TableName = "PR_MAIN", ColumnName = "CC", DefaultValue = "Fall" },
                new DefaultValueColumn { TableName = "PR_CARDIAC_ARREST", ColumnName = "WITNESSED", DefaultValue = "1" }
            };
            // Only PR_MAIN is passed, so the cardiac arrest default must be passed over without
            // throwing; the second argument is null.
            typeof(ChartViewModel).GetMethod("SetDefaultValuesInThread", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(chart, new object[] { new Dictionary<string, TableRow> { { "PR_MAIN", prMain } }, null });

            // The default replaces the complaint already typed, and the row is flagged as holding
            // defaults.
            Assert.Equal("Fall", prMain["CC"]);
            Assert.True(prMain.HasDefaultValue);
        }

        [Fact]
        public void AssociatedPatientIsAddedWithTheRelationshipBothWays()
        {
            // Both charts are for the same name and dispatch; the second is the added patient.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            decimal added = this.NewChart("Doe", "D-3", 5m);
            IChartService charts = this.container.Resolve<IChartService>();
            // Types pair through REVERSED: 1 (Parent) reverses to 2 (Child) and 2 back to 1.
            this.schema.Execute("INSERT INTO TB_PT_RELATIVES (ID, NAME, REVERSED) VALUES (@p0, @p1, @p2)", 1m, "Parent", 2m);
            this.schema.Execute("INSERT INTO TB_PT_RELATIVES (ID, NAME, REVERSED) VALUES (@p0, @p1, @p2)", 2m, "Child", 1m);

            // As AssociatedPatientsController opens the added patient's chart from the first one's
            // details and the relationship picked by name (the added patient is the first's parent).
            var byName = new Dictionary<string, object> { { "NAME", "Parent" } };
            // The first chart's PRID and PTID, and the relationship id found by name, 1 for
            // Parent.
            var dispatch = new DispatchDetails { PRID = prid, PTID = charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", prid } })["PTID"].GetDecimal(),
                RelationshipId = this.container.Resolve<IAssociatedPatientsService>().GetTableRow("TB_PT_RELATIVES", byName)["ID"].GetDecimal() };

            // As ChartController, once the new chart's run record is saved, stores the relationship
            // both ways: its patient's side takes the reverse, the first patient's side the type.
            var controller = (ChartController)FormatterServices.GetUninitializedObject(typeof(ChartController));
            // The fields ChartController saves through are declared on its base type, so they are
            // looked up there.
            Type dynamicChart = typeof(ChartController).BaseType;
            var tables = new Dictionary<string, TableRow> { { "PR_MAIN", charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", added } }) } };
            // The added chart's run record, the chart service and a lock object are the only
            // fields set.
            var fields = new Dictionary<string, object> { { "chartService", charts }, { "tables", tables }, { "TablesLockObject", new object() } };
            fields.ForEach(f => dynamicChart.GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // ConvertToChart is static; it turns the dispatch details into the ChartDetails the
            // base type keeps.
            object details = typeof(ChartController).GetMethod("ConvertToChart", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { dispatch });
            dynamicChart.GetProperty("ChartDetails", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, details);
            // Writes the relationship rows for both patients from the ChartDetails just set.
            typeof(ChartController).GetMethod("FillRelativeInformation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);

            IPatientInformationService patients = this.container.Resolve<IPatientInformationService>();
            // The added patient's side takes the reverse of Parent, which is Child.
            Assert.Equal("Child", patients.GetRelativeInformation(added).Single().Relationship);
            PatientDetails parent = patients.GetRelativeInformation(prid).Single();
            // The first patient's side holds the picked type, Parent, with its reverse id 2.
            Assert.Equal(new object[] { "Parent", 2m }, new object[] { parent.Relationship, parent.ReversedRelationship });
        }

        [Fact]
        public void VitalsAndTheirProcedureAreSavedAsOneLoggedEvent()
        {
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            IVitalService vitals = this.container.Resolve<IVitalService>();

            // As VitalController loads a new event and saves it.
            TableRow row = vitals.GetEditableVitals(0);
            // A blank row from GetEditableVitals(0) is given the chart and event time before
            // AcceptChanges, so the vitals set after it are its pending edits.
            row["PRID"] = prid;
            row["DT"] = new DateTime(2024, 5, 1, 10, 30, 0);
            row.AcceptChanges();
            row["VS_HR"] = 88m;
            row["VS_ETCO2"] = "35";
            row["BP_METHOD"] = 2m;
            row["GCS_E"] = 4m;
            row["GCS_V"] = 5m;
            row["GCS_M"] = 6m;
            // The first save names SQL_PR_VITALS_ID as identity twice; the new id is written into
            // the row.
            Assert.True(vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID", "SQL_PR_VITALS_ID"));
            // The new row's own id becomes its EVENTID, which the second save stores on the same
            // event.
            decimal eventId = Convert.ToDecimal(row["SQL_PR_VITALS_ID"]);
            row["EVENTID"] = eventId;
            Assert.True(vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID"));

            // The vitals window offers the procedures by the names it opens their forms by; a
            // procedure hidden by staff is left out when the chart hides fields by staff.
            this.schema.Execute("INSERT INTO TB_PRPROCEDURES (ID, NAME, HIDE_BY_STAFF) VALUES (@p0, @p1, @p2)", 31m, "Airway", 0m);
            // Procedure 31 is never hidden by staff, procedure 32 is.
            this.schema.Execute("INSERT INTO TB_PRPROCEDURES (ID, NAME, HIDE_BY_STAFF) VALUES (@p0, @p1, @p2)", 32m, "Critical Care", 1m);
            // With hiding by staff off both are offered by name; with it on only Airway remains.
            Assert.Equal(new object[] { "Airway", "Critical Care" }, vitals.GetProcedures(prid, false).Select(p => p.Value));
            Assert.Equal("Airway", vitals.GetProcedures(prid, true).Single().Value);

            // As a procedure view model saves its procedure on the vitals' event.
            TableRow procedure = vitals.GetEditableProcedures(eventId, "Airway");
            // The procedure row takes the event's chart, id and time so it joins the vitals in the
            // log.
            procedure["PRID"] = prid;
            procedure["EVENTID"] = eventId;
            procedure["DT"] = row["DT"];
            procedure["PROCEDURE"] = "Airway";
            procedure["FIELD3"] = "Suction";
            // Saved with its own identity column into PR_PROCEDURES on the same event.
            Assert.True(vitals.SaveVitals(procedure, "PR_PROCEDURES", "SQL_PR_PROCEDURES_ID", "SQL_PR_PROCEDURES_ID"));

            // Reopened by event id and chart.
            TableRow saved = vitals.GetEditableVitals(eventId, prid);
            Assert.Equal(88m, Convert.ToDecimal(saved["VS_HR"]));
            Assert.Equal(2m, Convert.ToDecimal(saved["BP_METHOD"]));
            // With nothing stored for the CCT check, the value reads 0.
            Assert.Equal(0m, vitals.GetISCCTVAlue(StringDeclarations.IS_CCTCheck));
            // The same event id under another PRID finds no row, so EVENTID reads null.
            Assert.Null(vitals.GetEditableVitals(eventId, prid + 1)["EVENTID"]);
            // One event carries the vitals and the procedure, so the log holds exactly one
            // activity.
            Activity activity = this.container.Resolve<IActivityLogService>().GetAllActivities(prid).Single();
            Assert.Equal(eventId, activity.EventId);
            // The heart rate comes back as text that may carry decimals; only the part before the
            // point is compared.
            Assert.Equal("88", activity.BasicVital.HeartRate.Split('.')[0]);
            // The score is the GCS total: 4 + 5 + 6 = 15.
            Assert.Equal(15m, activity.BasicVital.Score);
            // ETCO2 was typed as text 35 and is shown as typed.
            Assert.Equal("35", activity.AdvancedVital.CO2ET);
            Assert.Equal("Airway", activity.Procedure.Name);
            Assert.Equal("Suction", activity.Procedure.Field3Value);
            // The label of an Airway procedure's third field.
            Assert.Equal("Action:", activity.Procedure.Field3Label);
        }

        [Fact]
        public void QuickActionProceduresReopenByTheirFormsNamesAndAreDeletedWithTheirRows()
        {
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            IVitalService vitals = this.container.Resolve<IVitalService>();
            IActivityLogService log = this.container.Resolve<IActivityLogService>();
            // Five categories, each saved on its own event one minute apart, so the log lists them
            // in this order.
            string[] categories = { "Hosp. Notify", "Cardiac", "Initiate IV", "Drain", "Childbirth" };
            for (int i = 0; i < categories.Length; i++)
            {
                // As QuickActionController saves a tap under its button's category, and the form
                // of that procedure its linked rows.
                TableRow row = vitals.GetEditableVitals(0);
                // Each event gets its own vitals row and its own id as EVENTID, as in the vitals
                // test.
                row["PRID"] = prid;
                row["DT"] = new DateTime(2024, 5, 1, 10, i, 0);
                vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID", "SQL_PR_VITALS_ID");
                decimal eventId = Convert.ToDecimal(row["SQL_PR_VITALS_ID"]);
                row["EVENTID"] = eventId;
                vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID");
                // The procedure row is written directly under the category name.
                this.schema.Execute("INSERT INTO PR_PROCEDURES (PRID, EVENTID, [PROCEDURE]) VALUES (@p0, @p1, @p2)", prid, eventId, categories[i]);
                // The first event gets a registry candidate row, the other four a complication,
                // each with value 4.
                this.schema.Execute(i == 0 ? "INSERT INTO PR_REGISTRY_CANDIDATE (PRID, EVENTID, ID) VALUES (@p0, @p1, @p2)"
                                    : "INSERT INTO PR_PROC_COMPLICATIONS (PRID, EVENTID, COMPLICATION) VALUES (@p0, @p1, @p2)", prid, eventId, 4m);
                // Only the fifth, the childbirth, gets a fetal assessment with DTR 1 and
                // variability 2.
                if (i == 4)
                    this.schema.Execute("INSERT INTO PR_FETAL_ASSESSMENT (PRID, EVENTID, DTR, VARIABILITY) VALUES (@p0, @p1, @p2, @p3)", prid, eventId, 1m, 2m);
            }
            // Code rows naming those two ids, so the log can show their names.
            this.schema.Execute("INSERT INTO TB_CHILDBIRTHDTR (ID, NAME) VALUES (@p0, @p1)", 1m, "Brisk");
            this.schema.Execute("INSERT INTO TB_CHILDBIRTHVARIABILITY (ID, NAME) VALUES (@p0, @p1)", 2m, "Moderate");

            // The activity log opens an entry in the vitals window by its name, which VitalController
            // looks up among the names the procedure forms save under.
            Activity[] logged = log.GetAllActivities(prid).ToArray();
            // Each entry's name must equal the name its procedure form saves under, in event
            // order.
            Assert.Equal(new[] { StringDeclarations.HospitalNotify, StringDeclarations.Cardiac, StringDeclarations.InitiateIV, StringDeclarations.Drain, StringDeclarations.Childbirth },
                logged.Select(a => a.Procedure.Name));
            // The hospital notify entry labels its third field Method:.
            Assert.Equal("Method:", logged[0].Procedure.Field3Label);
            // The childbirth shows its fetal assessment.
            Assert.Equal(new[] { "Brisk", "Moderate" }, new[] { logged[4].Procedure.ChildBirthDTRValue, logged[4].Procedure.ChildBirthVariabilityValue });

            // Deleting each entry must also remove its linked rows; all four tables end empty.
            foreach (Activity activity in logged)
                log.DeleteActivity(activity);
            Assert.All(new[] { "PR_REGISTRY_CANDIDATE", "PR_PROC_COMPLICATIONS", "PR_FETAL_ASSESSMENT", "PR_PROCEDURES" },
                table => Assert.Equal(0, this.database.CreateCommand("SELECT * FROM " + table).AsDataTable().Rows.Count));
        }

        [Fact]
        public void WastedMedicationQuickActionSavesItsDoseAndUnit()
        {
            // A chart and the quick action service; the current user is cleared again in Dispose.
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            IQuickActionService quick = this.container.Resolve<IQuickActionService>();
            FenveVoContext.Current.CurrentUser = new User { UserId = 5m };

            // As QuickActionController saves a tap of a wasted medication button, whose procedure
            // info holds the dose and its unit.
            var controller = (QuickActionController)FormatterServices.GetUninitializedObject(typeof(QuickActionController));
            // The controller is uninitialized; its tables are blank rows of the three tables a
            // quick action writes.
            var tables = new Dictionary<string, TableRow>();
            // Empty criteria give a blank row of each table.
            foreach (string table in new[] { "PR_VITALS", "PR_PROCEDURES", "PR_PROC_COMPLICATIONS" })
                tables[table] = quick.GetTableRow(table, new Dictionary<string, object>());
            // Empty lookups and procedure-table map; the chart details carry only the chart's
            // PRID.
            var fields = new Dictionary<string, object> { { "Tables", tables }, { "Lookups", new Dictionary<string, ObservableCollection<object>>() }, { "ProceduresTables", new Dictionary<string, string[]>() },
                { "quickActionService", quick }, { "chartDetails", new ChartDetails { PRID = prid } } };
            // Every key names a private field of QuickActionController.
            fields.ForEach(f => typeof(QuickActionController).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            try
            {
                // ProcedureInfo split on | gives empty, empty, 2.5, 3, empty; the assertion below
                // finds 2.5 in FIELD1 and 3 in FIELD6.
                controller.SaveProcedure(new QuickActionButton { ButtonType = 1, ProcedureCategory = StringDeclarations.WastedMedication, ProcedureAction = "7", ProcedureInfo = "||2.5|3|" });
            }
            finally
            {
                // CommentGenerator.Lookups is static and shared, so it is reset whether or not the
                // save throws.
                CommentGenerator.Lookups = null;
            }

            // Read back by chart; the quick action wrote one procedure row.
            TableRow saved = quick.GetTableRow("PR_PROCEDURES", new Dictionary<string, object> { { "PRID", prid } });
            // The category is stored under the display name checked here, dose and unit as text.
            Assert.Equal(new object[] { "Wasted Medication", "2.5", "3" }, new[] { "PROCEDURE", "FIELD1", "FIELD6" }.Select(c => saved[c]));
            // The save also writes a generated comment.
            Assert.False(string.IsNullOrEmpty(saved["COMMENTS"].ToSafeString()));
        }

        [Fact]
        public void NewbornsApgarScoreIsSavedJoinedAndReopenedWithItsParts()
        {
            // As the neonatal APGAR popup saves a new score and opens it again from the list.
            IPatientInformationService patients = this.container.Resolve<IPatientInformationService>();
            // A null id opens a blank APGAR row.
            TableRow score = patients.GetEditableNeonatalApgarDetails(null);
            // Only pulse and appearance are scored; the other three parts stay null.
            score["PTID"] = 4m;
            score["PULSE"] = 2m;
            score["APPEARANCE"] = 1m;
            // PT_NEO_ROWID is passed both as identity column and as key.
            Assert.True(patients.SavePatientDetails(score, "PT_NEO_ROWID", "PT_NEO_APGAR", "PT_NEO_ROWID"));
            PatientNeonatalApgar listed = patients.GetNeonatalApgarInformation(4m).Single();
            // Listed as the parts joined with commas: pulse 2 first, appearance 1 last, the three
            // unset ones empty.
            Assert.Equal("2,,,,1", listed.Apgar);
            // Reopened by the row id the list gives.
            TableRow reopened = patients.GetEditableNeonatalApgarDetails(listed.NeonatalApgarRowId);
            // The set parts come back as decimals and the unset respiration as null.
            Assert.Equal(new object[] { 2m, null, 1m }, new[] { "PULSE", "RESPIRATION", "APPEARANCE" }.Select(c => reopened[c]));
        }

        [Fact]
        public void MedicationGivenBeforeArrivalIsSavedAndListed()
        {
            // A chart with no prior medications yet, so its highest sequence starts out at none.
            decimal prid = this.NewChart("Poe", "D-5", 5m);
            IPatientChartMedsIVService meds = this.container.Resolve<IPatientChartMedsIVService>();

            // As PatientChartMedsIVController opens a new medication and PatientChartPtaMedsController saves it.
            TableRow row = meds.GetTableRow("PR_PRIOR_MEDS", new Dictionary<string, object> { { "PRID", prid }, { "MEDSEQ", meds.GetMaxSeqMeds(prid) + 1 } });
            // The row was opened by chart and the next sequence, max + 1; with no medication yet
            // this is 1, as checked below.
            row["PRID"] = prid;
            row["MEDICATION"] = "Aspirin";
            // MEDSEQ is passed as the key column.
            Assert.True(meds.SavePatientDetails(row, "SQL_PR_PRIOR_MEDS_ID", "PR_PRIOR_MEDS", "MEDSEQ"));

            // One medication listed, carrying its name and sequence.
            PatientChartMedsIV given = meds.GetMedsDataASDataView(prid).Single();
            Assert.Equal("Aspirin", given.Medication);
            // After one save the highest sequence is 1.
            Assert.Equal(1m, meds.GetMaxSeqMeds(prid));
            Assert.Equal(new[] { "Aspirin" }, meds.GetMedsIVDetails(prid).Cast<PatientChartMedsIV>().Select(m => m.Medication));
            // Deleting by the listed sequence removes it, and the list is empty again.
            Assert.True(meds.DeleteTableRowBySqlMedsId(prid, given.MedSeq));
            Assert.Empty(meds.GetMedsDataASDataView(prid));
        }

        [Fact]
        public void ImpressionsPickedInTheGridBoxAreSavedWithTheirRanksAndReadBack()
        {
            // Impression codes 1 to 4 are inserted in the order of names.
            decimal prid = this.NewChart("Roe", "D-9", 5m);
            string[] names = { "Chest pain", "Dyspnea", "Fever", "Syncope" };
            // i + 1m makes the code a decimal, as the schema's numeric columns hold it.
            for (int i = 0; i < names.Length; i++)
                this.schema.Execute("INSERT INTO TB_PRIMPRESSION (ID, NAME) VALUES (@p0, @p1)", i + 1m, names[i]);
            // The same service saves the impressions below.
            IChartService charts = this.container.Resolve<IChartService>();

            // As LoadTable hangs the impressions on the row (GRIDBOXTABLE) and the grid box's check
            // boxes set their flags and hand the row the list again, which starts the page's save.
            MultiSelectionTable[] choices = charts.GetTableRecord("PR_IMPRESSION", prid, "TB_PRIMPRESSION").ToArray();
            // One choice per impression code, with no flags set.
            TableRow row = charts.GetTableRow("PR_IMPRESSION", new Dictionary<string, object> { { "PRID", prid } });
            // The choices hang on the row under GRIDBOXTABLE, the column the grid box binds to.
            row.Add<object>("GRIDBOXTABLE", choices);
            var changed = new List<string>();
            // Records property changes so the test can check which column the new list raises.
            row.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // Chest pain is primary, dyspnea secondary, fever other; syncope stays unpicked.
            choices[0].Primary = 1;
            choices[1].Secondary = 1;
            choices[2].Other = 1;
            // A new array holding the same choices is handed back, as the grid box's check boxes
            // do.
            new TableDynamicModel(row).SetValue("GRIDBOXTABLE", choices.ToArray());
            // Exactly one change, for GRIDBOXTABLE, which is what starts the page's save.
            Assert.Equal(new[] { "GRIDBOXTABLE" }, changed);

            // ComplaintHistoryController's save of the grid tables of the impression and injury pages.
            var controller = new ComplaintHistoryController();
            // Only its tables, chart service and chart details are set on the controller.
            var fields = new Dictionary<string, object> { { "tables", new Dictionary<string, TableRow> { { "PR_IMPRESSION", row } } }, { "chartService", charts }, { "chartDetails", new ChartDetails { PRID = prid } } };
            fields.ForEach(f => typeof(ComplaintHistoryController).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // The definition names the table, its alias and the lookup whose codes the choices
            // carry.
            var table = new DynamicTableDefinition { TableName = "PR_IMPRESSION", AliasName = "PR_IMPRESSION", Lookup = "TB_PRIMPRESSION" };
            // SaveDataTable has overloads; the parameter types pick the one taking a definition
            // and two column names.
            var saved = (IEnumerable<MultiSelectionTable>)typeof(ComplaintHistoryController).GetMethod("SaveDataTable", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(DynamicTableDefinition), typeof(string), typeof(string) }, null)
                .Invoke(controller, new object[] { table, "SQL_PR_IMPRESSION_ID", "SQL_PR_IMPRESSION_ID" });

            // The stored rows of the chart's impressions.
            var stored = charts.GetDataTable("PR_IMPRESSION", new Dictionary<string, object> { { "PRID", prid } }).Rows.Cast<System.Data.DataRow>();
            // Only picked codes are stored as CODE:RANK: code 1 rank 1 for primary, code 2 rank 2
            // for secondary, code 3 rank 99 for other; syncope gets no row.
            Assert.Equal(new[] { "1:1", "2:2", "3:99" }, stored.Select(r => r["CODE"] + ":" + r["RANK"]).OrderBy(r => r));
            // The returned list still holds every impression, in the order of names.
            Assert.Equal(names, saved.Select(c => c.Name));
            // Each flag list shows exactly one pick, at the position of its impression.
            Assert.Equal(new int?[] { 1, 0, 0, 0 }, saved.Select(c => c.Primary));
            Assert.Equal(new int?[] { 0, 1, 0, 0 }, saved.Select(c => c.Secondary));
            Assert.Equal(new int?[] { 0, 0, 1, 0 }, saved.Select(c => c.Other));
        }

        [Fact]
        public void BodyDiagramFindingsAreOfferedForTheirBodyPartSavedAndReadBack()
        {
            // A chart for the body diagram, burn, tube and fluid saves below.
            decimal prid = this.NewChart("Poe", "D-6", 5m);
            // Two findings for location 1; the second is marked EXAM_AREA S.
            this.schema.Execute("INSERT INTO TB_NEMSIS3_EXAM_VALUES (ID, NAME, LOCATION_ID) VALUES (@p0, @p1, @p2)", 31m, "Laceration", 1m);
            // Rash, marked S, is left out of the offered list, so only Laceration comes back.
            this.schema.Execute("INSERT INTO TB_NEMSIS3_EXAM_VALUES (ID, NAME, LOCATION_ID, EXAM_AREA) VALUES (@p0, @p1, @p2, @p3)", 32m, "Rash", 1m, "S");
            ISecondarySurveyService surveys = this.container.Resolve<ISecondarySurveyService>();
            var assessedOn = new DateTime(2024, 5, 1, 10, 20, 0);

            // The findings SecondarySurveyController offers for a body part (the skin's left out).
            FilteredLookupValue laceration = this.container.Resolve<ILookupService>().GetFilteredLookupFor("BODYASSESSMENT").Single();
            // Criteria holds the finding's location id, 1.
            Assert.Equal(1, Convert.ToInt32(laceration.Criteria));

            // As SaveBodyAssessmentDetails saves the finding picked for the head and its note.
            TableRow exam = surveys.GetEditableBodyAssessments(null);
            // Null opened a blank row; it takes the finding's id and location and the assessment
            // time.
            exam["PRID"] = prid;
            exam["EXAM_VALUE_ID"] = laceration.Value;
            exam["LOCATION_ID"] = Convert.ToInt32(laceration.Criteria);
            exam["ASSESS_DT"] = assessedOn;
            // Saved with its identity column; the fourth argument is empty.
            Assert.True(surveys.SaveAssessment(exam, "PR_EXAM", "SQL_PR_EXAM_ID", string.Empty));
            // The note row is opened blank too and saved for location 1.
            TableRow note = surveys.GetEditableBodyFindings(null);
            note["PRID"] = prid;
            note["EXAM_LOCATION_ID"] = 1;
            note["COMMENTS"] = "Scalp";
            note["ASSESS_DT"] = assessedOn;
            // Both rows share the assessment time.
            Assert.True(surveys.SaveAssessment(note, "PR_EXAM_FINDINGS", "SQL_PR_EXAM_FINDINGS_ID", string.Empty));

            // As PerformSpecificAction reads them back when the survey opens again, and the next
            // save first clears what the head held.
            FilteredLookupValue saved = surveys.GetBodyAssessments(prid).Single();
            // Read back as lookup values, showing the finding's name with its location.
            Assert.Equal("Laceration", saved.Display);
            Assert.Equal(1, Convert.ToInt32(saved.Criteria));
            // The note comes back with its location.
            AssessmentFindings findings = surveys.GetBodyFindings(prid).Single();
            Assert.Equal("Scalp", findings.Findings);
            Assert.Equal(1, Convert.ToInt32(findings.LocationId));
            // Deleting by chart and location 1 clears both lists, as the next save does before
            // writing.
            surveys.DeleteBodyAssessments(prid, 1m);
            surveys.DeleteBodyFindings(prid, 1m);
            Assert.Empty(surveys.GetBodyAssessments(prid));
            Assert.Empty(surveys.GetBodyFindings(prid));

            // As SecondarySurveyController saves the burn panel (TBSA, electrical, the CO typed),
            // the front annotations and a first-degree half of the head's front.
            TableRow burn = surveys.GetEditableBurnAssessment(prid);
            // The burn row is opened by chart.
            burn["PRID"] = prid;
            // A bool and doubles set here come back as stored numbers: true as 1, 4.5 as decimal
            // 4.5.
            burn["IS_TBSA"] = true;
            burn["TYPE"] = "E";
            burn["CO"] = "12 ppm";
            burn["HEAD_ANTERIOR"] = 4.5;
            Assert.True(surveys.SaveAssessment(burn, "PR_BURNS", "SQL_PR_BURNS_ID", string.Empty));
            // Each value is reread through a new GetEditableBurnAssessment call.
            Assert.Equal(new object[] { 1m, "E", "12 ppm", 4.5m }, new[] { "IS_TBSA", "TYPE", "CO", "HEAD_ANTERIOR" }.Select(c => surveys.GetEditableBurnAssessment(prid)[c]));
            // Null opens a blank annotation row.
            TableRow front = surveys.GetEditableRuleOf9Annotations(null);
            front["PRID"] = prid;
            front["TYPE"] = "A";
            // Annotation content is raw bytes and must come back byte for byte.
            front["CONTENTS"] = new byte[] { 1, 2 };
            Assert.True(surveys.SaveBodyAnnotations(front, "PR_BURNS_ANNOTATION", "SQL_PR_BURNS_ANNOTATION_ID", string.Empty));
            // Read by chart and TYPE A.
            Assert.Equal(new byte[] { 1, 2 }, surveys.GetTableRow("PR_BURNS_ANNOTATION", new Dictionary<string, object> { { "PRID", prid }, { "TYPE", "A" } })["CONTENTS"]);
            // A blank burn area row for exam area 1.
            TableRow area = surveys.GetEditableBurnExaminationDetails(null);
            area["PRID"] = prid;
            area["NEMSIS_EXAM_AREA"] = 1m;
            // BURN_TYPE set as an int comes back as decimal 1.
            area["BURN_TYPE"] = 1;
            area["TYPE"] = "A";
            area["BURN_PERCENTAGE"] = 4.5;
            Assert.True(surveys.SaveAssessment(area, "PR_EXAM_BURNS", "SQL_PR_EXAM_BURNS_ID", string.Empty));
            // Reopened by PRID.
            Assert.Equal(new object[] { 1m, "A", 4.5m }, new[] { "BURN_TYPE", "TYPE", "BURN_PERCENTAGE" }.Select(c => surveys.GetEditableBurnExaminationDetails(prid)[c]));

            // As DrainsTubesController saves the suction and hematuria picked for the chart.
            var byChart = new Dictionary<string, object> { { "PRID", prid } };
            // The tubes row is read by chart.
            TableRow tubes = surveys.GetTableRow("PR_TUBES", byChart);
            tubes["PRID"] = prid;
            // Every listed column is set to 2 and must read back as 2.
            string[] picked = { "NG_SUCTION", "OG_SUCTION", "CHEST_SUCTION_L", "CHEST_SUCTION_R", "HEMATURIA" };
            foreach (string column in picked)
                tubes[column] = 2m;
            // Saved with its identity column; the fourth argument is empty.
            Assert.True(surveys.SaveTableRow(tubes, "PR_TUBES", "SQL_PR_TUBES_ID", string.Empty));
            Assert.All(picked, column => Assert.Equal(2m, surveys.GetTableRow("PR_TUBES", byChart)[column]));

            // As FluidsController saves the amount and unit typed for an intake before arrival.
            IFluidsService fluids = this.container.Resolve<IFluidsService>();
            // The fluid row is keyed by chart, fluid id 3 and BEFORE_DURING 1; the same keys read
            // it back.
            var intake = new Dictionary<string, object> { { "PRID", prid }, { "ID", 3m }, { "BEFORE_DURING", 1 } };
            TableRow fluid = fluids.GetTableRow("PR_FLUIDS_V2", intake);
            fluid["PRID"] = prid;
            fluid["ID"] = 3m;
            // Both flags set as ints.
            fluid["INTAKE_OUTPUT"] = 1;
            fluid["BEFORE_DURING"] = 1;
            fluid["AMOUNT"] = "250";
            fluid["UNITS"] = "mL";
            // The fourth argument is null.
            Assert.True(fluids.SaveFluids(fluid, "PR_FLUIDS_V2", "SQL_PR_FLUIDS_V2_ID", null));
            // INTAKE_OUTPUT comes back as decimal 1; amount and unit stay text.
            Assert.Equal(new object[] { 1m, "250", "mL" }, new[] { "INTAKE_OUTPUT", "AMOUNT", "UNITS" }.Select(c => fluids.GetTableRow("PR_FLUIDS_V2", intake)[c]));
        }

        [Fact]
        public void LabListShowsTheAccessOfEachLabAndItsBloodGasAsTyped()
        {
            decimal prid = this.NewChart("Poe", "D-7", 5m);
            // Access code 2 with its name, inserted with its own named parameters.
            this.database.CreateCommand("INSERT INTO TB_LABS_ABG_ACCESS (ID, NAME) VALUES (@ID, @NAME)")
                .AddParameter("@ID", System.Data.SqlDbType.Decimal, 2m)
                .AddParameter("@NAME", System.Data.SqlDbType.NVarChar, "Radial")
                .AsNonQuery();
            // The lab form's service.
            IStandardLayoutService labs = this.container.Resolve<IStandardLayoutService>();

            // As the lab form saves a blood gas, and the labs list (PatientChartLabsController) shows it.
            TableRow lab = labs.GetTableRow("PR_LABS", new Dictionary<string, object> { { "PRID", prid } });
            // A lab row for the chart, before arrival, with access code 2.
            lab["PRID"] = prid;
            lab["PTA"] = 1m;
            lab["ABG_ACCESS"] = 2m;
            // pH and HCO3 are text and kept as typed, three decimals included.
            lab["PH"] = "7.35";
            lab["HCO3"] = "23.944";
            // The single-argument save overload.
            Assert.True(labs.SaveTableRow(lab));
            // The list controller reads the chart's labs when built, as the assertion right after
            // it shows; only chart details and the lab service are given.
            var list = new telviRo.Application.Controllers.PatientChartLabsController(new ChartDetails { PRID = prid }, null, null, null, labs);
            // The access shows as its name, not its code 2.
            Assert.Equal(new object[] { "Radial", "7.35", "23.944" }, new[] { "ACCESS", "PH", "HCO3" }.Select(c => list.CollectionLabs[0][c]));
        }

        [Fact]
        public void BloodGasCalculatedUnderACommaCultureIsStoredAsCalculated()
        {
            // A chart whose lab row the popup calculates on.
            decimal prid = this.NewChart("Poe", "D-8", 5m);
            IStandardLayoutService labs = this.container.Resolve<IStandardLayoutService>();
            TableRow lab = labs.GetTableRow("PR_LABS", new Dictionary<string, object> { { "PRID", prid } });
            lab["PRID"] = prid;
            // The view model is made without its window but can still raise changes.
            var form = ViewModelWithoutView<PatientChartLabViewModel>();
            // Its Tables model holds the lab row under PR_LABS.
            form.Tables = new DynamicModel();
            form.Tables.AddTableProperty("PR_LABS", lab);
            // The popup controller is uninitialized; it gets only its model and the Tables map it
            // calculates on.
            var popup = (PatientChartEnzymesPopupController)FormatterServices.GetUninitializedObject(typeof(PatientChartEnzymesPopupController));
            typeof(PatientChartEnzymesPopupController).GetField("model", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(popup, form);
            typeof(PatientChartEnzymesPopupController).GetField("Tables", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(popup, new Dictionary<string, TableRow> { { "PR_LABS", lab } });

            // As the lab form calculates HCO3 and then the base excess from the pCO2 and pH typed
            // by a crew whose Windows uses a decimal comma.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so pH is typed 7,4.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Worked number: 0.03 × 40 × 10^(7.4 − 6.1) = 1.2 × 10^1.3 ≈ 23.943, the HCO3
                // expected below.
                lab["PCO2"] = "40";
                lab["PH"] = "7,4";
                // HCO3 is calculated first; the base excess step uses it, so the order matters.
                popup.CalculateHydroCommand();
                // CalculateBeCommand is private, so it is invoked by reflection.
                typeof(PatientChartEnzymesPopupController).GetMethod("CalculateBeCommand", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(popup, null);
            }
            finally
            {
                // The thread's culture is restored whatever happens, since later tests on this
                // thread parse numbers.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            // Saved after the culture is back; the stored text keeps the comma form the
            // calculation wrote.
            Assert.True(labs.SaveTableRow(lab));
            TableRow saved = labs.GetTableRow("PR_LABS", new Dictionary<string, object> { { "PRID", prid } });
            // Both values are stored as text, with the comma.
            Assert.Equal(new object[] { "23,943", "-0,446" }, new[] { "HCO3", "BE" }.Select(c => saved[c]));
        }

        [Fact]
        public void MedicationEditedWithAHiddenDoseUnitAndRouteKeepsThem()
        {
            // A chart for one medication edited below.
            decimal prid = this.NewChart("Poe", "D-9", 5m);
            // Medication 7 with its name.
            this.schema.Execute("INSERT INTO TB_MEDS (ID, NAME) VALUES (@p0, @p1)", 7m, "Aspirin");
            // Unit 2 is hidden, unit 1 is not.
            this.schema.Execute("INSERT INTO TB_MEDS_DOSEUNIT (ID, NAME, HIDDEN) VALUES (@p0, @p1, @p2)", 1m, "mg", 0m);
            this.schema.Execute("INSERT INTO TB_MEDS_DOSEUNIT (ID, NAME, HIDDEN) VALUES (@p0, @p1, @p2)", 2m, "gr", 1m);
            // Route 4 is hidden, route 3 is not.
            this.schema.Execute("INSERT INTO TB_MEDS_ROUTE (ID, NAME, HIDDEN) VALUES (@p0, @p1, @p2)", 3m, "PO", 0m);
            this.schema.Execute("INSERT INTO TB_MEDS_ROUTE (ID, NAME, HIDDEN) VALUES (@p0, @p1, @p2)", 4m, "Rectal", 1m);
            IPMHXMedsAllergyService meds = this.container.Resolve<IPMHXMedsAllergyService>();
            // Stored for the chart with medication 7, the hidden unit 2 and the hidden route 4.
            Assert.True(meds.InsertMedsDetailsForExtendedLayout("Aspirin", 7m, 5m, 2m, prid, 4m));

            // As MedicationSearchController.ShowWindow opens the listed record: the hidden unit and
            // route are not offered, so none is selected and the ids the record holds are kept.
            Meds stored = meds.GetMedsDetailsForExtendedLayout(prid).Single();
            // The dialog model, made without its window, with the same medication and a dose of
            // 10.
            var dialog = ViewModelWithoutView<MedicationSearchViewModel>();
            dialog.IsMedsDropDownVisible = true;
            dialog.SelectedMedication = new Meds { Id = 7m, Name = "Aspirin" };
            dialog.SelectedDose = 10m;
            // The controller is uninitialized; its fields are set from the stored record.
            var search = (MedicationSearchController)FormatterServices.GetUninitializedObject(typeof(MedicationSearchController));
            // The record being edited, with the unit and route ids it held.
            var fields = new Dictionary<string, object> { { "medicationSearchViewModel", dialog }, { "pmhxMedsAllergyService", meds }, { "selectedMedicationRecord", stored }, { "doseUnit", stored.DoseUnit }, { "route", stored.Route } };
            fields.ForEach(f => typeof(MedicationSearchController).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(search, f.Value));
            // UpdateRecord is a callback; an empty one does nothing.
            search.UpdateRecord = () => { };

            // The crew changes the dose only and saves with Save and Add Another.
            typeof(MedicationSearchController).GetMethod("SaveAddAnotherCommand", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(search, new object[] { dialog });

            // Only the dose was changed; with no unit or route selected the record must keep gr
            // and Rectal.
            Meds saved = meds.GetMedsDetailsForExtendedLayout(prid).Single();
            // Unit and route are checked by name: the hidden gr and Rectal.
            Assert.Equal(new object[] { "Aspirin", 10m, "gr", "Rectal" }, new object[] { saved.MedName, saved.Dose, saved.DoseUnitName, saved.RouteName });
        }

        [Fact]
        public void ExtremitiesFindingsAreSavedAfterASaveThatFailed()
        {
            // A chart for the extremities findings.
            decimal prid = this.NewChart("Poe", "D-10", 5m);
            ISecondarySurveyService surveys = this.container.Resolve<ISecondarySurveyService>();
            // The controller is uninitialized; only its survey service and Tables map are set.
            var extremities = (ExtremitiesController)FormatterServices.GetUninitializedObject(typeof(ExtremitiesController));
            var tables = new Dictionary<string, TableRow>();
            typeof(ExtremitiesController).GetField("secondarySurveyService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(extremities, surveys);
            // The same map object is kept, so a row added to it later is seen by the next save.
            typeof(ExtremitiesController).GetField("Tables", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(extremities, tables);
            // SaveTableRowThread is private and called directly, on the test thread.
            MethodInfo save = typeof(ExtremitiesController).GetMethod("SaveTableRowThread", BindingFlags.Instance | BindingFlags.NonPublic);

            // A save thread that fails (here the findings row is not loaded yet) ends quietly, and
            // the next save of the findings still reaches the database.
            save.Invoke(extremities, new object[] { "PR_EXAM_EXTREMITIES_FINDINGS" });
            // The first save ran with no findings row in the map; it must return without an
            // exception escaping Invoke.
            TableRow findings = surveys.GetEditableBodyFindings(null);
            findings["PRID"] = prid;
            findings["COMMENTS"] = "Swollen left ankle";
            // The row is added to the map the controller already holds.
            tables["PR_EXAM_EXTREMITIES_FINDINGS"] = findings;
            // The second save finds the row and stores it.
            save.Invoke(extremities, new object[] { "PR_EXAM_EXTREMITIES_FINDINGS" });

            AssessmentFindings saved = surveys.GetBodyFindings(prid).Single();
            Assert.Equal("Swollen left ankle", saved.Findings);
            // The controller sets the location to 10 on the extremities findings; the test never
            // set it.
            Assert.Equal(10, Convert.ToInt32(saved.LocationId));
        }

        [Fact]
        public void BloodGasCalculationsKeepTheirMagnitudeWhereTheCommaIsTheDecimalSign()
        {
            // The culture is saved first and restored in finally.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // As the lab form (StandardLayoutController) calculates HCO3 from pCO2 and pH, then
                // the base excess from them, on a machine that writes 7,4 for 7.4.
                TableRow lab = this.container.Resolve<IStandardLayoutService>().GetTableRow("PR_LABS", new Dictionary<string, object>());
                // A blank lab row with pCO2 40 and pH 7,4 typed under de-DE.
                lab["PCO2"] = "40";
                lab["PH"] = "7,4";
                // The view model is made uninitialized; its tables are held in a private field of
                // its base type.
                var model = (PatientChartLabViewModel)FormatterServices.GetUninitializedObject(typeof(PatientChartLabViewModel));
                // An empty DynamicModel is placed there before PR_LABS is added.
                typeof(PatientChartLabViewModel).BaseType.GetField("tables", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, new DynamicModel());
                model.Tables.AddTableProperty("PR_LABS", lab);
                // The form controller is uninitialized; it gets its model and Tables.
                var form = (StandardLayoutController)FormatterServices.GetUninitializedObject(typeof(StandardLayoutController));
                typeof(StandardLayoutController).GetField("model", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, model);
                typeof(StandardLayoutController).GetField("Tables", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, new Dictionary<string, TableRow> { { "PR_LABS", lab } });

                // Same numbers as the popup test: 0.03 × 40 × 10^1.3 ≈ 23.943.
                form.CalculateHco3Command();
                // Under de-DE the value is text with a comma and the same magnitude.
                Assert.Equal("23,943", lab["HCO3"]);
                // The base excess uses the HCO3 just written, so it runs second.
                typeof(StandardLayoutController).GetMethod("CalculateBECommand", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                Assert.Equal("-0,446", lab["BE"]);
            }
            finally
            {
                // Restored even if an assertion fails.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ProtocolStepsOfAProtocolNoLongerOfferedAreDroppedWhenTheChartReopens()
        {
            // A chart with one saved protocol step.
            decimal prid = this.NewChart("Poe", "D-7", 5m);
            IProtocolService protocols = this.container.Resolve<IProtocolService>();
            Guid process = Guid.NewGuid();
            // Category 3, protocol 9, button 4 under a fresh process id at index 0; the model
            // below offers no protocols, so none holds protocol 9.
            this.database.CreateCommand("INSERT INTO PT_PROTOCOL_ACTION (PRID, PROTOCOL_CATEGORY_ID, PROTOCOL_ID, BUTTON_ID, DATETIME, PROCESSID, PROTOCOL_INDEX_IN_PROCESS) VALUES (@PRID, 3, 9, 4, @DT, @PROCESSID, 0)")
                .AddParameter("@PRID", System.Data.SqlDbType.Decimal, prid)
                .AddParameter("@DT", System.Data.SqlDbType.DateTime, new DateTime(2024, 5, 1, 10, 30, 0))
                .AddParameter("@PROCESSID", System.Data.SqlDbType.NVarChar, process.ToString())
                .AsNonQuery();

            // As ProtocolController restores the chart's saved steps when the service's protocols
            // no longer hold the one they were taken in: the chart opens on a new empty procedure.
            var model = new ProtocolControlViewModel { ProtocolCategories = new ObservableCollection<ProtocolCategoryViewModel>(), Procedures = new ObservableCollection<ProtocolProcedureViewModel>() };
            // Empty categories and procedures stand for a service that offers nothing.
            var controller = (ProtocolController)FormatterServices.GetUninitializedObject(typeof(ProtocolController));
            // The controller is uninitialized; only Model and the chart's saved steps are set.
            controller.Model = model;
            // The chart's steps as the controller reads them from the database.
            typeof(ProtocolController).GetField("allProceduresFromDataBase", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(controller, protocols.GetDataTable("PT_PROTOCOL_ACTION", new Dictionary<string, object> { { "PRID", prid } }));
            // Restores the saved steps against the offered protocols.
            typeof(ProtocolController).GetMethod("UpdateProtocolActionData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);

            // One procedure only, which is selected, has no protocols and does not reuse the saved
            // process id.
            ProtocolProcedureViewModel procedure = Assert.Single(model.Procedures);
            Assert.Same(procedure, model.SelectedProcedure);
            Assert.Empty(procedure.Protocols);
            Assert.NotEqual(process, procedure.ProcessId);
        }

        [Fact]
        public void SupportTicketIsTakenOnlyOnceTheServiceIsSetUp()
        {
            // The only user, so Single below picks it.
            this.AddUser(5, "medic", "pw");
            User user = this.container.Resolve<IUserService>().GetAllUsers().Single();
            ISupportService support = this.container.Resolve<ISupportService>();
            // A ticket to be contacted by email, with the option found by its enum id.
            var ticket = new Support
            {
                QuestionOrProblem = "The printer does not print.",
                EmailAddress = "medic@example.org",
                ContactOption = support.GetContactOptions().Single(o => o.Id == (int)PreferedContactOptions.Email)
            };

            // No SERVICES row yet, so the ticket is refused.
            Assert.False(support.SaveSupportTicket(user, ticket));
            // Service 12 now exists.
            this.schema.Execute("INSERT INTO SERVICES (SERVICE_ID, NAME) VALUES (@p0, @p1)", 12m, "County EMS");
            // ServiceId reads the new row, and the same ticket is then taken.
            Assert.Equal(12m, support.ServiceId);
            Assert.True(support.SaveSupportTicket(user, ticket));
        }

        [Fact]
        public void UnitSettingsOfferTheServicesUnitsAndShifts()
        {
            // Unit 1 is visible, unit 2 hidden.
            this.schema.Execute("INSERT INTO UNITS (UNIT_ID, UNIT_LOCAL_ID) VALUES (@p0, @p1)", 1m, "Medic 7");
            this.schema.Execute("INSERT INTO UNITS (UNIT_ID, UNIT_LOCAL_ID, HIDDEN) VALUES (@p0, @p1, @p2)", 2m, "Retired", 1m);
            // One shift, id 3.
            this.schema.Execute("INSERT INTO TB_PRSHIFT (ID, NAME) VALUES (@p0, @p1)", 3m, "Night");
            IUnitSettingService settings = this.container.Resolve<IUnitSettingService>();

            // The hidden unit is left out; the display is UNIT_LOCAL_ID.
            Assert.Equal(new[] { "Medic 7" }, settings.GetAllUnits().Select(u => u.Display));
            // The value is UNIT_ID.
            Assert.Equal(1m, Convert.ToDecimal(settings.GetAllUnits().Single().Value));
            Assert.Equal(new[] { "Night" }, settings.GetAllShifts().Select(s => s.Display));
        }

        [Fact]
        public void AuthorizationsOfferTheMedicalConsultsOfTheChart()
        {
            // Two charts; the second holds a consult that must not be offered for the first.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            decimal other = this.NewChart("Roe", "D-4", 5m);
            // FIELD1 holds the consult's name.
            const string procedure = "INSERT INTO PR_PROCEDURES (PRID, EVENTID, [PROCEDURE], FIELD1) VALUES (@p0, @p1, @p2, @p3)";
            // A consult and an airway on the first chart, events 11 and 12.
            this.schema.Execute(procedure, prid, 11m, "Medical Consult", "Dr. Hale");
            this.schema.Execute(procedure, prid, 12m, "Airway", "Suction");
            // A consult on the other chart, event 13.
            this.schema.Execute(procedure, other, 13m, "Medical Consult", "Dr. Moss");
            ILookupService lookups = this.container.Resolve<ILookupService>();

            // As the procedure view models fill the authorization list of a procedure of the chart.
            LookupValue consult = lookups.GetFilteredLookupFor("AUTHORIZATION", prid).Single();
            // Filtered by chart, only the first chart's consult: its name shown, its EVENTID 11 as
            // value.
            Assert.Equal("Dr. Hale", consult.Display);
            Assert.Equal(11m, Convert.ToDecimal(consult.Value));
            // Without a chart filter both consults are offered, never the airway.
            Assert.Equal(2, lookups.GetFilteredLookupFor("AUTHORIZATION").Count());
            // The cast picks the overload taking a criteria value, so a null chart gives an empty
            // list.
            Assert.Empty(lookups.GetFilteredLookupFor("AUTHORIZATION", (object)null));
        }

        [Fact]
        public void ChartFromACadCallKeepsItsTextColumnsAndPatientDetailsOpenByPrid()
        {
            decimal first = this.NewChart("Doe", "D-3", 5m);
            IDispatchService dispatch = this.container.Resolve<IDispatchService>();
            IPatientInformationService patients = this.container.Resolve<IPatientInformationService>();
            // A patient saved alone, with no chart, so the CAD chart's PTID and PRID differ later.
            TableRow lone = dispatch.GetTableRow("PT_MAIN");
            lone["LNAME"] = "Moe";
            // PTID is passed as the key column.
            Assert.True(patients.SavePatientDetails(lone, "SQL_PT_MAIN_ID", "PT_MAIN", "PTID"));

            // As ChartController and DispatchController fill a new chart from a CAD call.
            TableRow ptMain = dispatch.GetTableRow("PT_MAIN");
            // Text columns that must be kept as typed, leading zeros of the census tract included.
            ptMain["LNAME"] = "Roe";
            ptMain["WEIGHT_TYPE"] = "k";
            ptMain["HEIGHT_TYPE"] = "in";
            ptMain["CENSUS_TRACT"] = "0012.03";
            // PRMainDetails gives the blank run record the dispatch screen fills.
            TableRow prMain = dispatch.PRMainDetails;
            prMain["DISPID"] = "24-0117";
            // Lock level, GPS pairs, a lone comma for an empty destination and a zip all stay
            // text.
            prMain["LOCKLEVEL_LEVEL"] = "S";
            prMain["VEHCGPS"] = "39.78,-89.65";
            prMain["SCENEGPS"] = "39.80,-89.64";
            prMain["DESTGPS"] = ",";
            prMain["REF_ZIP"] = "02134";
            // SCENEGRID holds text; the facility lookup below is given it.
            prMain["SCENEGRID"] = "PR_GRIDREF4";
            prMain["UNIT_ID"] = 1m;
            // Unit 1 and response code 2, used by the dispatch page below.
            prMain["RESPONSE_CODE"] = 2m;
            // A CAD feed without EMD_CODE and REQUESTOR_NAME gives "" for both.
            prMain["EMD_CARD"] = "";
            prMain["REF_MD"] = "";
            // The injury time set with the rest of the run record.
            prMain["DT_INJURY"] = new DateTime(2024, 5, 1, 9, 50, 0);
            // REFREC 1 marks the referring address, which carries the zip.
            TableRow prAddressRef = dispatch.GetTableRow("PR_ADDRESS");
            prAddressRef["REFREC"] = 1;
            prAddressRef["REF_ZIP"] = "02134";
            // SaveChart writes the run record, both addresses and the patient, and puts the new
            // PRID into prMain.
            Assert.True(dispatch.SaveChart(prMain, prAddressRef, dispatch.GetTableRow("PR_ADDRESS"), ptMain));
            // The facilities recommended for the call's grid, as DispatchController reads them.
            this.schema.Execute("INSERT INTO TB_RECOMMENDED_FACILITY (ID, NAME, SCENEGRID, RECOMMENDED_HOSP_ID) VALUES (@p0, @p1, @p2, @p3)", 1m, "Trauma", 4m, 41m);
            // Built without its constructor, which would leave a handler on the shared CAD feed.
            var cad = FormatterServices.GetUninitializedObject(typeof(DispatchController));
            // GetRecommendedFacilities is an instance method; the controller is uninitialized so
            // no handler is added.
            var recommended = typeof(DispatchController).GetMethod("GetRecommendedFacilities", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(cad, new[] { prMain["SCENEGRID"] });
            // Saves the returned rows for this chart.
            dispatch.SaveRecommendedFacilities(prMain, (System.Data.DataTable)recommended);

            // The PRID SaveChart wrote into prMain.
            decimal prid = Convert.ToDecimal(prMain["PRID"]);
            IChartService charts = this.container.Resolve<IChartService>();
            TableRow saved = charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", prid } });
            // Every text column reads back as set; the empty EMD_CARD stays empty rather than
            // null.
            Assert.Equal(new object[] { "S", "39.78,-89.65", "39.80,-89.64", ",", "02134", "PR_GRIDREF4", "", new DateTime(2024, 5, 1, 9, 50, 0) },
                new[] { "LOCKLEVEL_LEVEL", "VEHCGPS", "SCENEGPS", "DESTGPS", "REF_ZIP", "SCENEGRID", "EMD_CARD", "DT_INJURY" }.Select(c => saved[c]));
            // Weight unit and census tract keep their text on the patient row.
            Assert.Equal(new object[] { "k", "0012.03" }, new[] { "WEIGHT_TYPE", "CENSUS_TRACT" }.Select(c => patients.GetEditablePatientDetails(Convert.ToDecimal(saved["PTID"]))[c]));
            // The grid's recommended hospital 41 was saved for the chart.
            Assert.Equal(41m, Convert.ToDecimal(this.database.CreateCommand("SELECT HOSP_ID FROM PR_RECOMMENDED_FACILITY WHERE PRID = @PRID").AddParameter("@PRID", System.Data.SqlDbType.Decimal, prid).AsScalar<object>()));

            // The chart's dispatch page (DispatchChartController) shows the response code for a unit
            // that asks for it, and an emergency code sets the modes to lights and siren (4).
            this.schema.Execute("INSERT INTO UNITS (UNIT_ID, RESPONSECODE) VALUES (@p0, @p1)", 1m, 1m);
            // Unit 1 asks for the response code, unit 2 does not.
            this.schema.Execute("INSERT INTO UNITS (UNIT_ID, RESPONSECODE) VALUES (@p0, @p1)", 2m, 0m);
            // Response code 2 is marked emergency.
            this.schema.Execute("INSERT INTO TB_PRRESPONSE_CODES (ID, NAME, EMERGENCY) VALUES (@p0, @p1, @p2)", 2m, "Emergent", 1m);
            // A new Messenger, not the shared default; the second argument is null.
            var page = new DispatchChartController(new telviRo.Framework.Messaging.Messenger(), null);
            // All members reached below are private instance members.
            const BindingFlags inPage = BindingFlags.Instance | BindingFlags.NonPublic;
            // Every unit row, for the visibility rule.
            var units = charts.GetDataTable("UNITS", new Dictionary<string, object>());
            // The visibility rule is a delegate held in a field, read out and called directly with
            // the tables and the units.
            var isVisibleResponse = (Func<Dictionary<string, TableRow>, System.Data.DataTable, bool>)typeof(DispatchChartController).GetField("isVisibleRespnse", inPage).GetValue(page);
            // The first chart's run record, moved to unit 2 in memory only; it is not saved.
            TableRow otherUnit = charts.GetTableRow("PR_MAIN", new Dictionary<string, object> { { "PRID", first } });
            otherUnit["UNIT_ID"] = 2m;
            // Unit 1 asks for the response code, so it is shown; unit 2 does not.
            Assert.True(isVisibleResponse(new Dictionary<string, TableRow> { { "PR_MAIN", saved } }, units));
            Assert.False(isVisibleResponse(new Dictionary<string, TableRow> { { "PR_MAIN", otherUnit } }, units));
            // As AttachEvent keeps the chart's tables and the response codes.
            typeof(DispatchChartController).GetField("Tables", inPage).SetValue(page, new Dictionary<string, TableRow> { { "PR_MAIN", saved } });
            // The response codes the page keeps, with code 2 marked emergency.
            typeof(DispatchChartController).GetField("tb_PrResponse", inPage).SetValue(page, charts.GetDataTable("TB_PRRESPONSE_CODES", new Dictionary<string, object>()));
            // The chart's RESPONSE_CODE is 2, the emergency code.
            typeof(DispatchChartController).GetMethod("GetChangesOnResponseSelection", inPage).Invoke(page, null);
            // Both modes become 4 on the saved row object.
            Assert.Equal(new[] { 4m, 4m }, new[] { "REC_MODE", "REF_MODE" }.Select(c => Convert.ToDecimal(saved[c])));

            // As ReferringReceivingController saves the referring address, the grids and the MCD.
            IReferringReceivingService referring = this.container.Resolve<IReferringReceivingService>();
            // Criteria by chart, shared by the reads below.
            var byChart = new Dictionary<string, object> { { "PRID", prid } };
            // The referring address is keyed by chart and REFREC 1.
            TableRow address = referring.GetTableRow("PR_ADDRESS", new Dictionary<string, object> { { "PRID", prid }, { "REFREC", 1 } });
            object[] typed = { 7m, "Apt 2", "MM 41", "Elm St", "0012.03", "555-0100" };
            // Each typed value goes to the column at the same position.
            string[] addressColumns = { "COMMON_ID", "APT_SUITE_ROOM", "MILE_POST_MAJOR_ROADWAY", "CROSS_STREET", "CENSUS_TRACT", "PHONE" };
            for (int i = 0; i < typed.Length; i++)
                address[addressColumns[i]] = typed[i];
            // The fourth argument is null.
            Assert.True(referring.SaveTableRow(address, "PR_ADDRESS", "SQL_PR_ADDRESS_ID", null));
            // The grid reference is saved on the run record through the referring service.
            saved["SCENEUSNG"] = "18SUJ23371065";
            Assert.True(referring.SaveTableRow(saved, "PR_MAIN", "SQL_PR_MAIN_ID", null));
            // The MCD row keyed by chart, with REFREC 1 and location code 5.
            TableRow mcd = referring.GetTableRow("PR_REFREC", byChart);
            mcd["PRID"] = prid;
            mcd["REFREC"] = 1;
            mcd["LOCATION_CODE"] = 5m;
            Assert.True(referring.SaveTableRow(mcd, "PR_REFREC", "SQL_PR_REFREC_ID", null));
            // Each address column reads back as typed.
            Assert.Equal(typed, addressColumns.Select(c => referring.GetTableRow("PR_ADDRESS", new Dictionary<string, object> { { "PRID", prid }, { "REFREC", 1 } })[c]));
            Assert.Equal("18SUJ23371065", referring.GetTableRow("PR_MAIN", byChart)["SCENEUSNG"]);
            // The MCD row is read back by chart alone.
            Assert.Equal(1m, referring.GetTableRow("PR_REFREC", byChart)["REFREC"]);

            // Patient details of this second chart, whose PTID differs from its PRID, open its own
            // run record, and saving them updates it.
            Assert.NotEqual(prid, Convert.ToDecimal(saved["PTID"]));
            // Patient details open by PRID and reach this chart's run record, not one whose id
            // equals its PTID.
            TableRow details = patients.GetEditablePatientDetailsPRMain(prid);
            Assert.Equal(prid, Convert.ToDecimal(details["PRID"]));
            details["CC"] = "Fall";
            // PRID is passed as the key column, so the save updates the record.
            Assert.True(patients.SavePatientDetails(details, "SQL_PR_MAIN_ID", "PR_MAIN", "PRID"));
            // Still two run records: the save added none.
            Assert.Equal(2, this.database.CreateCommand("SELECT COUNT(*) FROM PR_MAIN").AsScalar<int>());
            // The changed complaint is stored on this chart.
            Assert.Equal("Fall", patients.GetEditablePatientDetailsPRMain(prid)["CC"]);
            // The first chart still opens its own run record.
            Assert.Equal(first, Convert.ToDecimal(patients.GetEditablePatientDetailsPRMain(first)["PRID"]));
        }

        [Fact]
        public void RecommendedFacilitiesAfterAHospitalListedTwiceAreSaved()
        {
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            IDispatchService dispatch = this.container.Resolve<IDispatchService>();
            // A blank run record that needs only the chart's PRID for the save.
            TableRow prMain = dispatch.PRMainDetails;
            prMain["PRID"] = prid;

            // As DispatchController reads the facilities of the call's grid, one hospital twice.
            var recommended = new System.Data.DataTable();
            // The column name matches the one DispatchController reads.
            recommended.Columns.Add("RECOMMENDED_HOSP_ID", typeof(decimal));
            // Hospital 41 twice, then 42.
            foreach (decimal hospital in new[] { 41m, 41m, 42m })
                recommended.Rows.Add(hospital);
            // The repeat of 41 must not stop 42 from being saved.
            dispatch.SaveRecommendedFacilities(prMain, recommended);

            // The chart's saved facilities.
            var saved = this.container.Resolve<IChartService>().GetDataTable("PR_RECOMMENDED_FACILITY", new Dictionary<string, object> { { "PRID", prid } });
            // Each hospital stored once, sorted for the comparison: 41 and 42.
            Assert.Equal(new[] { 41m, 42m }, saved.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDecimal(r["HOSP_ID"])).OrderBy(h => h));
        }

        [Fact]
        public void VitalsKeepMapPalpatedPressureApgarComplicationsAndPainScales()
        {
            // A chart for the vitals, complications and pain scale saves below.
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            IVitalService vitals = this.container.Resolve<IVitalService>();

            // As VitalController saves a palpated pressure with its MAP and the newborn scores.
            TableRow row = vitals.GetEditableVitals(0);
            // EVENTID 7 is set directly, so the event is found by 7 and the chart.
            row["PRID"] = prid;
            row["EVENTID"] = 7m;
            // The systolic is a number; P in the diastolic column marks a palpated pressure.
            row["VS_BPS"] = 90m;
            row["VS_BPD"] = "P";
            // The MAP is given, not calculated here.
            row["MAP"] = 63.3m;
            row["VS_TEMP"] = 37.2m;
            // A char for the temperature scale; it reads back as the string C.
            row["VS_TEMP_DEGREES"] = 'C';
            // Pulse 2 and appearance 1; activity is left unset.
            row["PULSE"] = 2m;
            row["APPEARANCE"] = 1m;
            row["VS_GLU"] = 5.5m;
            row["VS_TRAUMA_SCORE"] = 7.8408m;
            // An empty protocol must stay empty, not become null.
            row["PROTOCOL"] = string.Empty;
            // As VitalController sets the APGAR total through the advanced vitals' model.
            var tables = new DynamicModel();
            // The DynamicModel wraps the same row, so a value set through it lands on the row.
            tables.AddTableProperty("PR_VITALS", row);
            // The APGAR total 3 is set through the model, as the advanced vitals' model does.
            tables.GetValue<DynamicModel>("PR_VITALS").SetValue("APGARTOTAL", (decimal?)3m);
            // Saved with its identity column.
            Assert.True(vitals.SaveVitals(row, "PR_VITALS", "SQL_PR_VITALS_ID", "SQL_PR_VITALS_ID"));
            // Reopened by event 7 and chart.
            TableRow saved = vitals.GetEditableVitals(7m, prid);
            // Activity reads null, and the APGAR parts are joined as 2,,,,1 from pulse 2 and
            // appearance 1.
            Assert.Equal(new object[] { "P", 63.3m, 37.2m, "C", 2m, 1m, null, 5.5m, 7.8408m, "", "2,,,,1", 3m },
                new[] { "VS_BPD", "MAP", "VS_TEMP", "VS_TEMP_DEGREES", "PULSE", "APPEARANCE", "ACTIVITY", "VS_GLU", "VS_TRAUMA_SCORE", "PROTOCOL", "APGAR", "APGARTOTAL" }.Select(c => saved[c]));

            // As a procedure view model keeps its complications under the medical field "p".
            TableRow complication = vitals.GetEditableComplications(7m, prid, "p");
            // Complications are keyed by event, chart and medical field p.
            complication["PRID"] = prid;
            complication["EVENTID"] = 7m;
            complication["MEDFIELD"] = "p";
            // Typed as text 3, stored as the number 3.
            complication["COMPLICATION"] = "3";
            Assert.True(vitals.InsertComplications(complication));
            // One stored complication for the event.
            System.Data.DataRow stored = vitals.GetComplications(7m, prid).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("p", stored["MEDFIELD"]);
            Assert.Equal(3m, stored["COMPLICATION"]);
            // Reopened under p it holds 3; under m there is none.
            Assert.Equal(3m, vitals.GetEditableComplications(7m, prid, "p")["COMPLICATION"]);
            Assert.Null(vitals.GetEditableComplications(7m, prid, "m")["COMPLICATION"]);

            // The facility's pain scales, as VitalController and PainScaleController read them.
            this.database.CreateCommand("INSERT INTO CMDFAC_PAIN (CMDFAC_ID, PAINSCALE) VALUES (@CMDFAC, @SCALE)")
                .AddParameter("@CMDFAC", System.Data.SqlDbType.Decimal, 70m)
                .AddParameter("@SCALE", System.Data.SqlDbType.Decimal, 2m)
                .AsNonQuery();
            // Facility 70 uses pain scale 2, read with empty criteria.
            Assert.Equal(2m, vitals.GetDataTable("CMDFAC_PAIN", new Dictionary<string, object>()).Rows[0]["PAINSCALE"]);
            // An item picked scores its points (PainScaleController), and the item saved on the event
            // reopens in its scale group (VitalController copies the row).
            this.schema.Execute("INSERT INTO TB_PAINSCALE (ID, NAME, FIELD_NAME, SCALE_ID, FIELDNUMERIC) VALUES (@p0, @p1, @p2, @p3, @p4)", 21m, "Hurts more", "Pain", 2m, 4m);
            // The pain scale controller is uninitialized; only its vital service is set.
            var scale = (PainScaleController)FormatterServices.GetUninitializedObject(typeof(PainScaleController));
            typeof(PainScaleController).GetField("vitalService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scale, vitals);
            // Item 21 of scale 2 scores its FIELDNUMERIC, 4.
            Assert.Equal(4m, typeof(PainScaleController).GetMethod("GetScaleScore", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scale, new object[] { 21m }));
            // A blank pain scale row (null criteria) for event 7, scale 2 and item 21.
            TableRow pain = vitals.GetBlankTableRow("PR_PAINSCALE", null);
            pain["PRID"] = prid;
            pain["EVENTID"] = 7m;
            pain["SCALE_ID"] = 2m;
            pain["PAINSCALE_ID"] = 21m;
            // Saved with its identity column.
            Assert.True(vitals.SaveVitals(pain, "PR_PAINSCALE", "SQL_PR_PAINSCALE_ID", "SQL_PR_PAINSCALE_ID"));
            // The vital controller is uninitialized; only its vital service is set.
            var vital = (VitalController)FormatterServices.GetUninitializedObject(typeof(VitalController));
            typeof(VitalController).GetField("vitalService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(vital, vitals);
            // Finds the saved item by event, chart, field name Pain and scale 2.
            var reopened = (TableRow)typeof(VitalController).GetMethod("GetPainScaleRow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vital, new object[] { 7m, prid, "Pain", 2m });
            // The returned row holds the same key values as the saved one.
            Assert.Equal(new object[] { prid, 7m, 2m, 21m }, new[] { "PRID", "EVENTID", "SCALE_ID", "PAINSCALE_ID" }.Select(c => reopened[c]));

            // The facility's settings as the procedure view models and PainQualityController read them.
            this.database.CreateCommand("INSERT INTO TB_DATAPOINTS (ID, DP_HIDE_FIELDS_BY_STAFF) VALUES (@ID, @HIDE)")
                .AddParameter("@ID", System.Data.SqlDbType.Decimal, 1m)
                .AddParameter("@HIDE", System.Data.SqlDbType.Int, 1)
                .AsNonQuery();
            // The int parameter is read back as an int.
            Assert.Equal(1, (int)vitals.DataPoints["DP_HIDE_FIELDS_BY_STAFF"]);
            // Only labels 1 and 7 are set.
            this.database.CreateCommand("INSERT INTO CMDFAC_PAIN_QUALITY_LABELS (LABEL1, LABEL7) VALUES (@FIRST, @LAST)")
                .AddParameter("@FIRST", System.Data.SqlDbType.NVarChar, "Location")
                .AddParameter("@LAST", System.Data.SqlDbType.NVarChar, "Radiation")
                .AsNonQuery();
            // Label 2 was never set, so it reads null.
            Assert.Equal(new object[] { "Location", null, "Radiation" }, new[] { "LABEL1", "LABEL2", "LABEL7" }.Select(c => vitals.GetPainQualityLabels()[c]));
        }

        [Fact]
        public void ConsentStandardCustomAndBillingSignaturesSaveAndReadBack()
        {
            // A chart for the consent, custom and billing forms.
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            IActivityLogService forms = this.container.Resolve<IActivityLogService>();
            IChartService charts = this.container.Resolve<IChartService>();
            // Bytes including 0 and 255, to check that the signature comes back byte for byte.
            var ink = new byte[] { 0, 7, 1, 255 };
            // Criteria by chart, used for every read below.
            var criteria = new Dictionary<string, object> { { "PRID", prid } };

            // As StandardSignatureController saves the consent form and a signature of it.
            TableRow form = charts.GetTableRow("PR_FORM_STANDARD", criteria);
            // The standard form with its header, section, acknowledgement and a reason the patient
            // could not sign.
            form["PRID"] = prid;
            form["HEADER_TEXT"] = "Consent to treat";
            form["SECTION_TEXT"] = "I agree to be treated and transported.";
            form["ACK_TEXT"] = "Privacy notice received";
            form["UNABLE_TO_SIGN"] = "Unconscious";
            // The form names its identity column and passes an empty fourth argument.
            Assert.True(forms.SaveTable(form, "PR_FORM_STANDARD", "SQL_PR_FORM_STANDARD_ID", string.Empty));
            // The signature row of the same chart.
            TableRow signature = charts.GetTableRow("PR_FORM_STANDARD_SIG", criteria);
            signature["PRID"] = prid;
            signature["SIGNATURE"] = ink;
            signature["SECTION_TEST"] = "I agree to be treated and transported.";
            signature["TITLE"] = "Charge nurse";
            signature["MARK"] = "1";
            // The signature row names its identity column twice.
            Assert.True(forms.SaveTable(signature, "PR_FORM_STANDARD_SIG", "SQL_PR_FORM_STANDARD_SIG_ID", "SQL_PR_FORM_STANDARD_SIG_ID"));
            // Both rows are reread by chart.
            Assert.Equal("Unconscious", charts.GetTableRow("PR_FORM_STANDARD", criteria)["UNABLE_TO_SIGN"]);
            TableRow signed = charts.GetTableRow("PR_FORM_STANDARD_SIG", criteria);
            // The ink bytes come back unchanged.
            Assert.Equal(ink, signed["SIGNATURE"]);
            Assert.Equal("Charge nurse", signed["TITLE"]);

            // As NonPdfSignatureController shows a custom form's text and saves it locked.
            this.database.CreateCommand("INSERT INTO TB_PRFORMS_CUSTOM (ID, NAME, TEXT) VALUES (@ID, @NAME, @TEXT)")
                .AddParameter("@ID", System.Data.SqlDbType.Decimal, 4m)
                .AddParameter("@NAME", System.Data.SqlDbType.NVarChar, "Refusal")
                .AddParameter("@TEXT", System.Data.SqlDbType.NText, "I refuse transport.")
                .AsNonQuery();
            // GetFormText reads the custom form by id 4.
            Assert.Equal("I refuse transport.", forms.GetFormText(4m)["TEXT"]);
            // Null opens a blank custom form row.
            TableRow custom = forms.GetEditableForms(null);
            custom["PRID"] = prid;
            custom["FORM_ID"] = 4m;
            // LOCKFORM 1 saves the form locked.
            custom["LOCKFORM"] = 1;
            custom["TEXT"] = "I refuse transport.";
            Assert.True(forms.SaveTable(custom, "PR_FORMS_CUSTOM", "SQL_PR_FORMS_CUSTOM_ID", "SQL_PR_FORMS_CUSTOM_ID"));
            // Reopened by chart; LOCKFORM comes back as decimal 1.
            Assert.Equal(new object[] { 1m, "I refuse transport." }, new[] { "LOCKFORM", "TEXT" }.Select(c => forms.GetEditableForms(prid)[c]));
            // Its [TABLE-COLUMN] placeholders take the chart's values, through a code table if named.
            this.AddUser(5, "medic", "pw");
            // The placeholder PR_MAIN-CREW1 resolves through USERS: the chart's CREW1, 5, is
            // matched on USER_ID and LNAME shown.
            this.schema.Execute("INSERT INTO MOBILE_CUSTOM_FORM_QUERY (TABLE_NAME, COLUMN_NAME, CODE_TABLE, CODE_TABLE_COLUMN, CODE_TABLE_ID_COLUMN) VALUES (@p0, @p1, @p2, @p3, @p4)", "PR_MAIN", "CREW1", "USERS", "LNAME", "USER_ID");
            // The result is keyed by the placeholder text.
            Assert.Equal("Lee", forms.GetCustomFormResult(new HashSet<string> { "PR_MAIN-CREW1" })["PR_MAIN-CREW1"]);

            // As BillingSignaturesController saves the billing authorization.
            TableRow billing = charts.GetTableRow("PR_SIGNATURES_BILLING", criteria);
            // Authorization 2 with no signature source.
            billing["SIGNATURE_AUTH"] = 2m;
            billing["SIGNATURE_SOURCE"] = null;
            billing["UNABLE_TO_SIGN"] = "Patient sedated";
            billing["PRID"] = prid;
            // The row's own table name and identity column are passed.
            Assert.True(charts.SaveTableRow(billing, billing.TableName, billing.IdentityColumn, string.Empty));
            TableRow billed = charts.GetTableRow("PR_SIGNATURES_BILLING", criteria);
            // Reread by chart.
            Assert.Equal(2m, billed["SIGNATURE_AUTH"]);
            Assert.Equal("Patient sedated", billed["UNABLE_TO_SIGN"]);
        }

        [Fact]
        public void InsuranceAndFollowupCommentsAreListedAsSaved()
        {
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            // Payor 9, named in the code table.
            this.schema.Execute("INSERT INTO TB_BILLPAYORS (ID, NAME) VALUES (@p0, @p1)", 9m, "Medicare");
            IBillingInformationService billing = this.container.Resolve<IBillingInformationService>();

            // As PatientBillingDetailsController saves a typed company and a coded payor.
            foreach (object[] insurer in new[] { new object[] { "Acme Health", null, 1m }, new object[] { null, 9m, 2m } })
            {
                // Null opens a blank billing row: a typed company with no code at priority 1, then
                // a coded payor with no text at priority 2.
                TableRow row = billing.GetEditableBillingDetails(null);
                row["PRID"] = prid;
                row["COMPANY"] = insurer[0];
                row["COMPANY_CODED"] = insurer[1];
                row["PRIORITY"] = insurer[2];
                // SQL_PT_BILLING_ID is both identity column and key.
                Assert.True(billing.SavePatientDetails(row, "SQL_PT_BILLING_ID", "PT_BILLING", "SQL_PT_BILLING_ID"));
            }
            // The coded payor is listed by its code table name, after the typed company.
            Assert.Equal(new[] { "Acme Health", "Medicare" }, billing.GetBillingInformation(prid).Select(b => b.Company));

            // As FollowupCommentController saves a new comment.
            IFollowupService followup = this.container.Resolve<IFollowupService>();
            // The new comment's key is the chart and the next sequence, max + 1.
            TableRow comment = followup.GetTableRow("PR_PT_FOLLOWUP", new Dictionary<string, dynamic> { { "PRID", prid }, { "SEQ", followup.GetMaxCommentSeq(prid) + 1 } });
            comment["PRID"] = prid;
            // The first comment takes sequence 1.
            comment["SEQ"] = 1m;
            comment["COMMENT"] = "Admitted to ICU";
            comment["DT"] = new DateTime(2024, 5, 2, 9, 0, 0);
            // SQL_PR_PT_FOLLOWUP_ID is both identity column and key.
            Assert.True(followup.SaveExtRptDetails(comment, "SQL_PR_PT_FOLLOWUP_ID", "PR_PT_FOLLOWUP", "SQL_PR_PT_FOLLOWUP_ID"));
            // One comment listed for the chart.
            Assert.Equal("Admitted to ICU", followup.GetFollowupCommentDataView(prid).Single().Comment);

            // The service's names for the dispatch and local IDs, as FollowupController labels them.
            this.database.CreateCommand("INSERT INTO SERVICES (SERVICE_ID, PR_DISPATCH_ID_LABEL, PR_LOCAL_ID_LABEL) VALUES (@ID, @DISPATCH, @LOCAL)")
                .AddParameter("@ID", System.Data.SqlDbType.Decimal, 12m)
                .AddParameter("@DISPATCH", System.Data.SqlDbType.NVarChar, "CAD #")
                .AddParameter("@LOCAL", System.Data.SqlDbType.NVarChar, "Run #")
                .AsNonQuery();
            // Empty criteria give the service row with its two labels.
            TableRow service = followup.GetTableRow("SERVICES", new Dictionary<string, dynamic>());
            Assert.Equal(new object[] { "CAD #", "Run #" }, new[] { "PR_DISPATCH_ID_LABEL", "PR_LOCAL_ID_LABEL" }.Select(c => service[c]));
        }

        [Fact]
        public void InstructionsAndInjuryLocationsKeepTheirSelectionAndDescriptionWhenSaved()
        {
            decimal prid = this.NewChart("Roe", "D-4", 5m);
            // A chart for the instructions and injury locations.
            ICCSCHPIService ccschpi = this.container.Resolve<ICCSCHPIService>();

            // As CCSCHPIController loads the chart's rows; the crew then picks instructions 3 (other
            // transport, with its description) and 5, and injury locations 1 and 2.
            TableRow instructions = ccschpi.GetEditableInstruction(prid);
            // Accepting the loaded chart key first leaves the picks as the row's edits.
            instructions["PRID"] = prid;
            instructions.AcceptChanges();
            // Picks are ids separated by semicolons, with a trailing one: 3;5; is instructions 3
            // and 5.
            instructions["ID"] = "3;5;";
            instructions["DESCR"] = "Wheelchair van";
            // The injury locations row is prepared the same way, with locations 1 and 2.
            TableRow locations = ccschpi.GetEditableInjuryLocationDetails(prid);
            locations["PRID"] = prid;
            locations.AcceptChanges();
            locations["LOCATION_ID"] = "1;2;";
            // Built with only the CCSCHPI service; the remaining fields are set by reflection.
            var complaint = new CCSCHPIController(null, ccschpi, null, null, null, null, null);
            complaint.tables = new Dictionary<string, TableRow> { { "PR_DISPO_INSTRUCTIONS", instructions }, { "PR_INJURY_LOCATION", locations } };
            // patientRecordId is a nullable decimal.
            typeof(CCSCHPIController).GetField("patientRecordId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(complaint, (decimal?)prid);
            // Both saves take a null argument.
            typeof(CCSCHPIController).GetMethod("SaveInstructions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(complaint, new object[] { null });
            typeof(CCSCHPIController).GetMethod("SaveInjuryLocation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(complaint, new object[] { null });

            // The description is stored once for the chart.
            Assert.Equal("Wheelchair van", ccschpi.GetInstructionDescription(prid));
            // One row per picked instruction, 3 and 5.
            Assert.Equal(new[] { 3m, 5m }, ccschpi.GetInstruction(prid).Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDecimal(r["ID"])).OrderBy(i => i));
            // One row per injury location, so two.
            Assert.Equal(2, ccschpi.GetInjuryLocation(prid).Rows.Count);
            // The rows the screen shows still hold the whole selection and the description.
            Assert.Equal(new object[] { "3;5;", "Wheelchair van", "1;2;" }, new[] { instructions["ID"], instructions["DESCR"], locations["LOCATION_ID"] });
        }

        [Fact]
        public void CadTimesKeepTheirSecondsAndAfternoonAsDispatchAndTheChartTakeThem()
        {
            // A time as the CAD feed's table gives it as text, and one with the CAD's offset.
            var afternoon = new DateTime(2024, 5, 1, 14, 30, 15);
            // DispatchController's version is static and ChartController's an instance method, so
            // an uninitialized controller is made for it.
            MethodInfo dispatchTime = typeof(DispatchController).GetMethod("ValidateDataTime", BindingFlags.Static | BindingFlags.NonPublic);
            MethodInfo chartTime = typeof(ChartController).GetMethod("ValidateDataTime", BindingFlags.Instance | BindingFlags.NonPublic);
            var chart = (ChartController)FormatterServices.GetUninitializedObject(typeof(ChartController));
            // The first string is the current culture's DateTime text; the second an ISO 8601 time
            // with an offset.
            foreach (string time in new[] { afternoon.ToString(), "2024-05-01T14:30:15-07:00" })
            {
                // Both must give the afternoon hour with its seconds, 14:30:15.
                Assert.Equal(afternoon, dispatchTime.Invoke(null, new object[] { time }));
                Assert.Equal(afternoon, chartTime.Invoke(chart, new object[] { time }));
            }
        }

        [Fact]
        public void ChartFieldsAreStillSavedAfterTheDatabaseRefusedASave()
        {
            // A chart whose run record is saved twice below.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            IChartService charts = this.container.Resolve<IChartService>();
            var byChart = new Dictionary<string, object> { { "PRID", prid } };
            TableRow prMain = charts.GetTableRow("PR_MAIN", byChart);

            // As ChartController saves a changed field of the chart on its save thread.
            var controller = (ChartController)FormatterServices.GetUninitializedObject(typeof(ChartController));
            Type dynamicChart = typeof(ChartController).BaseType;
            var fields = new Dictionary<string, object> { { "chartService", charts }, { "tables", new Dictionary<string, TableRow> { { "PR_MAIN", prMain } } }, { "TablesLockObject", new object() } };
            fields.ForEach(f => dynamicChart.GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // SaveTableRowThread is private and called directly, on the test thread.
            MethodInfo save = typeof(ChartController).GetMethod("SaveTableRowThread", BindingFlags.Instance | BindingFlags.NonPublic);
            // Text in the numeric CATEGORY column makes the database refuse the save, which Invoke
            // rethrows as TargetInvocationException.
            prMain["CATEGORY"] = "on";
            Assert.Throws<TargetInvocationException>(() => save.Invoke(controller, new object[] { prMain }));

            // With a valid category the next save goes through and stores the complaint.
            prMain["CATEGORY"] = 4m;
            prMain["CC"] = "Chest pain";
            save.Invoke(controller, new object[] { prMain });
            // The earlier failure did not keep this save from reaching the database.
            Assert.Equal("Chest pain", charts.GetTableRow("PR_MAIN", byChart)["CC"]);
        }

        [Fact]
        public void CrewLevelIsClearedWhenItsBoxIsUncheckedAndFollowsASwitchedBox()
        {
            // A chart whose crew member 1 is stored as preceptor.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            IChartService charts = this.container.Resolve<IChartService>();
            ICrewService crew = this.container.Resolve<ICrewService>();
            // Crew member 1 is stored as preceptor, and the crew page shows its boxes and roles.
            crew.InsertCrewLevel("P", 1m, prid);
            // The crew page's boxes and roles are added to the row in memory; only slot 1's
            // preceptor box starts checked.
            TableRow prCrew = charts.GetTableRow("PR_CREW", new Dictionary<string, object> { { "PRID", prid } });
            foreach (int slot in new[] { 1, 2, 3, 4 })
            {
                prCrew.Add("ISCHECKEDCREW" + slot + "PRECEPTOR", slot == 1);
                prCrew.Add("ISCHECKEDCREW" + slot + "STUDENT", false);
                prCrew.Add("SELECTEDCREW" + slot + "ROLE", string.Empty);
            }

            // As ChartController saves the crew page (page group 11) on its save thread.
            var controller = (ChartController)FormatterServices.GetUninitializedObject(typeof(ChartController));
            Type dynamicChart = typeof(ChartController).BaseType;
            var fields = new Dictionary<string, object> { { "chartService", charts }, { "tables", new Dictionary<string, TableRow> { { "PR_CREW", prCrew } } }, { "TablesLockObject", new object() } };
            fields.ForEach(f => dynamicChart.GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // The chart details carry the PRID the crew levels are stored under.
            dynamicChart.GetProperty("ChartDetails", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, new ChartDetails { PRID = prid });
            // crewService is declared on ChartController itself, not its base type.
            typeof(ChartController).GetField("crewService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, crew);
            // pageGroups is a string here; 11 is the crew page's group.
            typeof(ChartController).GetField("pageGroups", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, "11");
            MethodInfo save = typeof(ChartController).GetMethod("SaveTableRowThread", BindingFlags.Instance | BindingFlags.NonPublic);
            // Reads crew member 1's stored level as text.
            Func<string> level = () => crew.GetCrew(prid).Single(c => c.Id == 1).PS.ToSafeString();

            // The preceptor box is unchecked.
            prCrew["ISCHECKEDCREW1PRECEPTOR"] = false;
            // Unchecking the only box clears the stored level.
            save.Invoke(controller, new object[] { prCrew });
            Assert.Equal(string.Empty, level());

            // The student box is checked, then the preceptor box instead of it.
            prCrew["ISCHECKEDCREW1STUDENT"] = true;
            // Checking the student box stores S.
            save.Invoke(controller, new object[] { prCrew });
            Assert.Equal("S", level());
            prCrew["ISCHECKEDCREW1PRECEPTOR"] = true;
            prCrew["ISCHECKEDCREW1STUDENT"] = false;
            // Switching to the preceptor box stores P.
            save.Invoke(controller, new object[] { prCrew });
            Assert.Equal("P", level());
        }

        [Fact]
        public void CadUpdateKeepsTheDestinationAddressTheCrewEnteredAndFillsItsBlanks()
        {
            // A chart whose destination address is typed before the CAD update.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            IChartService charts = this.container.Resolve<IChartService>();
            var byChart = new Dictionary<string, object> { { "PRID", prid } };
            // The destination address is REFREC 2.
            var destination = new Dictionary<string, object> { { "PRID", prid }, { "REFREC", 2 } };
            // The crew picked an address as the destination and typed it, without its zip.
            TableRow prMain = charts.GetTableRow("PR_MAIN", byChart);
            // REC_TYPE 1 is saved on the run record.
            prMain["REC_TYPE"] = 1m;
            Assert.True(charts.SaveTableRow(prMain, "PR_MAIN", "SQL_PR_MAIN_ID", string.Empty));
            TableRow address = charts.GetTableRow("PR_ADDRESS", destination);
            address["PRID"] = prid;
            address["REFREC"] = 2m;
            // Street and city typed; state and zip left blank.
            address["ADDR1"] = "12 Elm St";
            address["CITY"] = "Springfield";
            Assert.True(charts.SaveTableRow(address, "PR_ADDRESS", "SQL_PR_ADDRESS_ID", string.Empty));

            // The CAD's row for the call, without the patient's age and birth date, and an address
            // destination whose street and city are blank.
            var cad = new System.Data.DataTable();
            // Every column is a string; the row gives REC_TYPE 1, blank name, street and city, and
            // a state and zip.
            new[] { "DISP_ID", "REC_TYPE", "REC_NAME", "REC_ADDR", "REC_CITY", "REC_STATE", "REC_ZIP" }.ForEach(c => cad.Columns.Add(c));
            cad.Rows.Add("D-3", "1", "", "", "", "IL", "62701");

            // As ChartController updates the open chart from the CAD's refreshed data.
            var controller = (ChartController)FormatterServices.GetUninitializedObject(typeof(ChartController));
            Type dynamicChart = typeof(ChartController).BaseType;
            var fields = new Dictionary<string, object> { { "chartService", charts }, { "tables", new Dictionary<string, TableRow> { { "PR_MAIN", prMain } } }, { "TablesLockObject", new object() } };
            fields.ForEach(f => dynamicChart.GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // The chart details need the chart's PTID as well as its PRID.
            dynamicChart.GetProperty("ChartDetails", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, new ChartDetails { PRID = prid, PTID = prMain["PTID"].GetDecimal() });
            try
            {
                // UpdateCADChart is public, so it is found without binding flags.
                typeof(ChartController).GetMethod("UpdateCADChart").Invoke(controller, new object[] { cad.Rows[0] });
            }
            catch (TargetInvocationException e) when (e.InnerException is NullReferenceException)
            {
                // Last, the chart's window shows the updated page again: WPF windows are not built here.
            }

            // The destination address is reread from the database.
            TableRow stored = charts.GetTableRow("PR_ADDRESS", destination);
            // The typed street and city stay; the blank state and zip take the CAD's values.
            Assert.Equal(new object[] { "12 Elm St", "Springfield", "IL", "62701" }, new[] { "ADDR1", "CITY", "STATE", "ZIP" }.Select(c => stored[c]));
        }

        [Fact]
        public void CollisionDetailsOfAChartAreSavedWhileAnotherChartsAreSaving()
        {
            // A chart whose collision details are saved.
            decimal prid = this.NewChart("Doe", "D-3", 5m);
            IAutomatedCollisionService collisions = this.container.Resolve<IAutomatedCollisionService>();
            // Another chart's collision page is saving.
            FieldInfo saving = typeof(AutomatedCollisionController).GetField("threadCount", BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            // An uninitialized controller for another chart; threadCount is looked up as instance
            // or static.
            var other = (AutomatedCollisionController)FormatterServices.GetUninitializedObject(typeof(AutomatedCollisionController));
            // A count of 1 marks that controller's save as running.
            saving.SetValue(other, 1);

            // As AutomatedCollisionController loads this chart's collision details and saves an edit.
            TableRow mvi = collisions.GetEditableMVIDetails(prid);
            // This chart's controller gets its service, the collision row, the PRID and the
            // container's messenger.
            var controller = (AutomatedCollisionController)FormatterServices.GetUninitializedObject(typeof(AutomatedCollisionController));
            var fields = new Dictionary<string, object> { { "automatedCollisionService", collisions }, { "tables", new Dictionary<string, TableRow> { { "PR_MVI", mvi } } }, { "patientRecordId", (decimal?)prid }, { "messenger", this.container.Resolve<telviRo.Framework.Messaging.IMessenger>() } };
            fields.ForEach(f => typeof(AutomatedCollisionController).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // An edit the save must store.
            mvi["ACN_VEHICLE_MFG"] = "Ford";
            // Called directly with a null argument; the edit must be stored by the time it returns
            // despite the count of 1.
            typeof(AutomatedCollisionController).GetMethod("SaveMVIRecordTableRowThread", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, new object[] { null });

            // Read back through the chart service.
            Assert.Equal("Ford", this.container.Resolve<IChartService>().GetTableRow("PR_MVI", new Dictionary<string, object> { { "PRID", prid } })["ACN_VEHICLE_MFG"]);
        }

        /// <summary>
        /// A view model of a WPF window, made without its window, that still raises its changes.
        /// </summary>
        private static T ViewModelWithoutView<T>() where T : Model
        {
            // GetUninitializedObject skips every constructor, so propertyChanged starts out null.
            var model = (T)FormatterServices.GetUninitializedObject(typeof(T));
            // A new WeakEvent lets the model raise its property changes.
            typeof(Model).GetField("propertyChanged", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, new WeakEvent<System.ComponentModel.PropertyChangedEventHandler, System.ComponentModel.PropertyChangedEventArgs>());
            return model;
        }

        [Fact]
        public void DeclinedOverwriteOfAWebPatientPutsTheAddressUnknownBoxBack()
        {
            // A patient imported from the web, whose name is known; the crew checks address
            // unknown and declines to overwrite the imported details.
            TableRow ptMain = new TableRow("PT_MAIN");
            // PT_FROM_WEB 1 marks the patient as imported from the web.
            ptMain["PT_FROM_WEB"] = 1m;
            // The view model is made without its window.
            var model = ViewModelWithoutView<PatientDetailsViewModel>();
            var controller = (PatientDetailsController)FormatterServices.GetUninitializedObject(typeof(PatientDetailsController));
            // The message box answers No to every question.
            var fields = new Dictionary<string, object> { { "messageBoxService", new AnsweringMessageBox(CustomDialogResult.No) }, { "Tables", new Dictionary<string, TableRow> { { "PT_MAIN", ptMain } } }, { "model", model } };
            fields.ForEach(f => typeof(PatientDetailsController).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, f.Value));
            // The box is set before the handler runs, as the binding would set it.
            model.IsAddressUnknown = true;
            // The handler is private and receives the model and the changed property's name.
            typeof(PatientDetailsController).GetMethod("OnAddressUnknownChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(controller, new object[] { model, new System.ComponentModel.PropertyChangedEventArgs("IsAddressUnknown") });

            // After the declined overwrite, IsAddressUnknown is put back to false.
            Assert.False(model.IsAddressUnknown);
            // IsAddressUnknownChecked stays true.
            Assert.True(model.IsAddressUnknownChecked);
        }

        [Fact]
        public void ClearDatabaseWhoseDeleteFailsShowsWhyAndRestarts()
        {
            // The admin confirms the clear, but the database file is still in use.
            var box = new AnsweringMessageBox(CustomDialogResult.Yes);
            // Only the data store and message box are given; the data store's delete reports
            // failure.
            var admin = new AdminController(null, null, new FailingDataStore(), box);
            var model = new AdminViewModel();
            // adminViewModel is private and set by reflection.
            typeof(AdminController).GetField("adminViewModel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(admin, model);
            bool restarted = false;
            // Sets the flag when the controller asks for a restart.
            admin.RestartApplication += (s, e) => restarted = true;
            // The shared default messenger is kept and restored in finally, so it is the same
            // object after the call as before.
            telviRo.Framework.Messaging.Messenger shared = telviRo.Framework.Messaging.Messenger.Default;
            try
            {
                // The message box answers Yes to the clear's confirmation.
                typeof(AdminController).GetMethod("ClearDatabase", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(admin, new object[] { model });
            }
            finally
            {
                telviRo.Framework.Messaging.Messenger.OverrideDefault(shared);
            }

            // The restart is asked for even after the failed delete.
            Assert.True(restarted);
            // The only message shown is the one kept on the model.
            Assert.Equal(new[] { model.ClearDatabaseMessage }, box.Shown);
            // That message names the file in use.
            Assert.Contains("File in use", model.ClearDatabaseMessage);
        }

        /// <summary>
        /// A user as the mobile server delivers it, its password encrypted as AuthenticationService
        /// compares it.
        /// </summary>
        private void AddUser(decimal userId, string userName, string password)
        {
            // Every user gets the same first and last name; the password is encrypted with
            // tripleDES and stored as Base64.
            this.schema.Execute("INSERT INTO USERS (USER_ID, USERNAME, FNAME, LNAME, PASSWORD) VALUES (@p0, @p1, @p2, @p3, @p4)",
                userId, userName, "Pat", "Lee", Convert.ToBase64String(new tripleDES().Encrypt(password, false)));
        }

        /// <summary>
        /// A new chart as the dispatch screen saves it through DispatchService.SaveChart.
        /// </summary>
        private decimal NewChart(string lastName, string dispatchId, decimal crew1)
        {
            // Resolved afresh on each call from the test's container.
            IDispatchService dispatch = this.container.Resolve<IDispatchService>();
            // A blank patient row, given a last name and a fixed first name.
            TableRow ptMain = dispatch.GetTableRow("PT_MAIN");
            ptMain["LNAME"] = lastName;
            ptMain["FNAME"] = "Al";
            // A blank run record, given the dispatch id, the first crew member and a dispatch
            // time.
            TableRow prMain = dispatch.PRMainDetails;
            prMain["DISPID"] = dispatchId;
            prMain["CREW1"] = crew1;
            prMain["DT_DISP"] = new DateTime(2024, 5, 1, 10, 0, 0);

            // Both address rows are blank.
            Assert.True(dispatch.SaveChart(prMain, dispatch.GetTableRow("PR_ADDRESS"), dispatch.GetTableRow("PR_ADDRESS"), ptMain));
            // SaveChart wrote the new PRID into the run record, and it is returned.
            return Convert.ToDecimal(prMain["PRID"]);
        }

        /// <summary>
        /// A message box whose user gives one answer to every question, and which keeps the
        /// messages it was shown.
        /// </summary>
        private class AnsweringMessageBox : IMessageBoxService
        {
            /// <summary>
            /// The single answer every question returns.
            /// </summary>
            private readonly CustomDialogResult answer;

            public AnsweringMessageBox(CustomDialogResult answer)
            {
                this.answer = answer;
            }

            public List<string> Shown { get; } = new List<string>();

            /// <summary>
            /// Plain messages are recorded and answered Ok.
            /// </summary>
            public CustomDialogResult ShowMessage(string message) { this.Shown.Add(message); return CustomDialogResult.Ok; }
            /// <summary>
            /// Questions return the fixed answer and are not recorded.
            /// </summary>
            public CustomDialogResult ShowYesNo(string windowTitle, string message, CustomDialogIcon icon) { return this.answer; }
            public CustomDialogResult ShowYesNo(string windowTitle, string message, CustomDialogIcon icon, string button1Label, string button2Label) { return this.answer; }
            public CustomDialogResult ShowYesNoCancel(string windowTitle, string message, CustomDialogIcon icon) { return this.answer; }
            public CustomDialogResult ShowOkCancel(string windowTitle, string message, CustomDialogIcon icon) { return this.answer; }
            /// <summary>
            /// Ok boxes are recorded too, so Shown holds every message and Ok box.
            /// </summary>
            public CustomDialogResult ShowOk(string windowTitle, string message, CustomDialogIcon icon) { this.Shown.Add(message); return CustomDialogResult.Ok; }
            public CustomDialogResult ShowOkCancelWithText(string windowTitle, string message, CustomDialogIcon icon, ref string textValue) { return this.answer; }
            public CustomDialogResult ShowOkCancelWithLabel(string windowTitle, string message, CustomDialogIcon icon, string RESPACTION, string RESPACTIONDESC, string msg, string msgs) { return this.answer; }
            public CustomDialogResult ShowUpdateQuestion(string windowTitle, string message, CustomDialogIcon icon) { return this.answer; }
        }

        /// <summary>
        /// A database file another process still holds, so it cannot be deleted.
        /// </summary>
        private class FailingDataStore : IDataStoreService
        {
            public bool DataStoreExists() { return true; }
            /// <summary>
            /// The delete reports failure; the other members report success.
            /// </summary>
            public bool DestroyDataStore() { return false; }
            public bool CreateDataStore() { return true; }
            public void ShrinkDataStore() { }
        }
    }
}
