using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Service contract for the activity log of a chart: its activities, forms and signatures.
    /// </summary>
    public interface IActivityLogService
    {
        /// <summary>
        /// The activities of the chart, with coded fields turned into display text.
        /// </summary>
        ObservableCollection<Activity> GetAllActivities(decimal patientId);

        TableRow GetEditableForms(decimal? patientId);

        TableRow GetEditablePdfForms(decimal? patientId);

        TableRow GetEditableSignature(decimal? patientId);

        TableRow GetEditableCustomForm(decimal? id);

        TableRow GetEditableCustomPdfForm(decimal? id);

        TableRow GetFormText(decimal? formId);

        TableRow GetPatientDetails(decimal? patientId);

        Dictionary<string, string> GetCustomFormResult(HashSet<string> customMap);

        /// <summary>
        /// A null key inserts, a set key updates; true only if a row was affected.
        /// </summary>
        bool SaveTable(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        bool DeleteActivity(Activity activityDetails);

        bool IsShowRepeatVital();

        /// <summary>
        /// Copies the vitals of the event as a new entry and returns the new vitals id.
        /// </summary>
        decimal RepeatVital(decimal prid, decimal eventId);

        decimal? GetSignatureFormSequence(decimal? prid, decimal? formId);

        decimal? GetPdfSignatureFormSequence(decimal? prid, decimal? formId);

        IEnumerable<LookupValue> GetSavedFormLookup(decimal? prid);

        IEnumerable<LookupValue> GetSavedPdfFormLookup(decimal? prid);

        NonPdfSignature[] GetNonPdfSignatures(decimal? prid, decimal? formId, decimal? sequence);

        PdfSignature GetPdfSignature(decimal? prid, decimal? formId, decimal? sequence);

        bool DeleteSignature(decimal? formId, decimal? prid, decimal? sequence);

        bool DeletePdfSignature(decimal? formId, decimal? prid, decimal? sequence);

        bool DeleteSignature(decimal? signatureRowId);

        bool DeletePdfSignature(decimal? signatureRowId);

        DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);

        bool DeleteAllProtocolsData(decimal prid);

        bool SavePdfSignature(TableRow model);

        int GetMaxPdfFormId();

        int GetPdfSignatureFormId(decimal formId, decimal seq, decimal prid);

        bool UpdatePdfSignature(TableRow model);

        TableRow GetFormImage(decimal? formId);

        TableRow GetTableRow(string tableName, bool isNeedBlank);

        Decimal GetMaxID(string query);
    }
}
