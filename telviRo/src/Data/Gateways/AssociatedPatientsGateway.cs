/*
 * Reads patient lookup pairs for a parent record id and a record id, and deletes rows from a named
 * table, both through the injected IDatabase command builder. GetPatientsBasedOnDispatchedId maps
 * each result row to a LookupValue and copies the rows into an array before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    internal class AssociatedPatientsGateway : IAssociatedPatientsGateway
    {
        private readonly IDatabase database;
        public AssociatedPatientsGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Get list of patients based on dispatched.
        /// </summary>
        public IEnumerable<LookupValue> GetPatientsBasedOnDispatchedId(decimal parent_prid, decimal prid)
        {
            using (new Tracer("AssociatedPatientsGateway-GetPatientsBasedOnDispatchedId"))
            {
                // ToArray runs inside the using block, so the rows are read before the Tracer is
                // disposed. A first column that trims to a lone comma, such as " , ", becomes an
                // empty Display. Any other text is kept untrimmed, and column 1 supplies the
                // decimal Value.
                return database.CreateCommand(GatewayQueriesResource.GetPatientBasedOnDispatchedId).AddParameter("@PARENT_PRID", SqlDbType.Decimal, parent_prid)
                                                                                                  .AddParameter("@PRID", SqlDbType.NVarChar, prid)
                                                                                                  .AsResult(d => new LookupValue()
                                               {
                                                   Display = d.GetValue<string>(0).ToSafeString().Trim() == "," ? string.Empty : d.GetValue<string>(0),
                                                   Value = d.GetValue<decimal>(1)
                                               }).ToArray();
            }
        }

        /// <summary>
        /// Delete row in table.
        /// </summary>
        public bool DeleteRow(string tableName, string whereClause)
        {
            return database.CreateCommand("Delete from " + tableName + " where " + whereClause).AsNonQuery() > 0;
        }
    }
}
