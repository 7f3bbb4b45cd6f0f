using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using System.Data;

namespace telviRo.Data.Gateways
{
    /// <summary>
    /// The Gateway is repository classes, responsible for Encapsulating logic for data access and manipulation.
    /// </summary>
    internal class ReferringReceivingGateway : IReferringReceivingGateway
    {
        private IDatabase database;

        #region Constructor
        /// <summary>
        /// Initializes object database by passing in a
        /// IDatabase object.
        /// </summary>
        /// <param name="database"></param>
        public ReferringReceivingGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region Referring and Receiving

        /// <summary>
        /// This method is used to get the list of all the 
        /// assignment mcds
        /// </summary>
        /// <param name="state"></param>
        /// <param name="county"></param>
        /// <returns>Mcd</returns>
        public IEnumerable<LookupValue> GetLookupForMcd(string state, decimal county)
        {
            // The tracer is disposed only after ToArray has read every row, because the query runs
            // inside the using block.
            using (Tracer tracer = new Tracer("ReferringReceivingGateway-GetLookupForMcd"))
            {
                // Each row gives a display text in column 0 and a raw value in column 1. The
                // municipality list is filtered by state and county.
                return database.CreateCommand(GatewayQueriesResource.GETMCD).
                AddParameter("@STATE", SqlDbType.NVarChar, state).
                AddParameter("@COUNTY", SqlDbType.Decimal, county).
                AsResult(l => new LookupValue
                {
                    Display = l.GetValue<string>(0),
                    Value = l.GetValue(1)
                }).ToArray();
            }
        }
      
        #endregion
    }
}
