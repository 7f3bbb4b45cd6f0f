/*
 * Binds an extremities exam view model to database-backed table rows and lookup lists, and writes
 * each edit back through the secondary survey service. AttachModel must run first: it fills the
 * shared Tables and Lookups dictionaries, loads the stored selections into delimited strings, and
 * attaches change listeners. Each change event starts a thread that saves the matching table under
 * a static lock, and a task that asks the chart model whether to highlight. The pertinent-negative
 * branch, and its scratch row and listener, exist only when the services row has PR_PERTNEG equal
 * to 1.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;

    /// <summary>
    /// Controller for Extremities Controller setup
    /// </summary>
    public class ExtremitiesController : Controller
    {
        #region Instance Varaibles
            #region Table Collection
        /// <summary>
        /// Scratch row reused for every PR_EXAM delete and insert; it is created at the end of
        /// AttachModel, so the PR_EXAM save path needs AttachModel to have run.
        /// </summary>
        private TableRow examTableRow;
        /// <summary>
        /// Scratch row for PR_EXAM_NEGATIVE writes; it is created only when pertinent negatives
        /// apply, and the negative listener is attached only in that same case.
        /// </summary>
        private TableRow examTableNegativeRow;

        /// <summary>
        /// Static, so saves from every instance of this controller run one at a time.
        /// </summary>
        private static readonly object saveLock = new object();

        /// <summary>
        /// PHYSICAL VIEW MODEL
        /// </summary>
        private ExtremitiesViewModel extremitiesViewModel;

        /// <summary>
        /// Service to be created to handle all PHYSICAL  related data.
        /// </summary>
        private ISecondarySurveyService secondarySurveyService;

        /// <summary>
        /// Domain Model which holds IDs related to chart table.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// Other Controls LookupService to get lookupdata
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// System.Data.DataTable for mapping with Table PR_EXAM_EXTREMITIES
        /// </summary>
        private DataTable allExtremitiessecondarysurveyTable;

        /// <summary>
        /// System.Data.DataTable for mapping with Table PR_EXAM_NEGATIVE
        /// </summary>
        private DataTable allExtremitiesNegativesecondarysurveyTable;

        /// <summary>
        /// Filtered negative lookup values; AttachModel copies them into the view model's pertinent
        /// list, where the stored Present and NotPresent flags are then applied.
        /// </summary>
        private IEnumerable<FilteredLookupValue> allExtremitiesAssessments;

        /// <summary>
        /// origianl assessments
        /// </summary>
        private ObservableCollection<FilteredLookupValue> originalExtremitiesAssessments;

        /// <summary>
        /// originial assessments retrieved from the database
        /// </summary>
        private ObservableCollection<FilteredLookupValue> originalPertinentExtremitiesAssessments;
            #endregion
            #region Ancillary Collection
        /// <summary>
        /// Dictionary object holding chart list related to PHYSICAL
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();

        /// <summary>
        /// Dictionary object holding table row in the PHYSICAL view model
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Passed to both chart model highlight calls in every change handler; the constructor
        /// replaces it with a new empty list.
        /// </summary>
        private List<string> properties = new List<string>();
            #endregion
        #endregion
        #region Dynamic Model Calls - should be in base class
            #region Multiple Columns
        /// <summary>
        ///     Creates a property on a table that is capable of managing a selection of mutliple columns.
        /// </summary>
        /// <param name="tables">table to attach the newly created variable</param>
        /// <param name="tableName">table name to add property to</param>
        /// <param name="propertyName">Name of the property to create</param>
        /// <param name="lookupType">Name of the lookup to retrieve to populate the propertyName variable</param>
        /// <param name="lookupForProperty">Name of the property in the tableName that is used to store the result of the property name</param>
        protected void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("SkinController-AddPropertyForMultipleSelection"))
            {
                // The closures below index Tables and Lookups with these uppercased names, so both
                // dictionaries must hold uppercase keys.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();

                // The getter and setter close over the controller's Tables and Lookups fields and
                // read them at each call, not at creation, so they see later replacements of those
                // fields.
                tables.GetValue<DynamicModel>(tableName).Property(
                    propertyName, typeof(System.Collections.IEnumerable),
                    () =>
                    {
                        // The stored column holds the selected lookup values as one delimited
                        // string; a missing or empty value gives an empty list rather than an
                        // error.
                        var lookupFor = Tables[tableName].Value<object>(lookupForProperty).ToSafeString();

                        if (string.IsNullOrEmpty(lookupFor))
                        {
                            return new List<LookupValue>();
                        }

                        // Splits on the delimiter, drops empty pieces, trims each one, and keeps
                        // the first lookup whose Value matches it; unmatched ids are silently
                        // dropped. For example, the ids a and b separated by the delimiter, with a
                        // trailing delimiter, give two items, because RemoveEmptyEntries drops the
                        // empty tail.
                        return lookupFor.Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries).Select((v) => v.Trim()).Select
                            ((v) => Lookups[lookupType].FirstOrDefault((l) => (l as LookupValue).Value.Compare(v))).Where((l) => l != null).ToArray();
                    },
                    (s) => Tables[tableName][lookupForProperty] = s != null ? (s as System.Collections.IEnumerable).Cast<LookupValue>().Select((l) => l.Value).Where((v) => v != null).Select((v) => v.ToString()).Join(StringDeclarations.StringDelimiter) : string.Empty);
            }
        }
            #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtremitiesController" /> class.
        /// </summary>
        /// <param name="secondarySurveyService">secondarySurvey Service which handles all the PHYSICAL object fetch operations.</param>
        /// <param name="chartDetails">ChartDetails which holds the information of current chart from which the controller operates.</param>
        /// <param name="lookupService">LookupService services which handles all the Look up data fetch operations.</param>
        public ExtremitiesController(ISecondarySurveyService secondarySurveyService, ChartDetails chartDetails, ILookupService lookupService)
        {
            this.secondarySurveyService = secondarySurveyService;
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
            // Replaces the list made by the field initializer with a fresh empty list.
            this.properties = new List<string>();
        }
        #endregion
        #region API
        /// <summary>
        /// Controller method utilized to fill bind to view model with all appropriate data points.
        /// </summary>
        ///<param name="model">ExtremitiesViewModel.</param>
        /// <param name="tables">passed from fenvevosurveywindow</param>
        /// <param name="lookups">passed from fenvevosurveywindow</param>
        public void AttachModel(ExtremitiesViewModel model, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups)
        {
            using (new Tracer("ExtremitiesController-AttachModel"))
            {
                this.extremitiesViewModel = model;
                // The chart model is fetched by PRID and used later by every change handler to
                // decide on highlighting.
                this.extremitiesViewModel.ChartModel = FenveVoContext.Current.GetChartModel(this.chartDetails.PRID);
                this.Tables = tables;
                this.Lookups = lookups;

                // Overwrites any list the caller passed under this key; the multiple-selection
                // properties below map stored ids through this list.
                this.Lookups[LookupStringDeclarations.GENERALEXTREMITIES] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.GENERALEXTREMITIES));

                #region Loading PR_EXAM.EXTREMITIES

                // Both rows are fetched with the same PRID and a location id of 10; the later
                // reads and writes in this controller use that same value.
                this.Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_EXAM, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID }, { ColumnStringDeclarations.LOCATION_ID, 10}});
                this.Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_EXAM_FINDINGS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID }, { ColumnStringDeclarations.EXAM_LOCATION_ID, 10}});

                // PRID and location are set again on the findings row so a later save carries them
                // even if the fetch returned an empty row.
                this.Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                this.Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS][ColumnStringDeclarations.EXAM_LOCATION_ID] = 10;//on EXT
                // Reading Tables[PR_EXAM] throws KeyNotFoundException unless the caller's
                // dictionary already holds that key; the same holds for SERVICES two statements
                // below.
                this.Tables[TableStringDeclarations.PR_EXAM][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                #endregion Loading PR_EXAM.EXTREMITIES

                #region Defaults and PRNEG Loading

                // Loaded with no filter; DefaultExtremitiesCommand later reads its EXTREMITIES
                // column.
                this.Tables[TableStringDeclarations.PR_DEFAULTS] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_DEFAULTS, new Dictionary<string, object>());
                // A null value converts to 0, so it counts as not applied; only the value 1 turns
                // pertinent negatives on.
                this.extremitiesViewModel.IsPRNEGATIVEApplied = Convert.ToInt32(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]) == 1 ? true : false;

                // The plain assessment list is shown only when pertinent negatives are off, so the
                // two modes never show together.
                this.extremitiesViewModel.ISASSESEEMENTLISTVISIBLE = !this.extremitiesViewModel.IsPRNEGATIVEApplied;
                if (this.extremitiesViewModel.IsPRNEGATIVEApplied)
                {
                    Tables[TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_EXAM_NEGATIVE, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.LOCATION_ID, 10} });

                }
                #endregion Defaults and PRNEG Loading

                // This has to run before the AddPropertyForMultipleSelection calls, which fetch
                // these tables back from extremitiesViewModel.Tables by name.
                Tables.ForEach(t => extremitiesViewModel.Tables.AddTableProperty(t.Key, t.Value));
                Lookups.ForEach(t => extremitiesViewModel.Lookups.AddLookupsProperty(t.Key, t.Value));

                #region PRNEG Assessment Loading
                //If applied load Pertinent Negative.
                if (this.extremitiesViewModel.IsPRNEGATIVEApplied)
                {
                    this.allExtremitiesAssessments = lookupService.GetFilteredLookupFor(LookupStringDeclarations.GENERALEXTREMITIESNEG).Cast<FilteredLookupValue>();
                    extremitiesViewModel.PERTINENTEXTREMITIESASSESSMENT.AddRange(this.allExtremitiesAssessments);

                    // Both stored lists are applied to the lookup entries by Value; the pertinent
                    // list goes second, so it wins when both hold the same value. For example,
                    // Present true in the first and false in the second leaves false.
                    this.originalExtremitiesAssessments = secondarySurveyService.GetExtremitiesAssessments(this.chartDetails.ChartId);
                    this.originalPertinentExtremitiesAssessments = secondarySurveyService.GetPertinentExtremitiesAssessments(this.chartDetails.ChartId);

                    foreach (var assessment in this.originalExtremitiesAssessments)
                    {
                        FilteredLookupValue t = extremitiesViewModel.PERTINENTEXTREMITIESASSESSMENT.Where(o => (o as telviRo.Domain.FilteredLookupValue).Value.ToSafeString() == assessment.Value.ToSafeString()).FirstOrDefault() as FilteredLookupValue;
                        if (t != null)
                        {
                            t.Present = assessment.Present;
                            t.NotPresent = assessment.NotPresent;
                        }
                    }
                    foreach (var assessment in this.originalPertinentExtremitiesAssessments)
                    {
                        FilteredLookupValue t = extremitiesViewModel.PERTINENTEXTREMITIESASSESSMENT.Where(o => (o as telviRo.Domain.FilteredLookupValue).Value.ToSafeString() == assessment.Value.ToSafeString()).FirstOrDefault() as FilteredLookupValue;
                        if (t != null)
                        {
                            t.Present = assessment.Present;
                            t.NotPresent = assessment.NotPresent;
                        }
                    }

                    // This table is the baseline that SaveExtremitiesNegAssessment compares each
                    // new selection against to decide what to delete and insert.
                    this.allExtremitiesNegativesecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM_NEGATIVE, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.LOCATION_ID, 10 } });

                    // Exposes the negative row's EXAM_VALUE_ID column as a selectable list through
                    // the dynamic property.
                    AddPropertyForMultipleSelection(extremitiesViewModel.Tables, TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES, "EXAM_VALUE_NEG_IDVALUE", LookupStringDeclarations.GENERALEXTREMITIES, ColumnStringDeclarations.EXAM_VALUE_ID);

                    if (this.Tables.ContainsKey(TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES) && this.allExtremitiesNegativesecondarysurveyTable != null)
                    {
                        var Extremities = string.Empty;

                        // Builds one ';'-terminated string from every stored row. For example,
                        // stored rows with ids 4 and 9 give "4;9;". The write happens before the
                        // listener is attached, so loading does not start a save.
                        this.allExtremitiesNegativesecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r => Extremities = Extremities + r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() + ";");
                        this.Tables[TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES][ColumnStringDeclarations.EXAM_VALUE_ID] = Extremities;
                    }

                    // The listener is removed before it is added, so running AttachModel again on
                    // the same row does not subscribe the handler twice.
                    if (this.Tables.ContainsKey(TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES))
                    {
                        RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES], OnChangedPR_Exam_Negative_Extremities);
                        AddWeakEventListener(tables[TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES], OnChangedPR_Exam_Negative_Extremities);
                    }

                    this.examTableNegativeRow = new TableRow(TableStringDeclarations.PR_EXAM_NEGATIVE);
                }
                #endregion PRNEG Asessment Loading

                // Baseline of stored PR_EXAM rows that SaveExtremitiesAssessment compares each new
                // selection against.
                this.allExtremitiessecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.LOCATION_ID, 10} });

                AddPropertyForMultipleSelection(extremitiesViewModel.Tables, TableStringDeclarations.PR_EXAM_EXTREMITIES, PropertyStringDeclarations.EXAM_VALUE_IDVALUE, LookupStringDeclarations.GENERALEXTREMITIES, ColumnStringDeclarations.EXAM_VALUE_ID);

                if (this.Tables.ContainsKey(TableStringDeclarations.PR_EXAM_EXTREMITIES) && this.allExtremitiessecondarysurveyTable != null)
                {
                    var Extremities = string.Empty;

                    // Same load as the negative branch: stored ids are joined into one
                    // ';'-terminated string before the listener exists, so the initial fill does
                    // not start a save.
                    this.allExtremitiessecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r => Extremities = Extremities + r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() + ";");
                    this.Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES][ColumnStringDeclarations.EXAM_VALUE_ID] = Extremities;
                }

                if (this.Tables.ContainsKey(TableStringDeclarations.PR_EXAM_EXTREMITIES))
                {
                    RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXAM_EXTREMITIES], OnChangedPR_Exam_Extremities);
                    AddWeakEventListener(tables[TableStringDeclarations.PR_EXAM_EXTREMITIES], OnChangedPR_Exam_Extremities);
                }

                // The findings listener is filtered to the COMMENTS column, so other column
                // changes on that row do not start a save.
                if (this.Tables.ContainsKey(TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS))
                {
                    RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS], OnChangedPR_Exam_Extremities_Findings, ColumnStringDeclarations.COMMENTS);
                    AddWeakEventListener(tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS], OnChangedPR_Exam_Extremities_Findings, ColumnStringDeclarations.COMMENTS);
                }

                // Created after the listeners are attached; a change event that arrives before
                // this line would find a null scratch row.
                this.examTableRow = new TableRow(TableStringDeclarations.PR_EXAM);

                //ExamPert Defaults
                this.extremitiesViewModel.DefaultExtremitiesCommand = new RelayCommand<SkinViewModel>(o => DefaultExtremitiesCommand());

            }
        }
        #endregion
        #region Extremities Section
        /// <summary>
        /// Copies the PR_DEFAULTS EXTREMITIES text into the findings COMMENTS column through the
        /// view model's dynamic model, not straight into the row.
        /// </summary>
        private void DefaultExtremitiesCommand()
        {
            extremitiesViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS).SetValue(ColumnStringDeclarations.COMMENTS, this.Tables[TableStringDeclarations.PR_DEFAULTS]["EXTREMITIES"].ToSafeString());
        }

        /// <summary>
        /// Turns the delimited selection into row changes. Stored ids that are no longer selected
        /// are deleted and newly selected ids are inserted, while ids in both are left alone. For
        /// example, stored 1 and 2 with the new value "2;3" delete 1 and insert 3.
        /// </summary>
        private void SaveExtremitiesAssessment(string newValue)
        {
            using (new Tracer("ExtremitiesController-SaveSkinAssessment"))
            {
                // Empty pieces are removed, so an empty string means nothing is selected and every
                // stored row is deleted.
                var newValues = newValue.Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                if (this.allExtremitiessecondarysurveyTable != null)
                {
                    this.allExtremitiessecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        // Every column of the shared scratch row is set before each delete, so
                        // values from an earlier call do not leak into this one.
                        if (newValues.Where((n) => n == r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_EXAM_ID] != null)
                        {
                            examTableRow[ColumnStringDeclarations.SQL_PR_EXAM_ID] = r[ColumnStringDeclarations.SQL_PR_EXAM_ID];
                            examTableRow[ColumnStringDeclarations.EXAM_VALUE_ID] = r[ColumnStringDeclarations.EXAM_VALUE_ID];
                            examTableRow[ColumnStringDeclarations.LOCATION_ID] = 10;
                            examTableRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                            this.secondarySurveyService.DeleteRow(examTableRow, TableStringDeclarations.PR_EXAM);
                        }
                    });
                }
                // Runs against the baseline as it was before the deletes above, because the table
                // is only reloaded at the end.
                newValues.ForEach(v =>
                {
                    if (this.allExtremitiessecondarysurveyTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() == v).Count() == 0)
                    {
                        // The key is cleared so a key copied in by an earlier delete is not
                        // carried into the insert; only inserts stamp ASSESS_DT.
                        examTableRow[ColumnStringDeclarations.SQL_PR_EXAM_ID] = null;
                        examTableRow[ColumnStringDeclarations.EXAM_VALUE_ID] = v;
                        examTableRow[ColumnStringDeclarations.LOCATION_ID] = 10;
                        examTableRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                        examTableRow["ASSESS_DT"] = DateTime.Now;
                        this.secondarySurveyService.InsertRow(examTableRow, TableStringDeclarations.PR_EXAM);
                    }
                });

                // Reloading makes the next save diff against what is now stored, not against the
                // baseline from AttachModel.
                this.allExtremitiessecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID }, { ColumnStringDeclarations.LOCATION_ID, 10 } });
            }
        }

        /// <summary>
        /// Works the same way as SaveExtremitiesAssessment, but against PR_EXAM_NEGATIVE with its
        /// own key column, scratch row and baseline table.
        /// </summary>
        private void SaveExtremitiesNegAssessment(string newValue)
        {
            using (new Tracer("ExtremitiesController-SaveSkinNegAssessment"))
            {
                // An empty selection deletes every stored negative row for this location.
                var newValues = newValue.Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                //Delete the records whose Values are uncheck and saved in DataBase previously
                if (this.allExtremitiesNegativesecondarysurveyTable != null)
                {
                    this.allExtremitiesNegativesecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (newValues.Where((n) => n == r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString()).Count() == 0 && r["SQL_PR_EXAM_NEGATIVE_ID"] != null)
                        {
                            // The negative save fills examTableNegativeRow, which was created for
                            // PR_EXAM_NEGATIVE; the same key and value columns are set before each
                            // call.
                            this.examTableNegativeRow["SQL_PR_EXAM_NEGATIVE_ID"] = r["SQL_PR_EXAM_NEGATIVE_ID"];
                            this.examTableNegativeRow[ColumnStringDeclarations.EXAM_VALUE_ID] = r[ColumnStringDeclarations.EXAM_VALUE_ID];
                            this.examTableNegativeRow[ColumnStringDeclarations.LOCATION_ID] = 10;
                            this.examTableNegativeRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                            this.secondarySurveyService.DeleteRow(examTableNegativeRow, TableStringDeclarations.PR_EXAM_NEGATIVE);
                        }
                    });
                }
                // Inserts only ids that have no row in the baseline as it was before this call's
                // deletes.
                newValues.ForEach(v =>
                {
                    if (this.allExtremitiesNegativesecondarysurveyTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() == v).Count() == 0)
                    {
                        // The negative key is cleared so a key copied in by an earlier delete does
                        // not carry into this insert.
                        this.examTableNegativeRow["SQL_PR_EXAM_NEGATIVE_ID"] = null;
                        this.examTableNegativeRow[ColumnStringDeclarations.EXAM_VALUE_ID] = v;
                        this.examTableNegativeRow[ColumnStringDeclarations.LOCATION_ID] = 10;
                        this.examTableNegativeRow[ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                        this.examTableNegativeRow["ASSESS_DT"] = DateTime.Now;
                        this.secondarySurveyService.InsertRow(examTableNegativeRow, TableStringDeclarations.PR_EXAM_NEGATIVE);
                    }
                });

                // Refreshes the negative baseline so the next diff sees the rows just written.
                this.allExtremitiesNegativesecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM_NEGATIVE, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.chartDetails.PRID }, { ColumnStringDeclarations.LOCATION_ID, 10 } });
            }
        }

        /// <summary>
        /// Saves and highlighting run at the same time on separate threads, so the order in which
        /// they finish is not fixed; the highlight task reads the live row.
        /// </summary>
        private void OnChangedPR_Exam_Extremities(object sender, PropertyChangedEventArgs args)
        {
            // The table key is passed as the thread argument, and SaveTableRowThread uses it to
            // choose which save to run.
            new Thread(this.SaveTableRowThread).Start(TableStringDeclarations.PR_EXAM_EXTREMITIES);

            // The chart model decides from the sender, the event and the properties list whether
            // to update the highlight for this row.
            Task.Factory.StartNew(() =>
            {
                if (this.extremitiesViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    this.extremitiesViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES]);
                }
            });
        }

        /// <summary>
        /// Same pattern for the negative row; it is attached only when pertinent negatives apply.
        /// </summary>
        private void OnChangedPR_Exam_Negative_Extremities(object sender, PropertyChangedEventArgs args)
        {
            new Thread(this.SaveTableRowThread).Start(TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES);

            Task.Factory.StartNew(() =>
            {
                if (this.extremitiesViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    this.extremitiesViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES]);
                }
            });
        }

        /// <summary>
        /// Attached for the COMMENTS column only, and saves the whole findings row.
        /// </summary>
        private void OnChangedPR_Exam_Extremities_Findings(object sender, PropertyChangedEventArgs args)
        {
            new Thread(this.SaveTableRowThread).Start(TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS);

            Task.Factory.StartNew(() =>
            {
                if (this.extremitiesViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                {
                    this.extremitiesViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS]);
                }
            });
        }

        private void SaveTableRowThread(object obj)
        {
            // Saves run one at a time; a save requested while another is in progress on any of
            // the three tables waits for it, because the lock is static and shared by every
            // instance of this controller.
            try
            {
                lock (saveLock)
                {
                    // The argument is compared with the three table keys; any other value falls
                    // through and saves nothing.
                    if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_EXAM_EXTREMITIES)
                    {
                        // Reads the current delimited selection from the row at save time, so a
                        // burst of changes saves the latest value.
                        var Genskin = this.Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES][ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString();
                        SaveExtremitiesAssessment(Genskin);
                    }
                    else if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES)
                    {
                        var GenskinNegVal = this.Tables[TableStringDeclarations.PR_EXAM_NEGATIVE_EXTREMITIES][ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString();
                        SaveExtremitiesNegAssessment(GenskinNegVal);
                    }
                    else if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS)
                    {
                        // Each findings save stamps the assessment time and sets the location
                        // again before the row is written.
                        Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS]["ASSESS_DT"] = DateTime.Now;
                        Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS]["EXAM_LOCATION_ID"] = 10;//on Extremities
                        // The findings key column name is passed for both key arguments.
                        secondarySurveyService.SaveTableRow(Tables[TableStringDeclarations.PR_EXAM_EXTREMITIES_FINDINGS], TableStringDeclarations.PR_EXAM_FINDINGS, ColumnStringDeclarations.SQL_PR_EXAM_FINDINGS_ID, ColumnStringDeclarations.SQL_PR_EXAM_FINDINGS_ID);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown; an unhandled exception on a plain Thread
                // would end the process.
                new FileLogger().LogApplicationError(ex);
            }
        }
        #endregion Extremities Section
    }
}
