/*
 * Declares the scene data operations: lookups for codes and other EMS agencies, and listing,
 * inserting, updating and deleting other EMS entries for a chart by prid and event id.
 */
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface ISceneGateway
    {
        IEnumerable<LookupValue> GetLookupForNYcode(decimal prid);

        IEnumerable<LookupValue> GetLookupForOtherEms();

        //get other ems details
        PMHX[] GetOtherEmsDetails(decimal? prid);

        OtherEmsDetail[] GetOtherEmsSearchDetails();

        decimal GetMaxOtherEmsEvents(decimal prid);
        
        /// <summary>
        /// Takes the same fields as InsertOtherEmsDetails, plus a required sqlId.
        /// </summary>
        bool UpdateOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber,
                                          decimal? TypeofService, decimal sqlId);
        //insert other EMS details
        bool InsertOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber,
                                          decimal? TypeofService);
        
        /// <summary>
        /// Entries are removed by prid and event id together, the same pair that the collection,
        /// agency and name reads take.
        /// </summary>
        bool DeleteOtherEmsDetails(decimal? prid, decimal? eventId);

        OtherEmsDetail[] GetOtherEmsCollectionDetails(decimal? prid, decimal? eventId);

        OtherEmsDetail[] GetOtherEmsAgenciesDetails(decimal? prid, decimal? eventId);

        OtherEmsDetail[] GetEmsNamedetails(decimal? prid, decimal? eventId);
    }
}
