/*
 * Declares scene data access. Other agencies and disasters use the editable TableRow, DataTable,
 * insert and delete pattern, with InsertRow and DeleteRow taking only a row. Other EMS entries
 * have their own getters, an insert and an update, and a delete keyed by prid and event id. Two
 * TableRow properties and NY-code and other-EMS lookups round it out.
 */
using System.Collections.Generic;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.Collections.ObjectModel;


namespace telviRo.Application.Services.Interfaces
{
    public interface ISceneService
    {


        bool SaveMainDetails(TableRow mainDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);



        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);




        DataTable GetOtherAgencies(decimal? prid);





        DataTable GetDisasters(decimal? prid);




        IEnumerable<LookupValue> GetLookupForOtherEms();



        /// <summary>
        /// Takes only a TableRow, with no table name argument, unlike DeleteRow in other service
        /// contracts.
        /// </summary>
        bool DeleteRow(TableRow row);



        bool InsertRow(TableRow row);




        TableRow GetEditableOtherAgenciesDetails(decimal? prid);




        TableRow GetEditableDisastersDetails(decimal? prid);

        TableRow DataPoints { get; }



        TableRow Services { get; }



        IEnumerable<LookupValue> GetLookupForNYcode(decimal prid);




        ObservableCollection<OtherEmsDetail> OtherEmsSearchDetails { get; }



        /// <summary>
        /// Returns PMHX items, while the other EMS collections here use OtherEmsDetail.
        /// </summary>
        ObservableCollection<PMHX> GetOtherEmsDetails(decimal? prid);



        decimal GetMaxOtherEmsEvents(decimal prid);



        ObservableCollection<OtherEmsDetail> GetOtherEmsCollectionDetails(decimal? prid, decimal? eventId);



        /// <summary>
        /// Same arguments as the insert below plus a non-nullable sqlId that picks the entry to
        /// update.
        /// </summary>
        bool UpdateOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber, decimal? TypeofService, decimal sqlId);



        bool InsertOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber, decimal? TypeofService);



        /// <summary>
        /// Removes by prid and eventId rather than by sqlId.
        /// </summary>
        bool DeleteOtherEmsDetails(decimal? prid, decimal? eventId);



        ObservableCollection<OtherEmsDetail> GetOtherEmsAgenciesDetails(decimal? prid, decimal? eventId);


        ObservableCollection<OtherEmsDetail> GetEmsNamedetails(decimal? prid, decimal? eventId);
    }
}
