/*
 * Declares sedation operations: scale details, field names by int scale id, and per-event records
 * inserted, read and deleted by prid and event id.
 */
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    public interface ISedationService
    {
        Sedation[] GetSedationDetails();
        object[] GetSedationFieldNames(int scaleId);
        IEnumerable<Sedation> GetCollection();
        /// <summary>
        /// All three arguments are object, so any value, null included, passes;
        /// DeleteSedationDetails instead takes decimals.
        /// </summary>
        bool InsertSedationDetails(object prid, object sedationScaleId, object eventId);
        IEnumerable<Sedation> GetPrSedationScaleDetails(object prid, object eventId);
        bool DeleteSedationDetails(decimal prid, decimal eventId);
    }       
}
