/*
 * Declares the data calls a chart screen makes: charts and patient details, single rows and tables
 * read by criteria and saved by key, lookup lists built from types or queries, attachments, and
 * moving rows from one prid or parent prid to another. Most reads are scoped by a prid, ptid or
 * chart id, and the GetEditable reads take a nullable id. Connection opening and closing are part
 * of the contract, so callers can control them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service contract for the patient records and the rows of an open chart. Served by
    /// PatientRecordService.
    /// </summary>
    public interface IChartService
    {
        /// <summary>
        /// The payment method is typed object, so the implementation decides which values it
        /// accepts.
        /// </summary>
        void InsertPaymentDetails(Decimal? prid, object primaryPaymentMethod);

        /// <summary>
        /// The charts the current user may read.
        /// </summary>
        ObservableCollection<Chart> GetCharts { get; }

        ChartDetails GetChartDetails(decimal chartId);

        PatientDetails GetPatientDetails(decimal chartId);

        /// <summary>
        /// Takes a nullable id, unlike the chart id reads above.
        /// </summary>
        TableRow GetEditablePatientDetails(decimal? patientId);

        TableRow GetEditablePatientDetailsPRMain(decimal? patientId);

        /// <summary>
        /// Has the same parameter shape as SaveTableRow: the key column that selects insert or
        /// update, and the column that receives a new identity.
        /// </summary>
        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery);

        /// <summary>
        /// This overload also passes named parameters with the query.
        /// </summary>
        IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery, Dictionary<String, Object> inputParameters);

        IEnumerable<MultiSelectionTable> GetTableFromQuery(string lookupQuery);

        IEnumerable<MultiSelectionTable> GetTableRecord(string tableName, decimal? prid, string lookupName);

        IEnumerable<MultiSelectionTable> GetPertinentTableRecord(string tableName, decimal? prid, string lookupName);

        IEnumerable<MultiSelectionTable> GetNeuroMentalPertinentTableRecord(string tableName, decimal? prid, string lookupName, string criteria);

        /// <summary>
        /// The identity column value is an int here, while the ids elsewhere are decimal.
        /// </summary>
        IEnumerable<MultiSelectionTable> GetExamHeartTonePertinentTableRecord(string tableName, decimal? prid, int identityColumnValue, string lookupType);

        /// <summary>
        /// The first matching row, or an empty row shaped like the table; never null.
        /// </summary>
        TableRow GetTableRow(string tableName, Dictionary<string, object> criteria);

        /// <summary>
        /// Reads only the listed columns of the first matching row.
        /// </summary>
        TableRow GetTableRow(string tableName, string[] columns, Dictionary<string, object> criteria);

        /// <summary>
        /// Returns every matching row as an array, not just the first.
        /// </summary>
        TableRow[] GetTableRows(string tableName, string[] columns, Dictionary<string, object> criteria);

        /// <summary>
        /// A null key inserts, a set key updates; true only if a row was affected.
        /// </summary>
        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);

        /// <summary>
        /// Deletes by the row's values, while the overload further down deletes by a raw where
        /// clause.
        /// </summary>
        bool DeleteRow(TableRow tableRow, string tableName);

        bool InsertRow(TableRow tableRow, string tableName);

        /// <summary>
        /// Builds an empty row with only the listed columns.
        /// </summary>
        TableRow GetBlankTableRow(string tableName, string[] columns);

        DataTable DataTableUnitType { get; }

        DataTable DataTableUnits { get; }

        TableRow GetEditableAttachmentDetails(decimal? patientId);

        ObservableCollection<EkgImportAttachment> GetEkgImportAttachment(decimal prid);

        byte[] GetAttachmentContent(decimal id);

        bool DeleteRow(string tableName, string whereClause);

        decimal? GetAlsAssess(decimal responseCode);

        bool HasChartDiagnosisPermission(decimal userId);

        void CloseConnection();

        void OpenConnection();

        IEnumerable<LookupValue> GetLookupFor(string lookupType);

        IEnumerable<LookupValue> GetFilteredLookupFor(string lookupType);

        IEnumerable<LookupValue> GetLookup(string query);

        /// <summary>
        /// Takes int ids, so callers holding decimal prids must convert them first.
        /// </summary>
        void UpdatePrId(string tableName, int oldPrId, int newPrid);

        void UpdateParentPrId(int oldParentPrId, int newParentPrid);

        int GetPatientChartCount(decimal ptid);

        DataTable GetSystemAndImpressionForCategory(decimal categoryID);

        PatientDetails GetEditablePatientDetailsForToolbox(decimal patientId);

        /// <summary>
        /// Called after a chart is deleted, with that chart's prid.
        /// </summary>
        void UpdateParentPridAfterDeletionChart(decimal prid);

        /// <summary>
        /// True when the query's scalar count is positive.
        /// </summary>
        bool GetValueFromQuery(string query);

        decimal GetUnitType(decimal? prid);

        /// <summary>
        /// The parameter names match the uppercase columns they fill.
        /// </summary>
        void UpdateAssignRoom(string RESPACTION, string RESPACTIONDESC, string REQUESTEDBY);

        DataTable GetAssignRoomForChartTitle(decimal? prid);

        /// <summary>
        /// Gets the mobile sign on path.
        /// </summary>
        string GetMobileSignOnPath();
    }
}
