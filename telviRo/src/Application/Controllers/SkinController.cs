/*
 * Keeps a chart's skin exam selections, pertinent-negative selections and findings comments in
 * sync with the data service. AttachModel must run first: it loads the rows, shares the caller's
 * table and lookup dictionaries with the view model, and then subscribes to row changes. Each
 * change starts a background save that diffs the stored selection string against the database rows
 * and deletes or inserts rows to match. Saves are serialized on one lock, and a separate task
 * updates chart highlighting. Multi-select values live as one delimited string in a row column,
 * which a dynamic list property converts to and from lookup items.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace telviRo.Application.Controllers
{
    public class SkinController : Framework.Controller
    {
        /// <summary>
        /// Both dictionaries are replaced by the caller's instances in AttachModel, so rows and
        /// lookups added here are also visible to the caller.
        /// </summary>
        Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Passed to every highlight call in the change handlers.
        /// </summary>
        List<string> properties = new List<string>();
        /// <summary>
        /// Scratch row reused for every PR_EXAM delete and insert; its key columns are overwritten
        /// before each service call.
        /// </summary>
        TableRow examTableRow;
        /// <summary>
        /// Negative-table counterpart of examTableRow; it is only created when pertinent negatives
        /// apply.
        /// </summary>
        TableRow examTableNegativeRow;
        private static readonly object saveLock = new object();
        SkinViewModel skinViewModel;
        ISecondarySurveyService secondarySurveyService;
        ChartDetails chartDetails;
        ILookupService lookupService;
        /// <summary>
        /// Snapshot of the stored PR_EXAM rows, used as the "before" side of the selection diff and
        /// reloaded after each save.
        /// </summary>
        DataTable allSkinsecondarysurveyTable;
        DataTable allSkinNegativesecondarysurveyTable;
        IEnumerable<FilteredLookupValue> allSkinAssessments;
        ObservableCollection<FilteredLookupValue> originalSkinAssessments;
        ObservableCollection<FilteredLookupValue> originalPertinentSkinAssessments;
        public SkinController(ISecondarySurveyService secondarySurveyService, ChartDetails chartDetails, ILookupService lookupService)
        {
            this.secondarySurveyService = secondarySurveyService;
            this.chartDetails = chartDetails;
            this.lookupService = lookupService;
            properties = new List<string>();
        }

        /// <summary>
        /// Requires the caller's tables to already hold a SERVICES row, because its PR_PERTNEG
        /// column is read below and a missing key throws.
        /// </summary>
        public void AttachModel(SkinViewModel model, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups)
        {
            using (new Tracer("SkinController-AttachModel"))
            {
                skinViewModel = model;
                // ChartModel is needed later by the change handlers for highlighting.
                skinViewModel.ChartModel = FenveVoContext.Current.GetChartModel(chartDetails.PRID);

                this.Tables = tables;
                this.Lookups = lookups;

                Lookups[LookupStringDeclarations.SKINASSESSMENT] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.SKINASSESSMENT));

                // Rows are fetched by chart PRID and location 1, the fixed location this
                // controller uses for every read and write.
                Tables[TableStringDeclarations.PR_EXAM] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_EXAM, new Dictionary<string, object>() {
                                                                                                                                    { ColumnStringDeclarations.PRID, chartDetails.PRID },
                                                                                                                                    { ColumnStringDeclarations.LOCATION_ID, 1 } });

                Tables[TableStringDeclarations.PR_EXAM_FINDINGS] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_EXAM_FINDINGS, new Dictionary<string, object>() {
                                                                                                                                       { ColumnStringDeclarations.PRID, chartDetails.PRID },
                                                                                                                                       { ColumnStringDeclarations.EXAM_LOCATION_ID, 1 } });

                // Key columns are written back onto the rows so they carry PRID and location even
                // if the service returned an empty row.
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS][ColumnStringDeclarations.EXAM_LOCATION_ID] = 1;

                Tables[TableStringDeclarations.PR_EXAM][ColumnStringDeclarations.PRID] = chartDetails.PRID;
                // Defaults are fetched with no filter; only its SKIN column is used, by
                // DefaultSkinCommand.
                Tables[TableStringDeclarations.PR_DEFAULTS] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_DEFAULTS, new Dictionary<string, object>());

                // Convert.ToInt32 turns a null column into 0, so a missing flag means pertinent
                // negatives are off, and only the value 1 turns them on.
                skinViewModel.IsPRNEGATIVEApplied = Convert.ToInt32(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]) == 1 ? true : false;
                skinViewModel.ISASSESEEMENTLISTVISIBLE = !skinViewModel.IsPRNEGATIVEApplied;
                if (skinViewModel.IsPRNEGATIVEApplied)
                {
                    Tables[TableStringDeclarations.PR_EXAM_NEGATIVE] = secondarySurveyService.GetTableRow(TableStringDeclarations.PR_EXAM_NEGATIVE, new Dictionary<string, object>() {
                                                                                                                                    { ColumnStringDeclarations.PRID, chartDetails.PRID },
                                                                                                                                    { ColumnStringDeclarations.LOCATION_ID, 1 } });
                }

                IDictionary<string, TableRow> dataSource = Tables;
                dataSource.ForEach(t =>
                {
                    // Rows are registered by reference, so the EXAM_VALUE_ID strings written into
                    // them further down are seen through the view model.
                    skinViewModel.Tables.AddTableProperty(t.Key, t.Value);
                });

                Dictionary<string, ObservableCollection<object>> dictionary = Lookups;
                dictionary.ForEach(t =>
                {
                    skinViewModel.Lookups.AddLookupsProperty(t.Key.ToString(), t.Value);
                });
                if (skinViewModel.IsPRNEGATIVEApplied)
                {
                    // Every filtered negative lookup is listed; the saved assessments below only
                    // set Present/NotPresent on entries whose Value string matches, and values
                    // with no lookup entry are ignored.
                    allSkinAssessments = lookupService.GetFilteredLookupFor(LookupStringDeclarations.SKINASSESMENTNEG);
                    skinViewModel.PERTINENTSKINASSESSMENT.AddRange(allSkinAssessments);
                    originalSkinAssessments = secondarySurveyService.GetSkinAssessments(chartDetails.ChartId);
                    originalPertinentSkinAssessments = secondarySurveyService.GetPertinentSkinAssessments(chartDetails.ChartId);
                    foreach (FilteredLookupValue assessment in originalSkinAssessments)
                    {
                        FilteredLookupValue item = skinViewModel.PERTINENTSKINASSESSMENT.Where(o => (o as FilteredLookupValue).Value.ToSafeString() == assessment.Value.ToSafeString()).FirstOrDefault() as FilteredLookupValue;
                        if (item != null)
                        {
                            item.Present = assessment.Present;
                            item.NotPresent = assessment.NotPresent;
                        }
                    }
                    // Runs after the first overlay, so for a value found in both saved lists the
                    // pertinent assessment's flags win.
                    foreach (FilteredLookupValue assessment in originalPertinentSkinAssessments)
                    {
                        FilteredLookupValue item = skinViewModel.PERTINENTSKINASSESSMENT.Where(o => (o as FilteredLookupValue).Value.ToSafeString() == assessment.Value.ToSafeString()).FirstOrDefault() as FilteredLookupValue;
                        if (item != null)
                        {
                            item.Present = assessment.Present;
                            item.NotPresent = assessment.NotPresent;
                        }
                    }
                    allSkinNegativesecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM_NEGATIVE,
                            new Dictionary<string, object>()
                            {
                                { ColumnStringDeclarations.PRID, chartDetails.PRID },
                                { ColumnStringDeclarations.LOCATION_ID, 1 }
                            });

                    // Registers the list property before the stored string is built; its getter
                    // reads the row lazily, so ordering here is not critical.
                    AddPropertyForMultipleSelection(skinViewModel.Tables, TableStringDeclarations.PR_EXAM_NEGATIVE, "EXAM_VALUE_NEG_IDVALUE", LookupStringDeclarations.SKINASSESSMENT, ColumnStringDeclarations.EXAM_VALUE_ID);
                    if (Tables.ContainsKey(TableStringDeclarations.PR_EXAM_NEGATIVE) && allSkinNegativesecondarysurveyTable != null)
                    {
                        string skin = string.Empty;
                        // Joins every stored EXAM_VALUE_ID with a trailing ';', e.g. rows 4 and 7
                        // give "4;7;".
                        allSkinNegativesecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r =>
                        {
                            skin += r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() + ";";
                        });
                        Tables[TableStringDeclarations.PR_EXAM_NEGATIVE][ColumnStringDeclarations.EXAM_VALUE_ID] = skin;
                    }

                    if (Tables.ContainsKey(TableStringDeclarations.PR_EXAM_NEGATIVE))
                    {
                        // Removing before adding keeps one subscription if AttachModel runs again.
                        // Subscribing after the string above is written keeps that initial write
                        // from triggering a save.
                        RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXAM_NEGATIVE], OnChangedPR_Exam_Negative);
                        AddWeakEventListener(tables[TableStringDeclarations.PR_EXAM_NEGATIVE], OnChangedPR_Exam_Negative);
                    }

                    examTableNegativeRow = new TableRow(TableStringDeclarations.PR_EXAM_NEGATIVE);
                }
                allSkinsecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM,
                        new Dictionary<string, object>()
                    {
                        { ColumnStringDeclarations.PRID, chartDetails.PRID },
                        { ColumnStringDeclarations.LOCATION_ID, 1 }
                    });

                AddPropertyForMultipleSelection(skinViewModel.Tables, TableStringDeclarations.PR_EXAM, PropertyStringDeclarations.EXAM_VALUE_IDVALUE, LookupStringDeclarations.SKINASSESSMENT, ColumnStringDeclarations.EXAM_VALUE_ID);

                // Same joining as for the negative table; the result becomes the starting value
                // the save diff compares against.
                if (Tables.ContainsKey(TableStringDeclarations.PR_EXAM) && allSkinsecondarysurveyTable != null)
                {
                    string skin = string.Empty;
                    allSkinsecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        skin += r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() + ";";
                    });
                    Tables[TableStringDeclarations.PR_EXAM][ColumnStringDeclarations.EXAM_VALUE_ID] = skin;

                }

                if (Tables.ContainsKey(TableStringDeclarations.PR_EXAM))
                {

                    RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXAM], OnChangedPR_Exam);
                    AddWeakEventListener(tables[TableStringDeclarations.PR_EXAM], OnChangedPR_Exam);
                }
                if (Tables.ContainsKey(TableStringDeclarations.PR_EXAM_FINDINGS))
                {
                    // Findings are watched for the COMMENTS column only.
                    RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXAM_FINDINGS], OnChangedPR_ExamFindings, ColumnStringDeclarations.COMMENTS);
                    AddWeakEventListener(tables[TableStringDeclarations.PR_EXAM_FINDINGS], OnChangedPR_ExamFindings, ColumnStringDeclarations.COMMENTS);
                }


                // Created last; it must exist before the first PR_EXAM change reaches
                // SaveSkinAssessment.
                examTableRow = new TableRow(TableStringDeclarations.PR_EXAM);

                skinViewModel.DefaultSkinCommand = new RelayCommand<SkinViewModel>(o => DefaultSkinCommand());
            }
        }
        void DefaultSkinCommand()
        {
            // Copies the default skin text from PR_DEFAULTS into the findings comments through the
            // view model's dynamic model; a null default becomes an empty string via ToSafeString.
            skinViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXAM_FINDINGS).SetValue<string>(ColumnStringDeclarations.COMMENTS, Tables[TableStringDeclarations.PR_DEFAULTS][ColumnStringDeclarations.SKIN].ToSafeString());
        }
        /// <summary>
        /// Adds a list-valued dynamic property backed by one delimited string column of a table
        /// row. Names are upper-cased, so the Tables and Lookups keys must be upper-case to be
        /// found.
        /// </summary>
        protected void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("SkinController-AddPropertyForMultipleSelection"))
            {
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                tables.GetValue<DynamicModel>(tableName).Property(propertyName, typeof(IEnumerable),
                () =>
                {
                    // The getter splits the stored string, trims each part and maps it to the
                    // first lookup whose Value compares equal; parts with no match are dropped.
                    // For example, stored values A, B and X where X has no lookup yield two items.
                    // An empty string yields an empty list.
                    string values = Tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                    if (string.IsNullOrEmpty(values))
                        return new List<LookupValue>();
                    return values.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                                    .Select(v => v.Trim())
                                    .Select(v => Lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v)))
                                    .Where(l => l != null).ToArray();
                },
                s =>
                {
                    // The setter writes back the non-null lookup Values joined by the delimiter,
                    // and null clears the column to an empty string. Writing the column raises the
                    // row change that triggers a save.
                    Tables[tableName][lookupForProperty] = s != null ? (s as IEnumerable).Cast<LookupValue>().Select(l => l.Value).Where(v => v != null).Select(v => v.ToString()).Join(StringDeclarations.StringDelimiter) : string.Empty;
                }
            );
            }
        }

        /// <summary>
        /// Makes the stored PR_EXAM rows match newValue. For example, with stored rows 3 and 5 and
        /// a new value of 5 and 8, row 3 is deleted and 8 is inserted. Comparison is by exact
        /// string.
        /// </summary>
        private void SaveSkinAssessment(string newValue)
        {
            using (new Tracer("SkinController-SaveSkinAssessment"))
            {
                string[] newValues = newValue.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                if (allSkinsecondarysurveyTable != null)
                {
                    allSkinsecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        // Only rows that have an exam id are deleted, since the delete is
                        // addressed by that id.
                        if (newValues.Where(n => n == r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_EXAM_ID] != null)
                        {
                            examTableRow[ColumnStringDeclarations.SQL_PR_EXAM_ID] = r[ColumnStringDeclarations.SQL_PR_EXAM_ID];
                            examTableRow[ColumnStringDeclarations.EXAM_VALUE_ID] = r[ColumnStringDeclarations.EXAM_VALUE_ID];
                            examTableRow[ColumnStringDeclarations.LOCATION_ID] = 1;
                            examTableRow[ColumnStringDeclarations.PRID] = chartDetails.PRID;

                            secondarySurveyService.DeleteRow(examTableRow, TableStringDeclarations.PR_EXAM);
                        }
                    });
                }


                newValues.ForEach(v =>
                {
                    // A value already present in the snapshot is left alone, so duplicates in
                    // newValue do not insert twice.
                    if (allSkinsecondarysurveyTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() == v).Count() == 0)
                    {
                        // The id is cleared so the insert does not reuse the id left on the
                        // scratch row by a previous delete.
                        examTableRow[ColumnStringDeclarations.SQL_PR_EXAM_ID] = null;
                        examTableRow[ColumnStringDeclarations.EXAM_VALUE_ID] = v;
                        examTableRow[ColumnStringDeclarations.LOCATION_ID] = 1;
                        examTableRow[ColumnStringDeclarations.PRID] = chartDetails.PRID;
                        examTableRow["ASSESS_DT"] = DateTime.Now;
                        secondarySurveyService.InsertRow(examTableRow, TableStringDeclarations.PR_EXAM);
                    }
                });

                // Reloads the snapshot so the next diff sees the new rows and their ids; without
                // this, a later save would insert the same values again.
                allSkinsecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM,
                        new Dictionary<string, object>()
                    {
                        { ColumnStringDeclarations.PRID, chartDetails.PRID },
                        { ColumnStringDeclarations.LOCATION_ID, 1 }
                    });
            }
        }
        /// <summary>
        /// Mirrors SaveSkinAssessment for PR_EXAM_NEGATIVE, keyed by SQL_PR_EXAM_NEGATIVE_ID.
        /// </summary>
        private void SaveSkinNegAssessment(string newValue)
        {
            using (new Tracer("SkinController-SaveSkinNegAssessment"))
            {
                string[] newValues = newValue.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                if (allSkinNegativesecondarysurveyTable != null)
                {
                    allSkinNegativesecondarysurveyTable.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (newValues.Where(n => n == r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString()).Count() == 0 && r["SQL_PR_EXAM_NEGATIVE_ID"] != null)
                        {
                            examTableNegativeRow["SQL_PR_EXAM_NEGATIVE_ID"] = r["SQL_PR_EXAM_NEGATIVE_ID"];
                            examTableNegativeRow[ColumnStringDeclarations.EXAM_VALUE_ID] = r[ColumnStringDeclarations.EXAM_VALUE_ID];
                            examTableNegativeRow[ColumnStringDeclarations.LOCATION_ID] = 1;
                            examTableNegativeRow[ColumnStringDeclarations.PRID] = chartDetails.PRID;

                            secondarySurveyService.DeleteRow(examTableNegativeRow, TableStringDeclarations.PR_EXAM_NEGATIVE);
                        }
                    });
                }


                newValues.ForEach(v =>
                {
                    // A value already stored is skipped, so only values new to the snapshot are
                    // inserted.
                    if (allSkinNegativesecondarysurveyTable.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString() == v).Count() == 0)
                    {
                        examTableNegativeRow["SQL_PR_EXAM_NEGATIVE_ID"] = null;
                        examTableNegativeRow[ColumnStringDeclarations.EXAM_VALUE_ID] = v;
                        examTableNegativeRow[ColumnStringDeclarations.LOCATION_ID] = 1;
                        examTableNegativeRow[ColumnStringDeclarations.PRID] = chartDetails.PRID;
                        examTableNegativeRow["ASSESS_DT"] = DateTime.Now;
                        secondarySurveyService.InsertRow(examTableNegativeRow, TableStringDeclarations.PR_EXAM_NEGATIVE);
                    }
                });

                // Reloading keeps the negative snapshot current for the next diff.
                allSkinNegativesecondarysurveyTable = secondarySurveyService.GetDataTable(TableStringDeclarations.PR_EXAM_NEGATIVE,
                        new Dictionary<string, object>()
                    {
                        { ColumnStringDeclarations.PRID, chartDetails.PRID },
                        { ColumnStringDeclarations.LOCATION_ID, 1 }
                    });
            }
        }
        private void SaveTableRowThread(object obj)
        {

            // Saves run one at a time; a save that starts while another is still running waits
            // for it and then reads the current value. The lock is static, so this gate is
            // shared by every SkinController instance.
            lock (saveLock)
            {
                // The thread argument is the table name; names other than the three handled here,
                // and null, do nothing.
                if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_EXAM)
                {
                    string newValue = Tables[TableStringDeclarations.PR_EXAM][ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString();
                    SaveSkinAssessment(newValue);
                }
                else if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_EXAM_NEGATIVE)
                {
                    string newValue = Tables[TableStringDeclarations.PR_EXAM_NEGATIVE][ColumnStringDeclarations.EXAM_VALUE_ID].ToSafeString();
                    SaveSkinNegAssessment(newValue);
                }
                else if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_EXAM_FINDINGS)
                {
                    // The assessment time and location are stamped on each save before the
                    // findings row is saved by its id column.
                    Tables[TableStringDeclarations.PR_EXAM_FINDINGS]["ASSESS_DT"] = DateTime.Now;
                    Tables[TableStringDeclarations.PR_EXAM_FINDINGS]["EXAM_LOCATION_ID"] = 1;
                    secondarySurveyService.SaveTableRow(Tables[TableStringDeclarations.PR_EXAM_FINDINGS], TableStringDeclarations.PR_EXAM_FINDINGS, ColumnStringDeclarations.SQL_PR_EXAM_FINDINGS_ID, ColumnStringDeclarations.SQL_PR_EXAM_FINDINGS_ID);
                }
            }
        }
        /// <summary>
        /// Each property change starts a new thread for the save, so a burst of changes queues
        /// several threads on the save lock. The highlight task runs alongside the save, with no
        /// ordering between the two.
        /// </summary>
        void OnChangedPR_Exam(object sender, PropertyChangedEventArgs args)
        {
            (new Thread(new ParameterizedThreadStart(SaveTableRowThread))).Start(TableStringDeclarations.PR_EXAM);
            Task.Factory.StartNew(() =>
            {
                if (skinViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                    skinViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_EXAM]);
            });
        }

        /// <summary>
        /// Same pattern as OnChangedPR_Exam, for the pertinent-negative row.
        /// </summary>
        void OnChangedPR_Exam_Negative(object sender, PropertyChangedEventArgs args)
        {
            (new Thread(new ParameterizedThreadStart(SaveTableRowThread))).Start(TableStringDeclarations.PR_EXAM_NEGATIVE);
            Task.Factory.StartNew(() =>
            {
                if (skinViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                    skinViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_EXAM_NEGATIVE]);
            });
        }

        /// <summary>
        /// Same pattern, raised only for COMMENTS changes because of the filtered subscription.
        /// </summary>
        void OnChangedPR_ExamFindings(object sender, PropertyChangedEventArgs args)
        {
            (new Thread(new ParameterizedThreadStart(SaveTableRowThread))).Start(TableStringDeclarations.PR_EXAM_FINDINGS);
            Task.Factory.StartNew(() =>
            {
                if (skinViewModel.ChartModel.CanInvokeHighlight(sender, args, properties))
                    skinViewModel.ChartModel.OnChangeHighlightProperty(properties, Tables[TableStringDeclarations.PR_EXAM_FINDINGS]);
            });
        }
    }
}
