/*
 * Runs the program's gateways and TableRow queries against a database that SchemaDatabase builds
 * from the program's schema, one per test instance, with DataContext.Current serving the query
 * builder on it. Charts come from NewChart, which inserts a PT_MAIN row and then a PR_MAIN row
 * that names itself through PARENT_PRID. Several tests set shared FenveVoContext state such as
 * MetadataTables, then reach private members of ApplicationController and
 * DataValidationSummaryController by reflection. The DataContext collection keeps them from
 * running in parallel with other tests that share that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using telviRo.Application;
using telviRo.Application.Controllers;
using telviRo.Data.Gateways;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Cache;
using telviRo.Framework.Data.Metadata;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Dynamic.Views;
using Xunit;

namespace telviRo.Tests.Data
{
    /// <summary>
    /// The gateways and rows the chart screens rest on, built as ServiceRegistrar builds them (each
    /// on the IDatabase of SettingsRegistrar's connection string), on a database that the program's
    /// own schema creates (SchemaDatabase) and whose tables DataContext knows, as
    /// ApplicationController prepares it after the database is made.
    /// </summary>
    [Collection("DataContext")]
    public class GatewayTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each fact, so each test gets its own schema-built
        /// database, released in Dispose.
        /// </summary>
        private readonly SchemaDatabase schema = new SchemaDatabase();
        private readonly Database database;

        public GatewayTests()
        {
            this.database = this.schema.Database;
        }

        public void Dispose()
        {
            this.schema.Dispose();
        }

        [Fact]
        public void NewRowGetsItsIdentityAndTheNamedColumn()
        {
            // EmptyRow gives a row in the New state that holds the PR_MAIN columns and names
            // SQL_PR_MAIN_ID as its identity column.
            TableRow row = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            Assert.Equal(TableRowState.New, row.RowState);
            Assert.Equal("SQL_PR_MAIN_ID", row.IdentityColumn);
            // This property is added to the row only; the row read back later shows that it is not
            // stored.
            row.Add("IS_SCREEN_ONLY", true);

            // AsNonQuery with "PRID" writes the new key back into the row, and PRID equals the
            // identity SQL_PR_MAIN_ID, so two inserts give two different PRIDs.
            DataContext.Current.Query("PR_MAIN").Insert(row).AsNonQuery("PRID");
            TableRow second = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            DataContext.Current.Query("PR_MAIN").Insert(second).AsNonQuery("PRID");

            Assert.NotEqual(row["PRID"], second["PRID"]);
            Assert.Equal(Convert.ToDecimal(row["SQL_PR_MAIN_ID"]), (decimal)row["PRID"]);
            // A row read back from the table is in the Original state, unlike the New row built
            // for the insert.
            TableRow stored = DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(new Dictionary<string, object> { { "PRID", row["PRID"] } }).AsRows().Single();
            Assert.Equal(TableRowState.Original, stored.RowState);
            Assert.DoesNotContain("IS_SCREEN_ONLY", stored.PropertyNames);
        }

        [Fact]
        public void RowChangesAreRejectedToTheStoredValues()
        {
            // NewChart stores DISPID "D-2" and leaves CC empty, which are the values RejectChanges
            // must bring back.
            decimal prid = this.NewChart("Doe", "Jane", "D-2");
            TableRow prMain = DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(row => row.Equals<decimal>("PRID", prid)).AsRows().Single();
            var changed = new List<string>();
            prMain.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // While IsStopRaiseChange is set, the DISPID write raises no notice, so only the CC
            // write is heard before RejectChanges.
            prMain.IsStopRaiseChange = true;
            prMain["DISPID"] = "quiet";
            prMain.IsStopRaiseChange = false;
            prMain["CC"] = "Fall";
            prMain.RejectChanges();

            // RejectChanges raises a notice for each column it restores, DISPID and then CC, so
            // the quiet DISPID write is rolled back as well.
            Assert.Equal(new[] { "CC", "DISPID", "CC" }, changed);
            Assert.Equal("D-2", prMain["DISPID"]);
            Assert.Null(prMain["CC"]);
            // After rejecting, the row counts as Unchanged, not Original as a freshly read row
            // does.
            Assert.Equal(TableRowState.Unchanged, prMain.RowState);
        }

        [Fact]
        public void CrewOfAChartIsSavedAndRead()
        {
            decimal prid = this.NewChart("Loe", "Al", "D-5");
            // CrewGateway writes PR_MAIN's crew columns and crew level rows for the given prid,
            // and each write here is expected to return true.
            var gateway = new CrewGateway(this.database);

            Assert.True(gateway.UpdatePrMainCrew1(42m, prid));
            Assert.True(gateway.UpdatePrMainCrewOther("Volunteer", prid));
            // The level inserted with 1 gets role 7 through UpdateCrewRole and is listed first by
            // GetCrew, before the level inserted with 2.
            Assert.True(gateway.InsertCrewLevel("P", 1, prid));
            Assert.True(gateway.UpdateCrewRole(7m, 1, prid));
            Assert.True(gateway.InsertCrewLevel("S", 2, prid));

            Crew selected = gateway.GetSelectedCrewUser(prid);
            Assert.Equal(42m, selected.SelectedCrew1User);
            Assert.Equal("Volunteer", selected.CrewOther);
            Crew[] crew = gateway.GetCrew(prid);
            Assert.Equal(new[] { "P", "S" }, crew.Select(c => c.PS));
            Assert.Equal(7m, crew[0].Role);
            // Each inserted level gets its own CrewId.
            Assert.NotEqual(crew[0].CrewId, crew[1].CrewId);
        }

        [Fact]
        public void StartReadsItsLookupsAndRulesFromTheLocalDatabase()
        {
            // As ApplicationController loads the lookups, the tables and the data validation
            // rules at start, through the lookup gateway.
            ILookupGateway gateway = new LookupGateway(this.database);
            // Every lookup name the gateway knows must resolve to a non-null list on a freshly
            // built database.
            foreach (string lookup in gateway.LookupQueries.Keys)
            {
                Assert.NotNull(gateway.GetLookupFor(lookup));
            }
            // An empty filter dictionary is passed, and each table must come back non-null even
            // when it holds no rows.
            foreach (string table in new[] { "TB_FIPS", "HOSPITAL", "EMS", "TB_PRCITY", "TB_COUNTY", "TB_PRADDRESS", "TB_PRPROTOCOL_BUTTON", "TB_GEOCODE", "TB_PRCATEGORY" })
            {
                Assert.NotNull(gateway.GetDataTable(table, new Dictionary<string, object>()));
            }
            // GetTableRow returns null when no row matches, and this database holds no
            // SERVICES_MODULES row for these keys.
            Assert.Null(gateway.GetTableRow("SERVICES_MODULES", new Dictionary<string, object> { { "MODULE_ID", 35 }, { "DEFINE_TYPE", 'S' }, { "DEFINE_ID", 1m } }));

            // The protocol query only has to run on this schema, and its result is not checked.
            gateway.GetDataTable(StringDeclarations.GetTB_PRPROTOCOlTable);
            // The data validation summary names the fields of a time rule by their report
            // columns' display names, from the table the start loads them into.
            this.schema.Execute("INSERT INTO TB_RPT_COLUMNS (ID, DISP_NAME) VALUES (@p0, @p1)", 9m, "Arrived at patient");
            this.schema.Execute("INSERT INTO TB_RPT_COLUMNS (ID, DISP_NAME) VALUES (@p0, @p1)", 8m, "Dispatched");
            // GetRequireCorrection reads the display names from DataHighlightRulesAllTableColumn,
            // so the table must be set before the call.
            FenveVoContext.Current.DataHighlightRulesAllTableColumn = gateway.GetDataTable(StringDeclarations.Gettb_rpt_columnsTable);
            // A Negative rule with FieldId 9, CompValue "8" and DiffValue "5" reads as field 9's
            // name minus field 8's name: "Arrived at patient - Dispatched = 5 minute(s)".
            var timeRule = new DataValidationCriteria { CompOperator = DataValidationCompareOperator.Negative, FieldId = 9, CompValue = "8", DiffValue = "5" };
            // The method is private, so it is reached by reflection on a controller built with a
            // null argument, which this call tolerates.
            Assert.Equal("Arrived at patient - Dispatched = 5 minute(s)", typeof(DataValidationSummaryController).GetMethod("GetRequireCorrection", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new DataValidationSummaryController(null), new object[] { timeRule }));
            // This only checks that the views query runs on this schema.
            gateway.GetDataTable("select name, view_text from tb_mdt_database_views where hidden = 0");

            // Columns upper-cases the names, so schema case does not matter. The required rules
            // table must hold exactly ID and NAME in that order, while the other three tables need
            // at least the listed columns.
            Assert.Equal(new[] { "ID", "NAME" }, Columns(gateway.GetDataTable(StringDeclarations.GetTB_REQUIRED_RULESTable)));
            Assert.Superset(new HashSet<string> { "RULE_ID", "TABLE_NAME", "COLUMN_NAME", "COMP_OP", "COMP_VALUE", "FIELD_ID", "DIFF_VALUE", "CUSTOM_WHERE" },
                new HashSet<string>(Columns(gateway.GetDataTable(StringDeclarations.Gettb_required_criteriaTable))));
            Assert.Superset(new HashSet<string> { "CRITERIA_RULE_ID", "ON_FAIL", "TABLE_NAME", "COLUMN_NAME", "COMP_OP", "COMP_VALUE", "FIELD_ID", "DIFF_VALUE", "DATA_TYPE", "CODE_TABLE", "CUSTOM_WHERE", "ALT_TEXT" },
                new HashSet<string>(Columns(gateway.GetDataTable(StringDeclarations.Gettb_required_fieldsTable))));
            Assert.Superset(new HashSet<string> { "COLUMN_ID", "TABLE_NAME", "COLUMN_NAME" },
                new HashSet<string>(Columns(gateway.GetDataTable(StringDeclarations.Gettb_required_fields_quickTable))));
        }

        [Fact]
        public void ExpiredEkgImportStaysOff()
        {
            // The EKG import's module row (MODULE_ID 26) as the configuration download keeps it,
            // its licence expired; the check looks for it in the tables the start knows.
            this.database.CreateCommand("INSERT INTO SERVICES_MODULES (DEFINE_ID, DEFINE_TYPE, MODULE_ID, EXPIRES) VALUES (@ID, @TYPE, @MODULE, @EXPIRES)")
                .AddParameter("@ID", System.Data.SqlDbType.Decimal, 1m)
                .AddParameter("@TYPE", System.Data.SqlDbType.NVarChar, "S")
                .AddParameter("@MODULE", System.Data.SqlDbType.Decimal, 26m)
                .AddParameter("@EXPIRES", System.Data.SqlDbType.DateTime, new DateTime(2020, 1, 31))
                .AsNonQuery();
            // MetadataTables is shared context state, filled from this database's metadata so that
            // the EKG check can find SERVICES_MODULES.
            FenveVoContext.Current.MetadataTables = new Collection<TableMetadata>(new SqlCeMetadataProvider(this.database).GetAllTables());
            // Only the database and the lookup gateway are supplied, and the code reached here
            // runs without the other arguments.
            var controller = new ApplicationController(null, null, null, null, null, null, null, null, null, null, null, null, this.database, new LookupGateway(this.database), null);

            // Unlicensed, it goes straight on to the login, which has no window here.
            var login = Assert.Throws<TargetInvocationException>(() => typeof(ApplicationController).GetMethod("EkgInstallationPreRequisities", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null));
            Assert.Equal("ExecuteLoginProcess", login.InnerException.TargetSite.Name);
            // Every value in the private ekgTableStatus dictionary is still 0 after the refused
            // import.
            var ekgTableStatus = (Dictionary<string, int>)typeof(ApplicationController).GetField("ekgTableStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
            Assert.All(ekgTableStatus.Values, status => Assert.Equal(0, status));
        }

        [Fact]
        public void LookupsComeFromTheirCodeTables()
        {
            // Three genders are stored; the third is marked HIDDEN and has no ABBR.
            this.schema.Execute("INSERT INTO TB_GENDER (ID, NAME, ABBR) VALUES (@p0, @p1, @p2)", 1m, "Male", "M");
            this.schema.Execute("INSERT INTO TB_GENDER (ID, NAME, ABBR) VALUES (@p0, @p1, @p2)", 2m, "Female", "F");
            this.schema.Execute("INSERT INTO TB_GENDER (ID, NAME, HIDDEN) VALUES (@p0, @p1, @p2)", 3m, "Retired", 1m);
            var gateway = new LookupGateway(this.database);

            LookupValue[] genders = gateway.GetLookupFor("GENDER").ToArray();
            // The hidden row is dropped, and Female comes before Male even though Male was
            // inserted first with the lower ID.
            Assert.Equal(new[] { "Female", "Male" }, genders.Select(g => g.Display));
            // The value is the letter code, which the Obstetrics page and the body figure compare
            // with "F".
            Assert.Equal("F", genders[0].Value);
            // An unknown lookup name throws InvalidOperationException instead of returning an
            // empty list.
            Assert.Throws<InvalidOperationException>(() => gateway.GetLookupFor("NO_SUCH_LOOKUP"));
        }

        [Fact]
        public void ReferringNamesKeepTheirTypeAfterTheStartReadTheirLookup()
        {
            // Two referring addresses, with address types 2 and 5.
            this.schema.Execute("INSERT INTO TB_PRADDRESS (ID, NAME, TYPE) VALUES (@p0, @p1, @p2)", 1m, "County Hospital", 2m);
            this.schema.Execute("INSERT INTO TB_PRADDRESS (ID, NAME, TYPE) VALUES (@p0, @p1, @p2)", 2m, "Oak Nursing Home", 5m);
            // Clearing the shared DataStore makes this test start without values held over from
            // other tests.
            DataStore.Current.Clear();
            var gateway = new LookupGateway(this.database);

            // The start reads every lookup before the referring page asks for its names with
            // their address type.
            Assert.Null(gateway.GetLookupFor("OTHERREFERRINGNAME").First().FilterValue);
            LookupValue[] names = gateway.GetFilteredLookupForOtherRefRec("OTHERREFERRINGNAME").ToArray();

            Assert.Equal(new[] { "County Hospital", "Oak Nursing Home" }, names.Select(n => n.Display));
            Assert.Equal(new[] { 2m, 5m }, names.Select(n => Convert.ToDecimal(n.FilterValue)));
        }

        [Fact]
        public void PertinentChoicesShowWhatTheChartHoldsAndWhatItRulesOut()
        {
            // Chart prid has impact 1 present and impact 2 ruled out, the other chart holds impact
            // 3, and impact 4 is hidden.
            decimal prid = this.NewChart("Hoe", "Cy", "D-6");
            decimal other = this.NewChart("Joe", "Di", "D-7");
            this.schema.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME) VALUES (@p0, @p1)", 1m, "Front");
            this.schema.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME) VALUES (@p0, @p1)", 2m, "Rear");
            this.schema.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME) VALUES (@p0, @p1)", 3m, "Side");
            this.schema.Execute("INSERT INTO TB_PRMVI_IMPACT (ID, NAME, HIDDEN) VALUES (@p0, @p1, @p2)", 4m, "Retired", 1m);
            this.schema.Execute("INSERT INTO PR_MVI_IMPACT (PRID, ID) VALUES (@p0, @p1)", prid, 1m);
            this.schema.Execute("INSERT INTO PR_MVI_IMPACT_NEGATIVE (PRID, ID) VALUES (@p0, @p1)", prid, 2m);
            this.schema.Execute("INSERT INTO PR_MVI_IMPACT (PRID, ID) VALUES (@p0, @p1)", other, 3m);

            // Each visible TB_PRMVI_IMPACT code is listed, with Present from PR_MVI_IMPACT and
            // NotPresent from PR_MVI_IMPACT_NEGATIVE for this prid only.
            MultiSelectionTable[] choices = new PatientInformationGateway(this.database).GetPertinentTableRecord("PR_MVI_IMPACT", prid, "TB_PRMVI_IMPACT").ToArray();

            Assert.Equal(new[] { "Front", "Rear", "Side" }, choices.Select(c => c.Name));
            // Front is present and Rear is ruled out. Side is neither, because only the other
            // chart holds it, and Retired is missing because it is hidden.
            Assert.Equal(new int?[] { 1, 0, 0 }, choices.Select(c => c.Present));
            Assert.Equal(new int?[] { 0, 1, 0 }, choices.Select(c => c.NotPresent));
        }

        [Fact]
        public void MissingRowsGiveNothing()
        {
            // An anonymous object also serves as a filter, and with no chart 999 the result is
            // empty.
            Assert.Empty(DataContext.Current.Query("PR_MAIN").SelectAllColumns().Where(new { Prid = 999m }).AsRows());
            // The chart and crew gateways return null, not an empty object, for a missing chart.
            Assert.Null(new ChartGateway(this.database).GetAlsAssess(999m));
            Assert.Null(new CrewGateway(this.database).GetSelectedCrewUser(999m));
            TableRow nobody = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            // Only the identity column is set, so Update and Delete find no row, affect 0 rows and
            // throw nothing.
            nobody["SQL_PR_MAIN_ID"] = 999;
            Assert.Equal(0, DataContext.Current.Query("PR_MAIN").Update(nobody).AsNonQuery());
            Assert.Equal(0, DataContext.Current.Query("PR_MAIN").Delete(nobody).AsNonQuery());
        }

        [Fact]
        public void StartLoadingEndsWithTheRulesOfTheStaticScreens()
        {
            // A quick rule on a field of the Times screen (page id 0), on the tables the start knows.
            this.schema.Execute("INSERT INTO TB_REQUIRED_FIELDS_QUICK (COLUMN_ID, TABLE_NAME, COLUMN_NAME) VALUES (@p0, @p1, @p2)", 9001m, "PR_MAIN", "DT_ARRIVE");
            // Metadata is loaded and PrintUploadValidationDataTables is cleared first, so the
            // later wait sees only tables that this run builds.
            FenveVoContext.Current.MetadataTables = new Collection<TableMetadata>(new SqlCeMetadataProvider(this.database).GetAllTables());
            FenveVoContext.Current.PrintUploadValidationDataTables = null;
            var controller = new ApplicationController(null, null, null, null, null, null, null, null, null, null, null, null, this.database, new LookupGateway(this.database), null);

            // As the start loads the lookups, tables and rules once the database is ready.
            typeof(ApplicationController).GetMethod("StartLoadTableThread", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
            // The load runs on a thread kept in the private tableLoadThread field, so the test
            // joins it and allows two minutes.
            var thread = (Thread)typeof(ApplicationController).GetField("tableLoadThread", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);

            Assert.True(thread.Join(TimeSpan.FromMinutes(2)));
            // The quick rule's PR_MAIN.DT_ARRIVE lands under Times. REC_IDVALUE and VS_BPS appear
            // without any rule inserted here, and VitalHeader gets an empty list.
            Assert.Contains("Tables.PR_MAIN.DT_ARRIVE", FenveVoContext.Current.StaticScreenRulesPath["Times"]);
            Assert.Contains("Tables.PR_MAIN.REC_IDVALUE", FenveVoContext.Current.StaticScreenRulesPath["ReceivingHospitalViewControl"]);
            Assert.Contains("Tables.PR_VITALS.VS_BPS", FenveVoContext.Current.StaticScreenRulesPath["BasicVitals"]);
            Assert.Empty(FenveVoContext.Current.StaticScreenRulesPath["VitalHeader"]);
            // The quick rule's COLUMN_ID 9001 appears in a key whose value is 0.
            Assert.Contains(FenveVoContext.Current.StaticScreenRulesCollections, r => r.Value == 0 && r.Key.Contains("9001"));

            // The charts' print and upload status is then read from the tables the rules name.
            Assert.True(SpinWait.SpinUntil(() => FenveVoContext.Current.PrintUploadValidationDataTables != null && FenveVoContext.Current.PrintUploadValidationDataTables.Count == 2, TimeSpan.FromMinutes(1)));
            // These tables are filled after the joined thread ends, hence the spin wait. Their
            // order is not fixed, so the names are sorted before comparing.
            Assert.Equal(new[] { "PR_MAIN", "SERVICES" }, FenveVoContext.Current.PrintUploadValidationDataTables.Select(t => t.TableName).OrderBy(t => t));
        }

        [Fact]
        public void CustomWhereOfARuleKeepsItsColumnsAndOperators()
        {
            // The custom where of a data validation rule, split as the start loads the rules: by
            // AND and OR as words, with the operator each condition names.
            var controller = new ApplicationController(null, null, null, null, null, null, null, null, null, null, null, null, this.database, new LookupGateway(this.database), null);
            // For this string, split on the words and and or, the private GetCustomWhereConditions
            // gives three conditions.
            var conditions = (List<DataValidationCriteria>)typeof(ApplicationController).GetMethod("GetCustomWhereConditions", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(controller, new object[] { "PR_MAIN", "$table$.COLOR_ID=2 and $table$.PAIN_SCORE>=3 or $table$.DT_ONSET IS NULL" });

            // Column names lose $table$. but may keep spaces, hence Trim. The = becomes Equal with
            // "2", >= becomes GreaterThenEqual with "3", and IS NULL becomes IsNull with a null
            // CompValue.
            Assert.Equal(new[] { "COLOR_ID", "PAIN_SCORE", "DT_ONSET" }, conditions.Select(c => c.ColumnName.Trim()));
            Assert.Equal(new object[] { DataValidationCompareOperator.Equal, DataValidationCompareOperator.GreaterThenEqual, DataValidationCompareOperator.IsNull }, conditions.Select(c => (object)c.CompOperator));
            Assert.Equal(new object[] { "2", "3", null }, conditions.Select(c => c.CompValue));
        }

        /// <summary>
        /// A patient and a chart for it, saved as DispatchService.SaveChart saves a new chart.
        /// </summary>
        private decimal NewChart(string lastName, string firstName, string dispatchId)
        {
            // The patient row is inserted first so that its generated PTID can go on the chart.
            TableRow ptMain = DataContext.Current.Query("PT_MAIN").SelectAllColumns().EmptyRow();
            ptMain["LNAME"] = lastName;
            ptMain["FNAME"] = firstName;
            DataContext.Current.Query("PT_MAIN").Insert(ptMain).AsNonQuery("PTID");

            TableRow prMain = DataContext.Current.Query("PR_MAIN").SelectAllColumns().EmptyRow();
            prMain["PTID"] = ptMain["PTID"];
            prMain["DISPID"] = dispatchId;
            prMain["DT_DISP"] = new DateTime(2024, 5, 1, 10, 0, 0);
            DataContext.Current.Query("PR_MAIN").Insert(prMain).AsNonQuery("PRID");
            // PARENT_PRID can only be set once the insert has returned PRID, so a second write
            // makes the chart its own parent.
            prMain["PARENT_PRID"] = prMain["PRID"];
            DataContext.Current.Query("PR_MAIN").Update(prMain).AsNonQuery();
            return (decimal)prMain["PRID"];
        }

        private static string[] Columns(System.Data.DataTable table)
        {
            // Names are upper-cased so the checks do not depend on the schema's case.
            return table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName.ToUpperInvariant()).ToArray();
        }
    }
}
