/*
 * Declares sedation scale reads and per-chart sedation records keyed by prid and event id.
 */
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface ISedationGateway
    {
        Sedation[] GetSedationDetails();

        object[] GetSedationFieldNames(int scaleId);

        IEnumerable<Sedation> GetCollection();

        /// <summary>
        /// Insert and read take object arguments, while DeleteSedationDetails takes decimals.
        /// </summary>
        bool InsertSedationDetails(object prid, object sedationScaleId, object eventId);

        IEnumerable<Sedation> GetPrSedationScaleDetails(object prid, object eventId);
        bool DeleteSedationDetails(decimal prid, decimal eventId);
    }
}
