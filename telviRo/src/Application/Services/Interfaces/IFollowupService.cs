/*
 * Declares follow-up operations for a patient record keyed by prid. These cover external report
 * and comment rows with their maximum sequence values, hospital update, triage, cause-of-injury,
 * procedure and diagnosis details, and location reference tables. Reads come back as editable
 * TableRows, DataTables or ObservableCollections of PMHX, while inserts, deletes and saves report
 * success as bool. Search-detail properties expose PMHX collections alongside the per-prid reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    public interface IFollowupService
    {
        /// <summary>
        /// Here criteriaColumn comes before tableName, the reverse of SaveTableRow in ICrewService
        /// and SaveFluids, so arguments must be placed by name or carefully by position.
        /// </summary>
        bool SaveExtRptDetails(TableRow mviDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        TableRow GetEditableHospUpdateDetails(Decimal? prid);
        TableRow GetTableRow(string tableName, Dictionary<string, dynamic> criteria);

        /// <summary>
        /// These two take a plain decimal prid, unlike most reads here, which accept a nullable
        /// one.
        /// </summary>
        decimal GetMaxExtRptSeq(decimal prid);
        decimal GetMaxCommentSeq(decimal prid);

        ObservableCollection<ExternalReportData> GetExtRptDataView(Decimal? patientId);
        ObservableCollection<FollowupCommentData> GetFollowupCommentDataView(Decimal? patientId);

        /// <summary>
        /// sqlId is dynamic, so its type is resolved only at run time and a wrong type surfaces as
        /// a runtime error, not a compile error.
        /// </summary>
        bool DeleteTableRowBySqlId(decimal prid, dynamic sqlId);

        bool DeleteCommentTableRowBySqlId(decimal prid, dynamic sqlId);
        bool SaveHospUpdateDetails(TableRow hospUpdateDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
        bool SaveILResourceSystem(TableRow hospUpdateDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        TableRow GetEditableHospitalUpdateDetails(Decimal? prid);
        TableRow GetEditableOhioTriageDetails(Decimal? prid);
        TableRow GetEditableEDCauseofInjuryDetails(Decimal? prid);
        TableRow GetEditableILResourceDetails(Decimal? prid);
 
        DataTable GetProcedures(Decimal? prid, string type);
        DataTable GetOhioTriage(Decimal? prid);
        DataTable GetEDCauseofInjury(Decimal? prid);

        bool DeleteOhioTriage(TableRow row);
        bool InsertOhioTriage(TableRow row);

        bool DeleteProcedure(TableRow row);
        bool InsertProcedure(TableRow row);

        bool DeleteEDCauseofInjury(TableRow row);
        bool InsertEDCauseofInjury(TableRow row);

        ObservableCollection<PMHX> CauseOfInjurySearchDetails { get; }

        ObservableCollection<PMHX> GetCauseOfInjuryDetails(decimal? prid);

        ObservableCollection<PMHX> CauseOfInjurySearchCodesDetails { get; }

        #region EDProc Insert
        ObservableCollection<PMHX> EDProcSearchDetails { get; }

        /// <summary>
        /// Unlike the other PMHX reads, this one and InsertEDProc also take a Type string.
        /// </summary>
        ObservableCollection<PMHX> GetEDProcDetails(decimal? prid, string Type);

        bool InsertEDProc(decimal? prid, decimal Id, string Type);

        /// <summary>
        /// EDProc, diagnosis and ED diagnosis inserts take decimal ids, but their deletes take an
        /// int icd9Id.
        /// </summary>
        bool DeleteEDProc(int icd9Id);
        #endregion

        /// <summary>
        /// Cause of injury is inserted by name instead of by numeric id.
        /// </summary>
        bool InsertCauseOfInjury(decimal? prid, string name);

        bool DeleteCauseOfInjury(int icd9Id);
        bool DeleteEmerDiagnosis(TableRow row);
        bool InsertEmerDiagnosis(TableRow row);
        TableRow GetEditableDignosisDetails(Decimal? prid);
        DataTable GetDignosis(Decimal? prid);
        DataTable GetEmerDignosis(Decimal? prid);
        ObservableCollection<PMHX> GetPrimaryDignosis(decimal? prid);
        ObservableCollection<PMHX> GetSecondaryDignosis(decimal? prid);

        ObservableCollection<PMHX> DignosisSearchDetails { get; }
        
        bool DeleteDignosis(int icd9Id);

        /// <summary>
        /// All three arguments are nullable decimals, including rank.
        /// </summary>
        bool InsertDignosis(decimal? prid, decimal? id, decimal? rank);
        DataTable GetFollowupCommentsEmailSubscribers(decimal? prid);

        /// <summary>
        /// Returns the privilege as a string for the given user, service, service type and
        /// privilege name.
        /// </summary>
        string GetPriviledges(decimal? userId, decimal? serviceId, string serviceType, string priviledgeName);


        decimal? GetServiceID(decimal? prid);

        decimal? GetDefaultILResID(decimal? serviceId);

        /// <summary>
        /// These four methods take no arguments, so whatever record they act on must come from
        /// outside the call.
        /// </summary>
        bool FillLocationRefTable();

        bool FillLocationRecTable();

        bool DeleteRecRecord();

        bool DeleteRefRecord();
        List<string> GetRefRecLocationStateList(decimal? prId);

        IEnumerable<LookupValue> GetTraumaCodeLookup(decimal? prid);

        #region EDDiag Insert

        bool InsertEdDiagnosis(decimal? prid, decimal Id);

        bool DeleteEdDiagnosis(int icd9Id);

        ObservableCollection<PMHX> GetEDDiagnosisDetails(decimal? prid);

        ObservableCollection<PMHX> EDDiagnosisSearchDetails { get; }
        #endregion
    }
}
