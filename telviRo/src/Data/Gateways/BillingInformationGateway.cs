/*
 * Reads and writes a patient's billing data through the injected IDatabase. It reads insured
 * relationships and prior authorization options as lookup pairs, billing rows as
 * PatientBillingDetails and history as a raw DataTable, and it writes the primary payment method.
 * The reads keyed by @PRID take the patient record id, while the history read is keyed by @PTID.
 * Each call wraps its command in a Tracer named after the gateway and method, and list reads
 * materialize with ToArray inside that scope.
 */
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace telviRo.Data.Gateways
{
    internal class BillingInformationGateway : IBillingInformationGateway
    {
        private readonly IDatabase database;
        /// <summary>
        /// Stores the database supplied by the caller, and every method builds its commands from
        /// it.
        /// </summary>
        public BillingInformationGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Gets a list of insured relationship to patient.
        /// </summary>
        public IEnumerable<LookupValue> GetInsuredDetails(decimal? prid)
        {
            // Column 0 supplies the text shown and column 1 the value. The value is read as object
            // so it keeps whatever type the query returns.
            using (new Tracer("BillingInformationGateway-GetInsuredDetails"))
                return database.CreateCommand(GatewayQueriesResource.GetInsuredDetails).AddParameter("@PRID", SqlDbType.Decimal, prid)
                                                                                       .AsResult(p => new LookupValue
                                                                                       {
                                                                                           Display = p.GetValue<string>(0),
                                                                                           Value = p.GetValue<object>(1)
                                                                                       }).ToArray();
        }

        /// <summary>
        /// Gets a list of authorization types
        /// </summary>
        public IEnumerable<LookupValue> GetPriorAuthorizationDetails(decimal? prid)
        {
            // Mapped the same way as GetInsuredDetails, so the query must return the display text
            // first and the value second.
            using (new Tracer("BillingInformationGateway-GetPriorAuthorizationDetails"))
                return database.CreateCommand(GatewayQueriesResource.GetPriorAuthorizationDetails).AddParameter("@PRID", SqlDbType.Decimal, prid)
                                                                                       .AsResult(p => new LookupValue
                                                                                       {
                                                                                           Display = p.GetValue<string>(0),
                                                                                           Value = p.GetValue<object>(1)
                                                                                       }).ToArray();
        }

        /// <summary>
        /// Gets the patient billing information
        /// </summary>
        public IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid)
        {
            // Columns are read by position, 0 through 10, so the order of the query's select list
            // must match this mapping; for example, column 7 fills Priority and column 10 fills
            // GroupName. Active, PatientRecordId and PatientId are read as nullable decimals.
            using (new Tracer("BillingInformationGateway-GetBillingInformation"))
                return database.CreateCommand(GatewayQueriesResource.GetBillingInformation).AddParameter("@PRID", SqlDbType.Decimal, prid)
                                                                                          .AsResult(p => new PatientBillingDetails
                                                                                          {
                                                                                              BillingId = p.GetValue<int>(0),
                                                                                              Active = p.GetValue<decimal?>(1),
                                                                                              Company = p.GetValue<string>(2),
                                                                                              CompanyCodedName = p.GetValue<string>(3),
                                                                                              GroupNumber = p.GetValue<string>(4),
                                                                                              Id = p.GetValue<string>(5),
                                                                                              InsuredName = p.GetValue<string>(6),
                                                                                              Priority = p.GetValue<string>(7),
                                                                                              PatientRecordId = p.GetValue<decimal?>(8),
                                                                                              PatientId = p.GetValue<decimal?>(9),
                                                                                              GroupName = p.GetValue<string>(10)
                                                                                          }).ToArray();

        }
        /// <summary>
        /// Get NPP history details
        /// </summary>
        public DataTable GetNPPHistoryInformation(decimal? ptid)
        {
            // Unlike the other reads, rows come back as an untyped DataTable, so callers index the
            // columns returned by the history query directly.
            using (new Tracer("BillingInformationGateway-GetNPPHistoryInformation"))
                return database.CreateCommand(GatewayQueriesResource.GetNPPHistoryInformation).AddParameter("@PTID", SqlDbType.Decimal, ptid)
                                                                                       .AsDataTable();
        }

        /// <summary>
        /// This function is used to insert payment details.
        /// </summary>
        public void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            // The caller's payment method value is bound as a Decimal parameter. The count from
            // AsNonQuery is discarded, so callers get no signal of how many rows changed.
            using (new Tracer("BillingInformationGateway-InsertPaymentDetails"))
                database.CreateCommand(GatewayQueriesResource.InsertPrimaryPayMethod).AddParameter("@PRID", SqlDbType.Decimal, prid)
                                                       .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod).AsNonQuery();

        }

        /// <summary>
        /// This function is used to update payment details.
        /// </summary>
        public void UpdatePaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            // Takes the same two parameters as InsertPaymentDetails and differs only in its query
            // text, so callers choose between insert and update themselves.
            using (new Tracer("BillingInformationGateway-UpdatePaymentDetails"))
                database.CreateCommand(GatewayQueriesResource.UpdatePrimaryPayMethod).AddParameter("@PRID", SqlDbType.Decimal, prid)
                                                       .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod).AsNonQuery();

        }
    }
}
