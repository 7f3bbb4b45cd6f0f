/*
 * Reads and writes secondary-survey records for one patient record, mixing two data paths: direct
 * table queries through DataContext.Current and calls forwarded to the injected survey gateway.
 * The single-row getters filter a table on PRID (PTID for patient weight) and take the first
 * match, falling back to the table's EmptyRow() when the id is null or nothing matches.
 * SaveTableRow chooses insert or update from whether the key column holds a value, and
 * SaveAssessment and SaveBodyAnnotations both route through it. Collections from the gateway are
 * copied into new lists or ObservableCollections. The only state is the gateway, so the methods
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Each direct query is built from DataContext.Current when the method runs, so results follow
    /// whatever data context is current at that moment.
    /// </summary>
    internal class SecondarySurveyService : ISecondarySurveyService
    {
        /// <summary>
        /// Serves the collection reads, the deletes, InsertDefaults and GetLookup; the single-row
        /// reads and writes below skip it and go to DataContext.Current directly.
        /// </summary>
        private readonly ISecondarySurveyGateway surveyGateway;

        public SecondarySurveyService(ISecondarySurveyGateway surveyGateway)
        {
            this.surveyGateway = surveyGateway;
        }

        /// <summary>
        /// With at least one criterion, returns the first row matching all of them; with an empty
        /// dictionary, returns the first row of the whole table. If nothing is found, either branch
        /// returns EmptyRow() instead of null. A null dictionary throws a NullReferenceException
        /// when Keys is read. For example, criteria { PRID: 5 } with no matching row yields an
        /// empty row built from the table's columns.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            if (criteria.Keys.Count > 0)
            {
                // No ordering is applied, so when several rows match, the first one is whichever
                // the query returns first.
                var query = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows();
                var row = query.FirstOrDefault();
                if (row != null)
                {
                    return row;
                }
                else
                {
                    return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
                }
            }
            else
            {
                var row = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
                if (row != null)
                {
                    return row;
                }
                else
                {
                    return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
                }
            }
        }

        /// <summary>
        /// Copies the gateway's sequence into a new list, so the caller can add or remove items
        /// without touching what the gateway returned.
        /// </summary>
        public List<object> GetBodyExamAssessent(decimal chartId)
        {
            return new List<object>(this.surveyGateway.GetBodyExamAssessent(chartId));
        }

        public bool InsertDefaults(decimal cmdfacId, decimal chartId)
        {
            return this.surveyGateway.InsertDefaults(cmdfacId, chartId);
        }

        /// <summary>
        /// Returns every PR_EXAM row for the PRID as a DataTable. pridObject.Value is read without
        /// a HasValue check, so a null id throws InvalidOperationException here.
        /// GetEditableSkinSecondarySurvey returns an empty row in that case instead.
        /// </summary>
        public DataTable GetSkinSecondarySurvey(decimal? pridObject)
        {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM)
                .SelectAllColumns()
                .Where(new { PRID = pridObject.Value })
                .AsTable();                            
        }

        /// <summary>
        /// Returns the first PR_EXAM row for the PRID, or an empty PR_EXAM row when the id is null
        /// or nothing matches. The GetEditable methods below follow the same steps, each on its own
        /// table.
        /// </summary>
        public TableRow GetEditableSkinSecondarySurvey(decimal? pridObject)
        {
            TableRow row = null;

            // A null id skips the query entirely, so row stays null and the empty-row branch is
            // taken.
            if (pridObject.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_EXAM)
                .SelectAllColumns()
                .Where(new { PRID = pridObject.Value })
                .AsRows();

                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// True when the insert affected at least one row.
        /// </summary>
        public bool InsertSkinSecondarySurvey(TableRow row)
        {            
                int affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_EXAM).Insert(row).AsNonQuery();
                return affectedRows > 0;            
        }

        /// <summary>
        /// Which row gets deleted is decided by Delete from the row's contents; false when nothing
        /// was removed.
        /// </summary>
        public bool DeleteSkinSecondarySurvey(TableRow row)
        {            
                int affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_EXAM).Delete(row).AsNonQuery();
                return affectedRows > 0;
            
        }

        /// <summary>
        /// Unlike GetTableRow, the criteria go straight to Where with no separate branch for an
        /// empty dictionary, and every matching row is returned.
        /// </summary>
        public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
        {
            DataTable dt = DataContext.Current.Query(tableName)
               .SelectAllColumns()
               .Where(criteria)
               .AsTable();

            return dt;
        }

        /// <summary>
        /// Generic counterpart of DeleteSkinSecondarySurvey that works on any named table.
        /// </summary>
        public bool DeleteRow(TableRow tableRow, string tableName)
        {
            int affectedRows = DataContext.Current.Query(tableName).Delete(tableRow).AsNonQuery();
            return affectedRows > 0;
        }

        /// <summary>
        /// Generic counterpart of InsertSkinSecondarySurvey; true when at least one row was
        /// inserted.
        /// </summary>
        public bool InsertRow(TableRow tableRow, string tableName)
        {
            int affectedRows = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
            return affectedRows > 0;
        }

        /// <summary>
        /// The patientId argument is matched against the PRID column of PR_INJURY_ASSESSMENT.
        /// </summary>
        public TableRow GetEditableInjuryAssessment(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_INJURY_ASSESSMENT)
                .SelectAllColumns()
                .Where(new { PRID = patientId.Value })
                .AsRows();

                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_INJURY_ASSESSMENT).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Same lookup as above, on PR_BURNS.
        /// </summary>
        public TableRow GetEditableBurnAssessment(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_BURNS).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_BURNS).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Same lookup, on PR_EXAM_BURNS.
        /// </summary>
        public TableRow GetEditableBurnExaminationDetails(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_EXAM_BURNS).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM_BURNS).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Same lookup, on PR_BURNS_ANNOTATION.
        /// </summary>
        public TableRow GetEditableRuleOf9Annotations(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_BURNS_ANNOTATION).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_BURNS_ANNOTATION).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Same lookup, on PR_EXAM_DRAWING.
        /// </summary>
        public TableRow GetEditableBodyAnnotations(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_EXAM_DRAWING).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM_DRAWING).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Uses the same table and filter as GetEditableSkinSecondarySurvey, so both return the
        /// same row for a given id.
        /// </summary>
        public TableRow GetEditableBodyAssessments(decimal? patientId)
        {
              TableRow row = null;

            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_EXAM)
                .SelectAllColumns()
                .Where(new { PRID = patientId.Value })
                .AsRows();

                row = query.FirstOrDefault();
            }
            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Same lookup, on PR_EXAM_NEGATIVE.
        /// </summary>
        public TableRow GetEditableBodyPertinentAssessments(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_EXAM_NEGATIVE).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM_NEGATIVE).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Same lookup, on PR_EXAM_FINDINGS.
        /// </summary>
        public TableRow GetEditableBodyFindings(decimal? patientId)
        {
            TableRow row = null;
            if (patientId.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PR_EXAM_FINDINGS).SelectAllColumns().Where(new { PRID = patientId.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_EXAM_FINDINGS).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// Wraps the gateway's results in a new ObservableCollection, which raises change
        /// notifications when items are added or removed later. The following collection getters do
        /// the same with their own gateway calls.
        /// </summary>
        public ObservableCollection<FilteredLookupValue> GetBodyAssessments(decimal patientId)
        {
            return new ObservableCollection<FilteredLookupValue>(this.surveyGateway.GetBodyAssessments(patientId));
        }

        public ObservableCollection<FilteredLookupValue> GetPertinentBodyAssessments(decimal patientId)
        {
            return new ObservableCollection<FilteredLookupValue>(this.surveyGateway.GetPertinentBodyAssessments(patientId));
        }

        public ObservableCollection<FilteredLookupValue> GetSkinAssessments(decimal patientId)
        {
            return new ObservableCollection<FilteredLookupValue>(this.surveyGateway.GetSkinAssessments(patientId));
        }

        public ObservableCollection<FilteredLookupValue> GetPertinentSkinAssessments(decimal patientId)
        {
            return new ObservableCollection<FilteredLookupValue>(this.surveyGateway.GetPertinentSkinAssessments(patientId));
        }

        public ObservableCollection<FilteredLookupValue> GetExtremitiesAssessments(decimal patientId)
        {
            return new ObservableCollection<FilteredLookupValue>(this.surveyGateway.GetExtremitiesAssessments(patientId));
        }

        public ObservableCollection<FilteredLookupValue> GetPertinentExtremitiesAssessments(decimal patientId)
        {
            return new ObservableCollection<FilteredLookupValue>(this.surveyGateway.GetPertinentExtremitiesAssessments(patientId));
        }

        public ObservableCollection<AssessmentFindings> GetBodyFindings(decimal patientId)
        {
            return new ObservableCollection<AssessmentFindings>(this.surveyGateway.GetBodyFindings(patientId));
        }

        public ObservableCollection<InjuryAssessment> GetInjuryAssessments(decimal patientId)
        {
            return new ObservableCollection<InjuryAssessment>(this.surveyGateway.GetInjuryAssessments(patientId));
        }

        public ObservableCollection<InjuryAssessment> GetPertinentInjuryAssessments(decimal patientId)
        {
            return new ObservableCollection<InjuryAssessment>(this.surveyGateway.GetPertinentInjuryAssessments(patientId));
        }

        /// <summary>
        /// The detail variants narrow the gateway query by locationId as well as by patient.
        /// </summary>
        public ObservableCollection<InjuryAssessment> GetInjuryAssessmentDetails(decimal patientId, decimal locationId)
        {
            return new ObservableCollection<InjuryAssessment>(this.surveyGateway.GetInjuryAssessmentDetails(patientId, locationId));
        }

        public ObservableCollection<InjuryAssessment> GetPertinentInjuryAssessmentDetails(decimal patientId, decimal locationId)
        {
            return new ObservableCollection<InjuryAssessment>(this.surveyGateway.GetPertinentInjuryAssessmentDetails(patientId, locationId));
        }

        /// <summary>
        /// Returns the whole PT_MAIN row for the PTID, not a single weight value; the caller reads
        /// the column it needs. This is the only getter here that filters on PTID rather than PRID.
        /// </summary>
        public TableRow GetPatientWeight(decimal? ptid)
        {
            TableRow row = null;
            if (ptid.HasValue)
            {
                var query = DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().Where(new { PTID = ptid.Value }).AsRows();
                row = query.FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PT_MAIN).SelectAllColumns().EmptyRow();
            }
            else
            {
                return row;
            }
        }

        /// <summary>
        /// The key column name is upper-cased with the invariant culture before every lookup, so
        /// the row is read under the upper-case name whatever case the caller passes. A null key
        /// value means insert. Otherwise the row is updated where that column equals its current
        /// value. For example, with criteriaColumn "id" and ID 42 in the row, this becomes an
        /// update filtered on ID = 42; with ID null, it becomes an insert.
        /// </summary>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int affectedRows;

            if (tableRow.Value(criteriaColumn.ToUpper(System.Globalization.CultureInfo.InvariantCulture)) == null)
            {
                // An empty or null identity column name gives a plain insert; otherwise the name
                // goes to the AsNonQuery overload that takes it.
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    affectedRows = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
                }
                else
                {
                    affectedRows = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                var query = DataContext.Current.Query(tableName)
                .Update(tableRow)
                .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(System.Globalization.CultureInfo.InvariantCulture), tableRow.Value(criteriaColumn.ToUpper(System.Globalization.CultureInfo.InvariantCulture)) } });

                affectedRows = query.AsNonQuery();
            }

            // An update that matched no row reports false, the same as a failed insert.
            return affectedRows > 0;
        }

        /// <summary>
        /// Forwards all four arguments unchanged; SaveBodyAnnotations below does exactly the same.
        /// </summary>
        public bool SaveAssessment(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            return this.SaveTableRow(row, tableName, criteriaColumn, columnToBeUpdatedWithIdentity);
        }
        /// <summary>
        ///  Calls SaveTableRow to save body assessment annotations.
        /// </summary>
        public bool SaveBodyAnnotations(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            return this.SaveTableRow(row, tableName, criteriaColumn, columnToBeUpdatedWithIdentity);
        }

        /// <summary>
        /// Runs four deletes in a fixed order: body assessments, body annotations, body findings,
        /// then burn assessments. Each result is stored before they are combined, so all four run
        /// even when an earlier one returns false. The method returns true only if all four report
        /// true. Pertinent assessments, burn examination details and burn annotations are not
        /// touched here.
        /// </summary>
        public bool DeleteInjuryAssessment(decimal patientId)
        {
            bool bodyAssessmentsAffected = this.DeleteBodyAssessments(patientId);
            bool bodyAnnotationsAffected = this.DeleteBodyAnnotations(patientId);
            bool bodyFindingsAffected = this.DeleteBodyFindings(patientId);
            bool burnAssessmentsAffected = this.DeleteBurnAssessments(patientId);

            return bodyAssessmentsAffected && bodyAnnotationsAffected && bodyFindingsAffected && burnAssessmentsAffected;
        }

        /// <summary>
        /// Patient-wide overload; the one below also narrows the delete to a single location.
        /// </summary>
        public bool DeleteBodyAssessments(decimal? patientId)
        {
            return this.surveyGateway.DeleteBodyAssessments(patientId);
        }

        public bool DeleteBodyAssessments(decimal? patientId, decimal? locationId)
        {
            return this.surveyGateway.DeleteBodyAssessments(patientId, locationId);
        }

        public bool DeletePertinentBodyAssessments(decimal? patientId, decimal? locationId)
        {
            return this.surveyGateway.DeletePertinentBodyAssessments(patientId, locationId);
        }

        public bool DeleteBodyAnnotations(decimal? patientId)
        {
            return this.surveyGateway.DeleteBodyAnnotations(patientId);
        }

        public bool DeleteBodyFindings(decimal? patientId)
        {
            return this.surveyGateway.DeleteBodyFindings(patientId);
        }

        public bool DeleteBodyFindings(decimal? patientId, decimal? locationId)
        {
            return this.surveyGateway.DeleteBodyFindings(patientId, locationId);
        }

        public bool DeleteBurnAssessments(decimal? patientId)
        {
            return this.surveyGateway.DeleteBurnAssessments(patientId);
        }

        public bool DeleteBurnExaminationDetails(decimal? patientId)
        {
            return this.surveyGateway.DeleteBurnExaminationDetails(patientId);
        }

        public bool DeleteBurnExaminationDetails(decimal? patientId, decimal? locationId)
        {
            return this.surveyGateway.DeleteBurnExaminationDetails(patientId, locationId);
        }

        public bool DeleteBurnAnnotations(decimal? patientId)
        {
            return this.surveyGateway.DeleteBurnAnnotations(patientId);
        }

        /// <summary>
        /// Removes only the burn annotations of the given type for the patient; the overload above
        /// passes just the patient id.
        /// </summary>
        public bool DeleteBurnAnnotations(decimal? patientId, string type)
        {
            return this.surveyGateway.DeleteBurnAnnotations(patientId, type);
        }

        /// <summary>
        /// A separate gateway call from DeleteBurnAssessments, even though both take only the
        /// patient id.
        /// </summary>
        public bool DeleteBurns(decimal? patientId)
        {
            return this.surveyGateway.DeleteBurns(patientId);
        }

        /// <summary>
        /// The query string is passed to the gateway as is.
        /// </summary>
        public IEnumerable<LookupValue> GetLookup(string query)
        {
            return this.surveyGateway.GetLookup(query);
        }
    }
}
