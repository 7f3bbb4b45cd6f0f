using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Referring and receiving facility lookups.
    /// </summary>
    public interface IReferringReceivingGateway
    {
        /// <summary>
        /// Filters by state code and county id.
        /// </summary>
        IEnumerable<LookupValue> GetLookupForMcd(string state, decimal county);      
    }
}
