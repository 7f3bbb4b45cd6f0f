using System.Collections.Generic;
using System.Data;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for follow-up work on a chart: external reports, comments, diagnoses, locations
    /// and ED procedures.
    /// </summary>
    public interface IFollowupGateway
    {
        /// <summary>
        /// Highest external report sequence on the chart, used to number the next row.
        /// </summary>
        decimal GetMaxExtRptSeq(decimal prid);
        /// <summary>
        /// Highest comment sequence on the chart, used to number the next row.
        /// </summary>
        decimal GetMaxCommentSeq(decimal prid);
        //External Data Collection
        ExternalReportData[] GetExtRptDataView(decimal? prid);

        //FollowupComment data collection
        FollowupCommentData[] GetFollowupCommentDataView(decimal? prid);

        //Get ICD Search Details for ICD9Layout
        PMHX[] GetPMHXSearchDetailsForIcd9Layout();

        //Get primary dignosis details
        PMHX[] GetPrimaryDignosis(decimal? prid);

        //Get secondary dignosis details
        PMHX[] GetSecondaryDignosis(decimal? prid);

        //Delete the selected ICD9
        bool DeleteDignosis(int icd9Id);

        //Insert Selected ICD9 detail
        bool InsertDignosis(decimal? prid, decimal? id, decimal? rank);
        //Get follow up comments email subscribers
        DataTable GetFollowupCommentsEmailSubscribers(decimal? prid);
        //get Priviledges for the selected services
        string GetPriviledges(decimal? userId, decimal? serviceId, string serviceType, string priviledgeName);
        //Gets the service Id
        decimal? GetServiceID(decimal? prid);
        //Gets the Il Response ID of the resource
        decimal? GetDefaultILResID(decimal? serviceId);

        /// <summary>
        /// Fills the location reference table, returning whether the fill succeeded.
        /// </summary>
        bool FillLocationRefTable();

        /// <summary>
        /// Fills the location record table, returning whether the fill succeeded.
        /// </summary>
        bool FillLocationRecTable();

        /// <summary>
        /// Clears the location record table.
        /// </summary>
        bool DeleteRecRecord();

        /// <summary>
        /// Clears the location reference table.
        /// </summary>
        bool DeleteRefRecord();
        //Removing duplicate entry in RefRec table in StateLocation field
        List<string> GetRefRecLocationStateList(decimal? prId);
        //For Lookup
        IEnumerable<LookupValue> GetTraumaCodeLookup(decimal? prid);
        //Get cause of injury details
        PMHX[] GetCauseOfInjuryDetails(decimal? prid);
        //For Cause of Injury Search layout
        PMHX[] CauseOfInjurySearchDetails();
        //For Cause of Injury Search layout
        PMHX[] CauseOfInjurySearchCodesDetails();
        //Used to delete cause of injury data
        bool DeleteCauseOfInjury(int icd9Id);
        //Use to insert cause of injury to the database
        bool InsertCauseOfInjury(decimal? prid, string name);
        //Used to get the ED procedure
        PMHX[] GetEDProcDetails(decimal? prid, string Type);
        //Used to get the ED procedure search details
        PMHX[] EDProcSearchDetails();
        //Used to delete the ED procedure
        bool DeleteEDProc(int icd9Id);
        //Used to insert the ED procedure
        bool InsertEDProc(decimal? prid, decimal Id, string Type);

        /// <summary>
        /// Adds an ED diagnosis row to the chart.
        /// </summary>
        bool InsertEdDiagnosis(decimal? prid, decimal Id);

        /// <summary>
        /// Removes one ED diagnosis row by its row id.
        /// </summary>
        bool DeleteEdDiagnosis(int icd9Id);

        /// <summary>
        /// Lists the ED diagnoses recorded on the chart.
        /// </summary>
        PMHX[] GetEDDiagnosisDetails(decimal? prid);

        /// <summary>
        /// Supplies the candidate ED diagnoses for the search list.
        /// </summary>
        PMHX[] EDDiagnosisSearchDetails();
    }
}
