/*
 * Reads and writes follow-up data for a record keyed by prid, mixing calls to an injected followup
 * gateway with fluent DataContext.Current queries on specific tables. The GetEditable methods
 * fetch the first row for a prid from one table and fall back to EmptyRow() when there is none;
 * the Save methods write such a row back, inserting when its key column is null and updating by
 * that key otherwise. The DataTable getters read all rows for a prid, while Insert and Delete
 * pairs add or remove single rows in the same tables. Gateway lists are copied into new
 * ObservableCollections on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using System.Collections.ObjectModel;
using telviRo.Data.Repositories;
using System.Data;
using System.Collections;


namespace telviRo.Application.Services
{
    /// <summary>
    /// Declared internal, so code outside this assembly cannot name the class directly and works
    /// with it only as IFollowupService.
    /// </summary>
    internal class FollowupService : IFollowupService
    {
        private IFollowupGateway followupGateway;

        public FollowupService(IFollowupGateway followupGateway)
        {
            // No null check is made, so a null gateway fails only when a gateway-backed member is
            // first used.
            this.followupGateway = followupGateway;
        }

        public telviRo.Data.Repositories.TableRow GetEditableHospUpdateDetails(decimal? prid)
        {
            TableRow result = null;
            // A null prid skips the query and goes straight to the EmptyRow() fallback; otherwise
            // prid is cast to decimal for the PRID comparison, and only the first matching row is
            // kept.
            if (prid != null)
            {
                result = DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, (decimal)prid))
                .AsRows().FirstOrDefault();
            }

            // A prid that matches no row ends up in the same fallback as a null prid.
            if (result == null)
            {
                return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE)
                .SelectAllColumns()
                .EmptyRow();
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// The upper-cased criteriaColumn is read from the row: null means insert, any value means
        /// an update where that column equals it. For example, criteriaColumn "seq" with SEQ 5
        /// updates the row whose SEQ is 5. SaveHospUpdateDetails and SaveILResourceSystem follow
        /// the same rule.
        /// </summary>
        public bool SaveExtRptDetails(telviRo.Data.Repositories.TableRow extRptDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int rowsAffected;
            if (extRptDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                // Without an identity column name the plain AsNonQuery runs; with one, the name
                // goes to the overload that takes it.
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                      .Insert(extRptDetails).AsNonQuery();
                }
                else
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                       .Insert(extRptDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                    .Update(extRptDetails)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), extRptDetails.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }
            // True only when at least one row was affected, so an update whose key matches nothing
            // returns false.
            return rowsAffected > 0;

        }

        /// <summary>
        /// Same logic as SaveExtRptDetails; only the parameter name differs, and the target table
        /// comes from tableName.
        /// </summary>
        public bool SaveHospUpdateDetails(TableRow hospUpdateDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int rowsAffected;
            if (hospUpdateDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                      .Insert(hospUpdateDetails).AsNonQuery();
                }
                else
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                       .Insert(hospUpdateDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                    .Update(hospUpdateDetails)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), hospUpdateDetails.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }
            return rowsAffected > 0;

        }

        /// <summary>
        /// Same insert-or-update logic again, still under the hospUpdateDetails parameter name;
        /// which table is written depends only on tableName.
        /// </summary>
        public bool SaveILResourceSystem(TableRow hospUpdateDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int rowsAffected;
            if (hospUpdateDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                      .Insert(hospUpdateDetails).AsNonQuery();
                }
                else
                {
                    rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                       .Insert(hospUpdateDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                rowsAffected = telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                    .Update(hospUpdateDetails)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), hospUpdateDetails.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }
            return rowsAffected > 0;

        }

        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow result;
            // Empty criteria reads the first row of the whole table; null criteria throws on
            // criteria.Keys.
            if (criteria.Keys.Count > 0)
            {
                result = DataContext.Current.Query(tableName)
                   .SelectAllColumns()
                   .Where(criteria)
                   .AsRows().FirstOrDefault();
            }
            else
            {
                result = DataContext.Current.Query(tableName)
                   .SelectAllColumns()
                   .AsRows().FirstOrDefault();
            }

            // Unlike CrewService.GetTableRow, a miss here falls back to EmptyRow() for the table
            // instead of returning null.
            if (result != null) return result;

            return telviRo.Data.Repositories.DataContext.Current.Query(tableName)
                .SelectAllColumns()
                .EmptyRow();
        }


        /// <summary>
        /// Both max-sequence lookups return the gateway's decimal unchanged, with no adjustment
        /// such as adding one for a next sequence.
        /// </summary>
        public decimal GetMaxExtRptSeq(Decimal prid)
        {
            return this.followupGateway.GetMaxExtRptSeq(prid);
        }

        public decimal GetMaxCommentSeq(Decimal prid)
        {
            return this.followupGateway.GetMaxCommentSeq(prid);
        }


        public ObservableCollection<ExternalReportData> GetExtRptDataView(decimal? patientId)
        {
            // The gateway is asked with patientId, then its list is filtered again in memory so
            // only items whose Prid equals patientId remain; under lifted decimal? equality, a
            // null patientId keeps only items whose Prid is also null.
            return new ObservableCollection<ExternalReportData>(followupGateway.GetExtRptDataView(patientId).ToList().Where(o => o.Prid == patientId));
        }

        public ObservableCollection<FollowupCommentData> GetFollowupCommentDataView(decimal? patientId)
        {
            // Same query-then-filter-by-Prid step as GetExtRptDataView, for follow-up comments.
            return new ObservableCollection<FollowupCommentData>(followupGateway.GetFollowupCommentDataView(patientId).ToList().Where(o => o.Prid == patientId));
        }

        public bool DeleteTableRowBySqlId(decimal prid, object sqlId)
        {
            // The Where clause needs both SEQ equal to sqlId and PRID equal to prid, so for prid
            // 10 and sqlId 3 a row with SEQ 3 under another PRID does not match.
            int rowAffected = DataContext.Current
                      .Query(TableStringDeclarations.PR_HOSP_UPDATE_REPORTS)
                      .Delete(null)
                      .Where(new Dictionary<string, object> { { "SEQ", sqlId }, { ColumnStringDeclarations.PRID, prid } })
                       .AsNonQuery();
            // Success means at least one row was removed; zero rows gives false.
            if (rowAffected > 0)
                return true;

            return false;
        }

        public bool DeleteCommentTableRowBySqlId(decimal prid, object sqlId)
        {
            // Same SEQ-and-PRID match as DeleteTableRowBySqlId, applied to PR_PT_FOLLOWUP.
            int rowAffected = DataContext.Current
                      .Query(TableStringDeclarations.PR_PT_FOLLOWUP)
                      .Delete(null)
                      .Where(new Dictionary<string, object> { { "SEQ", sqlId }, { ColumnStringDeclarations.PRID, prid } })
                       .AsNonQuery();
            if (rowAffected > 0)
                return true;

            return false;
        }

        public TableRow GetEditableHospitalUpdateDetails(decimal? prid)
        {
            TableRow result = null;
            // Same null guard and EmptyRow fallback as GetEditableHospUpdateDetails, on
            // PR_HOSP_UPDATE_PROCEDURES.
            if (prid != null)
            {
                result = DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, (decimal)prid))
                .AsRows().FirstOrDefault();
            }

            if (result == null)
            {
                return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES)
                .SelectAllColumns()
                .EmptyRow();
            }
            else
            {
                return result;
            }
        }

        public TableRow GetEditableOhioTriageDetails(decimal? prid)
        {
            TableRow result = null;
            // Same pattern on PR_EXT_EMSIRS2_TRIAGE_PRID, the table GetOhioTriage,
            // InsertOhioTriage and DeleteOhioTriage also use.
            if (prid != null)
            {
                result = DataContext.Current.Query(TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, (decimal)prid))
                .AsRows().FirstOrDefault();
            }

            if (result == null)
            {
                return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID)
                .SelectAllColumns()
                .EmptyRow();
            }
            else
            {
                return result;
            }
        }

        public TableRow GetEditableEDCauseofInjuryDetails(decimal? prid)
        {
            TableRow result = null;
            // Same pattern on PR_HOSP_UPDATE_ED_INJURY, shared with the ED cause of injury getter,
            // insert and delete.
            if (prid != null)
            {
                result = DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, (decimal)prid))
                .AsRows().FirstOrDefault();
            }

            if (result == null)
            {
                return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY)
                .SelectAllColumns()
                .EmptyRow();
            }
            else
            {
                return result;
            }
        }

        public TableRow GetEditableILResourceDetails(decimal? prid)
        {
            TableRow result = null;
            // Same pattern on PR_EXT_IL2_RESOURCES_PRID; SaveILResourceSystem is the matching
            // writer when given that table name.
            if (prid != null)
            {
                result = DataContext.Current.Query(TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, (decimal)prid))
                .AsRows().FirstOrDefault();
            }

            if (result == null)
            {
                return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID)
                .SelectAllColumns()
                .EmptyRow();
            }
            else
            {
                return result;
            }
        }

        public TableRow GetEditableDignosisDetails(decimal? prid)
        {
            TableRow result = null;
            // Same pattern on PR_HOSP_UPDATE_DIAGNOSIS, the table GetDignosis and GetEmerDignosis
            // read.
            if (prid != null)
            {
                result = DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, (decimal)prid))
                .AsRows().FirstOrDefault();
            }

            if (result == null)
            {
                return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS)
                .SelectAllColumns()
                .EmptyRow();
            }
            else
            {
                return result;
            }
        }

        public DataTable GetProcedures(decimal? prid, string type)
        {
            // Unlike the GetEditable methods, prid.Value is read with no null check, so a null
            // prid throws InvalidOperationException. Rows must match both PRID and PROCTYPE, so
            // each procedure type is read by its own call.
            return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal, string>(ColumnStringDeclarations.PRID, prid.Value, ColumnStringDeclarations.PROCTYPE, type))
                .AsTable();
        }

        public DataTable GetOhioTriage(decimal? prid)
        {
            // Returns every matching row as a DataTable rather than only the first; a null prid
            // throws on prid.Value.
            return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, prid.Value))
                .AsTable();
        }

        public DataTable GetEDCauseofInjury(decimal? prid)
        {
            // Same all-rows read by PRID, on PR_HOSP_UPDATE_ED_INJURY.
            return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, prid.Value))
                .AsTable();
        }

        public DataTable GetDignosis(decimal? prid)
        {
            return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, prid.Value))
                .AsTable();
        }

        public DataTable GetEmerDignosis(decimal? prid)
        {
            // Runs the same query as GetDignosis on PR_HOSP_UPDATE_DIAGNOSIS, so both return the
            // same rows for a prid.
            return telviRo.Data.Repositories.DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS)
                .SelectAllColumns()
                .Where(row => row.Equals<decimal>(ColumnStringDeclarations.PRID, prid.Value))
                .AsTable();
        }

        public bool DeleteProcedure(TableRow row)
        {
            // The given row is handed to Delete and the affected count becomes the result: zero
            // means false.
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES)
                        .Delete(row).AsNonQuery();

            return rowAffected > 0;
        }

        public bool DeleteOhioTriage(TableRow row)
        {
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID)
                        .Delete(row).AsNonQuery();

            return rowAffected > 0;
        }

        public bool DeleteEDCauseofInjury(TableRow row)
        {
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY)
                        .Delete(row).AsNonQuery();

            return rowAffected > 0;
        }

        public bool InsertOhioTriage(TableRow row)
        {
            // Inserts with the plain AsNonQuery and no identity column name, unlike the Save
            // methods when one is supplied.
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID)
                        .Insert(row).AsNonQuery();

            return rowAffected > 0;
        }

        public bool InsertEDCauseofInjury(TableRow row)
        {
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY)
                        .Insert(row).AsNonQuery();

            return rowAffected > 0;
        }

        public bool InsertProcedure(TableRow row)
        {
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES)
                        .Insert(row).AsNonQuery();

            return rowAffected > 0;
        }

        public ObservableCollection<PMHX> DignosisSearchDetails
        {
            get
            {
                // Although a property, each read calls the gateway again and builds a new
                // collection, so repeated bindings repeat the lookup.
                return new ObservableCollection<PMHX>(followupGateway.GetPMHXSearchDetailsForIcd9Layout().ToList());
            }
        }

        public ObservableCollection<PMHX> GetPrimaryDignosis(decimal? prid)
        {
            // The gateway result goes straight to the collection constructor without ToList,
            // unlike the search-detail properties.
            return new ObservableCollection<PMHX>(followupGateway.GetPrimaryDignosis(prid));
        }

        public ObservableCollection<PMHX> GetSecondaryDignosis(decimal? prid)
        {
            return new ObservableCollection<PMHX>(followupGateway.GetSecondaryDignosis(prid));
        }

        /// <summary>
        /// Deletion takes an int id, while InsertDignosis takes nullable decimal ids plus a rank.
        /// </summary>
        public bool DeleteDignosis(int icd9Id)
        {
            return followupGateway.DeleteDignosis(icd9Id);
        }

        public bool InsertDignosis(decimal? prid, decimal? id, decimal? rank)
        {
            return followupGateway.InsertDignosis(prid, id, rank);
        }

        public DataTable GetFollowupCommentsEmailSubscribers(decimal? prid)
        {
            return this.followupGateway.GetFollowupCommentsEmailSubscribers(prid);
        }

        /// <summary>
        /// All four arguments reach the gateway as given, and its string answer is returned
        /// unchanged.
        /// </summary>
        public string GetPriviledges(decimal? userId, decimal? serviceId, string serviceType, string priviledgeName)
        {
            return this.followupGateway.GetPriviledges(userId, serviceId, serviceType, priviledgeName);
        }

        public decimal? GetServiceID(decimal? prid)
        {
            return followupGateway.GetServiceID(prid);
        }

        public decimal? GetDefaultILResID(decimal? serviceId)
        {
            return followupGateway.GetDefaultILResID(serviceId);
        }

        /// <summary>
        /// The fill and delete calls for the reference and receiving location tables take no
        /// arguments and return the gateway's bool directly.
        /// </summary>
        public bool FillLocationRefTable()
        {
            return this.followupGateway.FillLocationRefTable();
        }

        public bool FillLocationRecTable()
        {
            return this.followupGateway.FillLocationRecTable();
        }

        public Boolean DeleteRefRecord()
        {
            return this.followupGateway.DeleteRefRecord();
        }

        public Boolean DeleteRecRecord()
        {
            return this.followupGateway.DeleteRecRecord();
        }

        public List<string> GetRefRecLocationStateList(decimal? prId)
        {
            return this.followupGateway.GetRefRecLocationStateList(prId);
        }

        public IEnumerable<LookupValue> GetTraumaCodeLookup(decimal? prid)
        {
            return this.followupGateway.GetTraumaCodeLookup(prid);
        }

        public bool DeleteEmerDiagnosis(TableRow row)
        {
            // Removes from PR_HOSP_UPDATE_DIAGNOSIS, the table GetDignosis and GetEmerDignosis
            // read.
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS)
                        .Delete(row).AsNonQuery();

            return rowAffected > 0;
        }

        public bool InsertEmerDiagnosis(TableRow row)
        {
            int rowAffected = DataContext.Current
                        .Query(TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS)
                        .Insert(row).AsNonQuery();

            return rowAffected > 0;
        }

        public ObservableCollection<PMHX> GetCauseOfInjuryDetails(decimal? prid)
        {
            // Wraps the gateway's result per call; the cause-of-injury search properties below
            // also rebuild their collections on every read.
            return new ObservableCollection<PMHX>(followupGateway.GetCauseOfInjuryDetails(prid));
        }

        public ObservableCollection<PMHX> CauseOfInjurySearchDetails
        {
            get
            {
                return new ObservableCollection<PMHX>(followupGateway.CauseOfInjurySearchDetails().ToList());
            }
        }

        public ObservableCollection<PMHX> CauseOfInjurySearchCodesDetails
        {
            get
            {
                return new ObservableCollection<PMHX>(followupGateway.CauseOfInjurySearchCodesDetails().ToList());
            }
        }

        public bool InsertCauseOfInjury(decimal? prid, string name)
        {
            return followupGateway.InsertCauseOfInjury(prid, name);
        }

        public bool DeleteCauseOfInjury(int icd9Id)
        {
            return followupGateway.DeleteCauseOfInjury(icd9Id);
        }

        public ObservableCollection<PMHX> GetEDProcDetails(decimal? prid, string Type)
        {
            // Type is passed through unchanged, so the same value given to InsertEDProc selects
            // what this returns.
            return new ObservableCollection<PMHX>(followupGateway.GetEDProcDetails(prid, Type));
        }

        public ObservableCollection<PMHX> EDProcSearchDetails
        {
            get
            {
                return new ObservableCollection<PMHX>(followupGateway.EDProcSearchDetails().ToList());
            }
        }

        public bool InsertEDProc(decimal? prid, decimal Id, string Type)
        {
            // Here Id is a non-nullable decimal while prid may be null, and deletion by contrast
            // takes an int id.
            return followupGateway.InsertEDProc(prid, Id, Type);
        }

        public bool DeleteEDProc(int icd9Id)
        {
            return followupGateway.DeleteEDProc(icd9Id);
        }


        public ObservableCollection<PMHX> GetEDDiagnosisDetails(decimal? prid)
        {
            // ED diagnosis follows the same shape as ED procedures: a per-prid list, a search
            // property rebuilt on each read, and an insert and delete pair.
            return new ObservableCollection<PMHX>(followupGateway.GetEDDiagnosisDetails(prid));
        }

        public ObservableCollection<PMHX> EDDiagnosisSearchDetails
        {
            get
            {
                return new ObservableCollection<PMHX>(followupGateway.EDDiagnosisSearchDetails().ToList());
            }
        }

        public bool InsertEdDiagnosis(decimal? prid, decimal Id)
        {
            return followupGateway.InsertEdDiagnosis(prid, Id);
        }

        public bool DeleteEdDiagnosis(int icd9Id)
        {
            // The delete side takes an int id, matching the other ICD-based delete methods in this
            // class.
            return followupGateway.DeleteEdDiagnosis(icd9Id);
        }
    }
}
