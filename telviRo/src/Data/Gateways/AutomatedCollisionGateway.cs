/*
 * Reads and writes billing data for one patient record through the injected IDatabase. Two readers
 * turn result rows, by column position, into LookupValue and PatientBillingDetails arrays, and two
 * writers store a primary payment method. Each method builds a command from a
 * GatewayQueriesResource query, binds the record id as @PRID and runs it inside a Tracer scope.
 * The only shared state is the database field.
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
    internal class AutomatedCollisionGateway : IAutomatedCollisionGateway
    {
        /// <summary>
        /// Set once by the constructor and used by every query; nothing in this class opens or
        /// closes it.
        /// </summary>
        private IDatabase database;

        public AutomatedCollisionGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Column 0 becomes the display text and column 1 the untyped value. ToArray runs the query
        /// and reads every row while the Tracer scope is still open.
        /// </summary>
        public IEnumerable<LookupValue> GetInsuredDetails(decimal? prid)
        {
            using (new Tracer("BillingInformationGateway-GetInsuredDetails"))
                return
                    database.CreateCommand(GatewayQueriesResource.GetInsuredDetails).AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new LookupValue
                    {
                        Display = p.GetValue<string>(0),
                        Value = p.GetValue<object>(1)
                    }).ToArray();
        }

        /// <summary>
        /// Columns are read by fixed position, so the resource query must keep this column order:
        /// position 9 is never read, and GroupName comes from position 10.
        /// </summary>
        public IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid)
        {
            using (new Tracer("BillingInformationGateway-GetBillingInformation"))
                return
                    database.CreateCommand(GatewayQueriesResource.GetBillingInformation).AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PatientBillingDetails
                    {
                        BillingId = p.GetValue<int>(0),
                        Active = p.GetValue<decimal?>(1),
                        Company = p.GetValue<string>(2),
                        CompanyCodedName = p.GetValue<string>(3),
                        GroupNumber = p.GetValue<string>(4),
                        Id = p.GetValue<string>(5),
                        InsuredName = p.GetValue<string>(6),
                        PatientRecordId = p.GetValue<decimal?>(7),
                        PatientId = p.GetValue<decimal?>(8),
                        GroupName = p.GetValue<string>(10)
                    }).ToArray();
        }

        /// <summary>
        /// The payment method arrives as object but is bound as a Decimal parameter next to the
        /// record id.
        /// </summary>
        public void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            using (new Tracer("BillingInformationGateway-InsertPaymentDetails"))
            {
                database.CreateCommand(GatewayQueriesResource.InsertPrimaryPayMethod)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod)
                    .AsNonQuery();
            }
        }

        /// <summary>
        /// Takes the same parameters as InsertPaymentDetails and differs only in the resource query
        /// it runs.
        /// </summary>
        public void UpdatePaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            using (new Tracer("BillingInformationGateway-UpdatePaymentDetails"))
            {
                database.CreateCommand(GatewayQueriesResource.UpdatePrimaryPayMethod)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod)
                    .AsNonQuery();
            }
        }

    }
}
