/*
 * Acts as the chart service: most members pass chart, patient, lookup, attachment and unit
 * requests straight to the injected chart gateway, patient-information service or lookup service.
 * The rest are generic table helpers that build queries on DataContext.Current directly. The save
 * helpers pick insert, update or delete from whether the row's key column and, in one case, its
 * CODE column hold values. Chart listing depends on the signed-in user held in
 * FenveVoContext.Current, and clearing a parent PRID first updates the open chart view models in
 * that context, then the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Keeps no state of its own beyond the four collaborators, so every result comes from a
    /// gateway, a service or the shared data context at call time.
    /// </summary>
    public class PatientRecordService : IChartService
    {
        private IUserGateway userGateway;
        private IChartGateway chartGateway;
        private ILookupService lookupService;
        private IPatientInformationService patientInformationService;

        /// <summary>
        /// Stores the collaborators exactly as passed; nothing is checked for null, so a missing
        /// one only fails when a member that uses it is called.
        /// </summary>
        public PatientRecordService(IUserGateway userGateway, IChartGateway chartGateway, IPatientInformationService patientInformationService, ILookupService lookupService)
        {
            this.userGateway = userGateway;
            this.chartGateway = chartGateway;
            this.patientInformationService = patientInformationService;
            this.lookupService = lookupService;
        }
        public void InsertPaymentDetails(Decimal? prid, object primaryPaymentMethod)
        {
            chartGateway.InsertPaymentDetails(prid, primaryPaymentMethod);
        }

        /// <summary>
        /// Runs again on every read: it checks the current user's id against the user gateway and
        /// passes true to the chart gateway only when that user may read all charts, otherwise
        /// false.
        /// </summary>
        public ObservableCollection<Chart> GetCharts
        {
            get
            {
                if (userGateway.CanUserReadAllCharts(FenveVoContext.Current.CurrentUser.UserId))
                {
                    return chartGateway.GetCharts(true);
                }
                return chartGateway.GetCharts(false);
            }
        }

        /// <summary>
        /// Makes no data call; the returned details object has only PRID set from chartId.
        /// </summary>
        public ChartDetails GetChartDetails(decimal chartId)
        {
            var chartRecord = new ChartDetails() { PRID = chartId };
            return chartRecord;
        }

        public PatientDetails GetPatientDetails(decimal chartId)
        {
            return patientInformationService.GetPatientDetails(chartId);
        }

        public TableRow GetEditablePatientDetails(decimal? patientId)
        {
            return patientInformationService.GetEditablePatientDetails(patientId);
        }
        public TableRow GetEditablePatientDetailsPRMain(decimal? patientId)
        {
            return patientInformationService.GetEditablePatientDetailsPRMain(patientId);
        }
        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            return patientInformationService.SavePatientDetails(patientDetails, criteriaColumn, tableName, columnToBeUpdatedWithIdentity);
        }

        public IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery)
        {
            return lookupService.GetLookupFromQuery(lookupQuery);
        }
        public IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery, Dictionary<String, Object> inputParameters)
        {
            return lookupService.GetLookupFromQuery(lookupQuery, inputParameters);
        }
        public IEnumerable<MultiSelectionTable> GetTableFromQuery(string lookupQuery)
        {
            return lookupService.GetTableFromQuery(lookupQuery);
        }

        public IEnumerable<MultiSelectionTable> GetTableRecord(string tableName, decimal? prid, string lookupName)
        {
            return patientInformationService.GetTableRecord(tableName, prid, lookupName);
        }

        public IEnumerable<MultiSelectionTable> GetPertinentTableRecord(string tableName, decimal? prid, string lookupName)
        {
            return patientInformationService.GetPertinentTableRecord(tableName, prid, lookupName);
        }
        public IEnumerable<MultiSelectionTable> GetNeuroMentalPertinentTableRecord(string tableName, decimal? prid, string lookupName, string criteria)
        {
            return patientInformationService.GetNeuroMentalPertinentTableRecord(tableName, prid, lookupName, criteria);
        }
        public IEnumerable<MultiSelectionTable> GetExamHeartTonePertinentTableRecord(string tableName, decimal? prid, int bodyPart, string lookupName)
        {
            return patientInformationService.GetExamHeartTonePertinentTableRecord(tableName, prid, bodyPart, lookupName);
        }
        /// <summary>
        /// criteria must not be null, because its Keys are read. An empty dictionary drops the
        /// Where clause, so the first row of the whole table is returned. When nothing matches, an
        /// empty row shaped to all the table's columns comes back instead of null.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            var tableRow = criteria.Keys.Count > 0
                ? DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault()
                : DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();

            return tableRow ?? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// When columns has entries, the first matching row is returned, and with no match the
        /// result is null, because this branch has no empty-row fallback. A null or empty columns
        /// array falls through to the all-columns overload, which does fall back to an empty row.
        /// </summary>
        public TableRow GetTableRow(string tableName, string[] columns, Dictionary<string, object> criteria)
        {
            if (columns != null && columns.Count() > 0)
                return (criteria.Keys.Count > 0
                    ? DataContext.Current.Query(tableName).Select(columns).Where(criteria).AsRows().FirstOrDefault()
                    : DataContext.Current.Query(tableName).Select(columns).AsRows().FirstOrDefault());
            return GetTableRow(tableName, criteria);
        }

        /// <summary>
        /// Unlike GetTableRow, a null or empty columns array does not mean all columns here; the
        /// method returns null. An empty criteria dictionary returns every row of the table for the
        /// chosen columns.
        /// </summary>
        public TableRow[] GetTableRows(string tableName, string[] columns, Dictionary<string, object> criteria)
        {
            if (columns != null && columns.Count() > 0)
                return (criteria.Keys.Count > 0
                    ? DataContext.Current.Query(tableName).Select(columns).Where(criteria).AsRows().ToArray()
                    : DataContext.Current.Query(tableName).Select(columns).AsRows().ToArray());
            return null;
        }

        /// <summary>
        /// A null, empty or whitespace criteriaColumn runs no query and returns false. The key is
        /// read with the upper-cased column name. A null key means a new row: it is inserted, and
        /// when an identity column is named the AsNonQuery overload for that column is used.
        /// Otherwise the row is updated where the key equals its current value. For example,
        /// criteriaColumn "prid" with PRID null inserts, while PRID 42 updates the row whose PRID
        /// is 42. The result is true only when at least one row is affected.
        /// </summary>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            var result = 0;

            if (!String.IsNullOrWhiteSpace(criteriaColumn))
            {
                if (tableRow.Value(criteriaColumn.ToUpper()) == null)
                {
                    if (String.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        result = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
                    }
                    else
                    {
                        result = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
                    }
                }
                else
                    result = DataContext.Current.Query(tableName).Update(tableRow).Where(new Dictionary<string, object>() {
                    { criteriaColumn.ToUpper(), tableRow.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
            }

            return result > 0;
        }

        /// <summary>
        /// criteriaColumn must be non-null, since ToUpper is called on it without the blank check
        /// SaveTableRow makes. The CODE column decides the action. Key null with CODE set inserts.
        /// Key null with CODE null does nothing and returns false. Key set with CODE set updates.
        /// Key set with CODE null deletes the row with that key, so clearing CODE on a saved row
        /// removes it.
        /// </summary>
        public bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            var result = 0;
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                if (row.Value("CODE") != null)
                {
                    if (String.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        result = DataContext.Current.Query(tableName).Insert(row).AsNonQuery();
                    }
                    else
                    {
                        result = DataContext.Current.Query(tableName).Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
                    }
                }
                else
                    result = 0;
            }
            else if (row.Value("CODE") != null)
                result = DataContext.Current.Query(tableName).Update(row).Where(new Dictionary<string, object>() {
                    { criteriaColumn, row.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
            else
                result = DataContext.Current.Query(tableName).Delete(row).Where(new Dictionary<string, object>() {
                    { criteriaColumn, row.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();

            return result > 0;
        }

        /// <summary>
        /// The Where clause is always applied, even when criteria is empty, and the result is a
        /// DataTable rather than TableRow objects.
        /// </summary>
        public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
        {
            return DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsTable();
        }

        /// <summary>
        /// Deletes through the query builder using the row itself. True means at least one row was
        /// affected.
        /// </summary>
        public bool DeleteRow(TableRow tableRow, string tableName)
        {
            var result = DataContext.Current.Query(tableName).Delete(tableRow).AsNonQuery();
            return result > 0;
        }

        /// <summary>
        /// Plain insert with no identity column read back, unlike the identity variant used by the
        /// save helpers.
        /// </summary>
        public bool InsertRow(TableRow tableRow, string tableName)
        {
            var result = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
            return result > 0;
        }
        /// <summary>
        /// Only null selects all columns. An empty array still goes through Select(columns), which
        /// differs from GetTableRow, where an empty array also means all columns.
        /// </summary>
        public TableRow GetBlankTableRow(string tableName, string[] columns)
        {
            if (columns == null)
                return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
            else
                return DataContext.Current.Query(tableName).Select(columns).EmptyRow();
        }
        /// <summary>
        /// Fetched from the chart gateway on every access; nothing is cached here.
        /// </summary>
        public DataTable DataTableUnitType
        {
            get
            {
                return chartGateway.DataTableUnitType;
            }

        }
        public DataTable DataTableUnits
        {
            get
            {
                return chartGateway.DataTableUnits;
            }
        }

        #region Attachment Type
        public TableRow GetEditableAttachmentDetails(decimal? patientId)
        {
            return patientInformationService.GetEditableAttachmentDetails(patientId);
        }
        #endregion

        #region EKG to pdf
        public ObservableCollection<EkgImportAttachment> GetEkgImportAttachment(decimal prid)
        {
            return patientInformationService.GetEkgImportAttachment(prid);
        }

        public byte[] GetAttachmentContent(decimal id)
        {
            return patientInformationService.GetAttachmentContent(id);
        }

        public decimal DeleteEkgImportAttachment(decimal id, decimal deletedFlag, decimal userId, DateTime recordDate)
        {
            return patientInformationService.DeleteEkgImportAttachment(id, deletedFlag, userId, recordDate);
        }
        #endregion
        /// <summary>
        /// Overload that takes a raw where clause string and hands it to the gateway, while the
        /// other DeleteRow matches on a TableRow.
        /// </summary>
        public bool DeleteRow(string tableName, string whereClause)
        {
            return chartGateway.DeleteRow(tableName, whereClause);
        }

        public decimal? GetAlsAssess(decimal responseCode)
        {
            return chartGateway.GetAlsAssess(responseCode);
        }
        #region Chart Level Diagnosis Control
        /// <summary>
        /// The gateway's value is coerced with Convert.ToBoolean, so a numeric flag such as 1 gives
        /// true and 0 gives false.
        /// </summary>
        public bool HasChartDiagnosisPermission(decimal userId)
        {
            return Convert.ToBoolean(chartGateway.HasChartDiagnosisPermission(userId));
        }
        #endregion

        #region 12 LEAD

        /// <summary>
        /// Closing and opening share the chart gateway's connection, so a caller that opens one is
        /// expected to close it through the same service.
        /// </summary>
        public void CloseConnection()
        {
            chartGateway.CloseConnection();
        }
        #endregion

        public void OpenConnection()
        {
            chartGateway.OpenConnection();
        }
        /// <summary>
        /// Copies the gateway's sequence into a new ObservableCollection, so the result can be
        /// bound and changed without touching the gateway's collection.
        /// </summary>
        public ObservableCollection<LookupValue> GetPatientsBasedOnParentPridId(decimal parentPrid, decimal prid)
        {
            return new ObservableCollection<LookupValue>(chartGateway.GetPatientsBasedOnParentPridId(parentPrid, prid));

        }

        public IEnumerable<LookupValue> GetLookupFor(string lookupType)
        {
            return lookupService.GetLookupFor(lookupType);
        }
        public IEnumerable<LookupValue> GetFilteredLookupFor(string lookupType)
        {
            return lookupService.GetFilteredLookupFor(lookupType);
        }
        #region Assign Room Action from iPad
        public IEnumerable<LookupValue> GetLookup(string query)
        {
            return chartGateway.GetLookup(query);
        }
        /// <summary>
        /// Moves records in the named table from oldPrId to newPrid through the gateway; the int
        /// ids are passed unchanged.
        /// </summary>
        public void UpdatePrId(string tableName, int oldPrId, int newPrid)
        {
            chartGateway.UpdatePrId(tableName, oldPrId, newPrid);
        }
        public void UpdateParentPrId(int oldParentPrId, int newParentPrid)
        {
            chartGateway.UpdateParentPrId(oldParentPrId, newParentPrid);
        }
        #endregion

        #region Changes for 7.3
        public int GetPatientChartCount(decimal ptid)
        {
            return chartGateway.GetPatientChartCount(ptid);
        }
        #region  lights
        public decimal GetLightsValueOnUnitID(int unitId)
        {
            return chartGateway.GetLightsValueOnUnitID(unitId);
        }
        #endregion

        #region For category
        public DataTable GetSystemAndImpressionForCategory(decimal categoryID)
        {
            return chartGateway.GetSystemAndImpressionForCategory(categoryID);
        }
        #endregion
        #endregion

        #region 7.3.20 Clone Functionality

        /// <summary>
        /// Uses the same patient-information call as GetPatientDetails, passing patientId where
        /// that method passes a chart id, and returns a PatientDetails object rather than an
        /// editable TableRow.
        /// </summary>
        public PatientDetails GetEditablePatientDetailsForToolbox(decimal patientId)
        {
            return patientInformationService.GetPatientDetails(patientId);
        }

        #endregion

        /// <summary>
        /// Every key in ChartViewModels must be a ChartViewModel, because the as-cast result is
        /// called directly. Each open view model is told about the deleted prid along with its own
        /// stored value, and only after that does the gateway persist the change.
        /// </summary>
        public void UpdateParentPridAfterDeletionChart(decimal prid)
        {
            FenveVoContext.Current.ChartViewModels.ForEach(k => (k.Key as ChartViewModel).UpdateParentPrid(prid, k.Value.GetDecimal()));
            chartGateway.UpdateParentPridAfterDeletionChart(prid);
        }
        /// <summary>
        /// Runs the raw query and reads its first value as an int. True only when that value is
        /// above zero, so a count query returning 3 gives true and 0 gives false.
        /// </summary>
        public bool GetValueFromQuery(string query)
        {
            return DataContext.Current.Database.CreateCommand(query).AsScalar<int>() > 0;
        }
        public decimal GetUnitType(decimal? prid)
        {
            return chartGateway.GetUnitType(prid);
        }

        /// <summary>
        /// The three values are forwarded in this order to the gateway, which applies the
        /// room-assignment update.
        /// </summary>
        public void UpdateAssignRoom(string RESPACTION, string RESPACTIONDESC, string REQUESTEDBY)
        {
            chartGateway.UpdateAssignRoom(RESPACTION, RESPACTIONDESC, REQUESTEDBY);
        }

        public DataTable GetAssignRoomForChartTitle(decimal? prid)
        {
            return patientInformationService.GetAssignRoomForChartTitle(prid);
        }
        #region Dynamic Mobile Signon
        /// <summary>
        /// Get the Mobile SignOn Path
        /// </summary>
        public string GetMobileSignOnPath()
        {
            return chartGateway.GetMobileSignOn();
        }
        #endregion  
    }
}
