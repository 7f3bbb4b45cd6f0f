/*
 * Tests the procedure forms of the vitals window. Each test seeds rows into its own schema
 * database, builds a form's view model on services from a freshly filled container, saves it
 * against a vitals event, and reads the result back through the services or the activity log.
 * CommentGenerator.Lookups is static state that each test sets before SaveProcedure or
 * GetAirwayComment and that Dispose clears. NewEvent gives each saving test chart 5 with one saved
 * event to attach the procedure to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Application;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Dynamic.Models;
using Xunit;

namespace telviRo.Tests.ViewModels
{
    /// <summary>
    /// Procedure forms of the vitals window and the narratives they save, built as VitalController
    /// builds them, on services resolved from the container the start fills and a database the
    /// program's own schema creates.
    /// (The forms that listen to their rows, drain and cardiac among them, cannot be built under
    /// Mono: its PropertyChangedEventManager.AddListener is not implemented.)
    /// </summary>
    [Collection("DataContext")]
    public class ProcedureFormTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own database here,
        /// disposed in Dispose.
        /// </summary>
        private readonly SchemaDatabase schema = new SchemaDatabase();
        private readonly Database database;
        private readonly ILookupService lookups;
        private readonly IVitalService vitals;
        private readonly IActivityLogService activityLog;

        public ProcedureFormTests()
        {
            this.database = this.schema.Database;

            var container = new Bootstrapper().Container;
            new ServiceRegistrar().RegisterDependencies(container);
            // Registered before the resolves below so the services they return are built on this
            // test's database.
            container.Register<IDatabase>(this.database);
            this.lookups = container.Resolve<ILookupService>();
            this.vitals = container.Resolve<IVitalService>();
            this.activityLog = container.Resolve<IActivityLogService>();
        }

        public void Dispose()
        {
            // Lookups is static, so it is cleared here; otherwise a later test could read the
            // lookups an earlier one left.
            CommentGenerator.Lookups = null;
            this.schema.Dispose();
        }

        [Fact]
        public void OperationsFormShowsTheServicesActionsAndKeepsTheOneChecked()
        {
            // One datapoint row with DP_HIDE_FIELDS_BY_STAFF set to 1 and one operation action,
            // HearingPrecautions; the form is then expected to show that action's box and not
            // SafetyRestraints.
            this.database.CreateCommand("INSERT INTO TB_DATAPOINTS (ID, DP_HIDE_FIELDS_BY_STAFF) VALUES (@ID, @HIDE)")
                .AddParameter("@ID", SqlDbType.Decimal, 1m)
                .AddParameter("@HIDE", SqlDbType.Int, 1)
                .AsNonQuery();
            this.database.CreateCommand("INSERT INTO TB_OPERATION_ACTION (ID, NAME) VALUES (@ID, @NAME)")
                .AddParameter("@ID", SqlDbType.Decimal, 1m)
                .AddParameter("@NAME", SqlDbType.NVarChar, "HearingPrecautions")
                .AsNonQuery();
            TableRow vitalsRow = this.NewEvent();
            var details = new ChartDetails { PRID = 5m };

            // The chart's action list shows the box of the action it names (by the column the form
            // stores it in); the crew checks it and saves.
            var operations = new ProcedureOperationViewModel(this.lookups, this.vitals, details);
            Assert.True(operations.IsHearingPrecautionsVisible);
            Assert.False(operations.IsSafetyRestraintsVisible);
            // Properties is keyed by the property's name, the same key read back from the reopened
            // form.
            operations.Properties["IsHearingPrecautionsChecked"] = true;
            // The form's own lookups are copied into the static before the save, as in the consult
            // test.
            CommentGenerator.Lookups = new Dictionary<string, ObservableCollection<object>>(operations.LookupsRequired);
            operations.SaveProcedure(vitalsRow);

            // The reopened form gets the saved event's id and the procedure's name, so its checked
            // box can only come from what SaveProcedure stored.
            details.SelectedEventId = Convert.ToDecimal(vitalsRow["EVENTID"]);
            details.SelectedProcedure = "Operations";
            var reopened = new ProcedureOperationViewModel(this.lookups, this.vitals, details);
            Assert.True((bool)reopened.Properties["IsHearingPrecautionsChecked"]);
            Assert.True(reopened.IsHearingPrecautionsVisible);
        }

        [Fact]
        public void MedicalConsultNamesTheDoctorAndMethodPicked()
        {
            this.database.CreateCommand("INSERT INTO TB_COMMAND_MDS (ID, NAME, MD_NUMBER) VALUES (@ID, @NAME, @NUMBER)")
                .AddParameter("@ID", SqlDbType.Decimal, 3m)
                .AddParameter("@NAME", SqlDbType.NVarChar, "Dr. Hale")
                .AddParameter("@NUMBER", SqlDbType.NVarChar, "12")
                .AsNonQuery();
            this.database.CreateCommand("INSERT INTO TB_MDCONSULTMETHOD (ID, NAME) VALUES (@ID, @NAME)")
                .AddParameter("@ID", SqlDbType.Decimal, 2m)
                .AddParameter("@NAME", SqlDbType.NVarChar, "Phone")
                .AsNonQuery();
            TableRow vitalsRow = this.NewEvent();

            // The crew opens the doctor list (MD), picks the doctor and the method from the consult
            // form's lists and saves.
            var consult = new ProcedureMedicalConsultViewModel(this.lookups, this.vitals, new ChartDetails { PRID = 5m });
            // Single() below needs exactly one entry in each list: the one doctor and the one
            // method seeded above.
            consult.Commands.GetValue<System.Windows.Input.ICommand>("ToggleMedicalConsultCommand").Execute(consult);
            consult.MDComboValue = (LookupValue)consult.LookupsRequired["MD"].Single();
            consult.Tables.GetValue<DynamicModel>("PR_PROCEDURES").SetValue("MDCONSULTMETHODVALUE", consult.LookupsRequired["MDCONSULTMETHOD"].Single());
            // FIELD1 takes the doctor's name, ", MD " and MD_NUMBER: "Dr. Hale" and "12" give "Dr.
            // Hale, MD 12".
            Assert.Equal("Dr. Hale, MD 12", consult.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES).GetValue<string>(ColumnStringDeclarations.FIELD1));
            CommentGenerator.Lookups = new Dictionary<string, ObservableCollection<object>>(consult.LookupsRequired);
            consult.SaveProcedure(vitalsRow);

            decimal eventId = Convert.ToDecimal(vitalsRow["EVENTID"]);
            // The saved narrative ends with " via " and the method's name.
            Assert.EndsWith(" via Phone", this.vitals.GetEditableProcedures(eventId, "Medical Consult")["COMMENTS"].ToString());
            // Single() requires that the save logged exactly one activity for chart 5. Its
            // Field1Value holds the doctor's name alone, unlike FIELD1 above.
            Procedure logged = this.activityLog.GetAllActivities(5m).Single().Procedure;
            Assert.Equal(new[] { "Dr. Hale", "Phone" }, new[] { logged.Field1Value, logged.Field3Value });
        }

        [Theory]
        [InlineData("Oxygen", "FIELD1", "Oxygen initiated at 4 lpm")]
        [InlineData("CPAP", "FIELD4", "CPAP initiated with a pressure of 4 cm H2O")]
        [InlineData("BiPAP", "FIELD6", "expiratory pressure of 4 cm H2O")]
        public void AirwayCommentTellsTheFlowOrPressureOfItsAction(string action, string field, string expected)
        {
            this.database.CreateCommand("INSERT INTO TB_AIRWAYACTION (ID, NAME) VALUES (@ID, @NAME)")
                .AddParameter("@ID", SqlDbType.Decimal, 3m)
                .AddParameter("@NAME", SqlDbType.NVarChar, action)
                .AsNonQuery();
            // The airway action list is read back from the lookup service, so the value put in
            // FIELD3 is the one the service gives the seeded action.
            var actions = new ObservableCollection<object>(this.lookups.GetLookupFor("AIRWAYACTION"));
            // Only AIRWAYACTION is set, the one list this comment is checked against here.
            CommentGenerator.Lookups = new Dictionary<string, ObservableCollection<object>> { { "AIRWAYACTION", actions } };

            // As the airway form's action list stores the chosen action's value in FIELD3, and its
            // boxes the flow or pressures and the attempts.
            var procedure = new TableRow("PR_PROCEDURES");
            procedure["FIELD3"] = ((LookupValue)actions.Single()).Value;
            // The column named by the case holds 4, the figure each expected text repeats.
            procedure[field] = "4";
            // U holds the attempts: "2" gives "Attempts: 2".
            procedure["U"] = "2";

            // Both other arguments are null here; the expected texts come from the procedure row
            // and the lookups alone.
            string comment = CommentGenerator.GetAirwayComment(procedure, null, null);

            Assert.Contains(expected, comment);
            Assert.Contains("Attempts: 2", comment);
        }

        /// <summary>
        /// Chart 5 and an event of it, as VitalController saves the event's vitals before its
        /// procedure.
        /// </summary>
        private TableRow NewEvent()
        {
            // NewEvent may run only once per test, as it inserts chart 5 with a fixed PRID.
            this.database.CreateCommand("INSERT INTO PR_MAIN (PRID) VALUES (@PRID)")
                .AddParameter("@PRID", SqlDbType.Decimal, 5m)
                .AsNonQuery();
            // Id 0 gives a new vitals row to fill.
            TableRow vitalsRow = this.vitals.GetEditableVitals(0);
            vitalsRow["PRID"] = 5m;
            vitalsRow["DT"] = new DateTime(2024, 5, 1, 10, 30, 0);
            // The first save stores the row and gives it the SQL_PR_VITALS_ID read next. The
            // second save stores that id as the row's own EVENTID, so it must come after the
            // first.
            this.vitals.SaveVitals(vitalsRow, "PR_VITALS", "SQL_PR_VITALS_ID", "SQL_PR_VITALS_ID");
            vitalsRow["EVENTID"] = vitalsRow["SQL_PR_VITALS_ID"];
            this.vitals.SaveVitals(vitalsRow, "PR_VITALS", "SQL_PR_VITALS_ID");
            return vitalsRow;
        }
    }
}
