/*
 * Reads and removes a patient's immunization and physician rows, updates immunization status on
 * the patient main record, and loads state lookups. Each method runs one named query from
 * GatewayQueriesResource against the injected IDatabase. Every method builds a command, binds its
 * parameters and runs it inside a Tracer scope named after the method. Rows map to domain objects
 * by column position, so each query's select list must stay in the order the mapping lambdas read
 * it. The ids filled in by the two read methods are the keys that the matching delete methods
 * bind.
 */
using System;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using System.Data;

namespace telviRo.Data.Gateways
{
    class OtherPatientInfoGateway : IOtherPatientInfoGateway
    {
        /// <summary>
        /// Injected connection abstraction shared by every method; each call creates a fresh
        /// command from it and the gateway keeps no other state.
        /// </summary>
        private IDatabase database;

        public OtherPatientInfoGateway(IDatabase database)
        {
            this.database = database;
        }

        public OtherPatientInfoImmunization[] GetPatientDetails(decimal patientId)
        {
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-GetPatientDetails"))
            {
                // Columns are read by ordinal 0 to 4, so the query's select list must keep this
                // order; the immunization row key lands in SqlPTImmuneId.
                return this.database.CreateCommand(GatewayQueriesResource.GetImmunizationDetailsQuery)
                                   .AddParameter("@PTID", SqlDbType.Decimal, patientId).AsResult<OtherPatientInfoImmunization>(p => new OtherPatientInfoImmunization()
                                   {
                                       SqlPTImmuneId = p.GetValue<int>(0),
                                       Ptid = p.GetValue<decimal>(1),
                                       Year = p.GetValue<decimal>(2),
                                       Status = p.GetValue<string>(3),
                                       OtherName = p.GetValue<string>(4)
                                   }).ToArray();
            }
        }

        public bool DeletePatientDetails(OtherPatientInfoImmunization otherPatientInfoDetails)
        {
            bool success = false;
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-DeletePatientDetails"))
            {
                // The row key read by GetPatientDetails is bound as @SQL_PT_IMMUNE_ID; success
                // means AsNonQuery returned 1 or more, so a key that matches no row yields false.
                success = this.database.CreateCommand(GatewayQueriesResource.DeleteImmuneDetails)
                                     .AddParameter("@SQL_PT_IMMUNE_ID", SqlDbType.Decimal, otherPatientInfoDetails.SqlPTImmuneId)
                                     .AsNonQuery() >= 1;
            }
            return success;
        }

        public OtherPatientInfoPhysician[] GetPatientDetailsPhysician(decimal patientId)
        {
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-GetPatientDetailsPhysician"))
            {
                // Same ordinal mapping as the immunization read, over seven columns;
                // SqlPTMedDetailsId, at position 5, is the key DeletePatientDetailsPhysician
                // binds.
                return this.database.CreateCommand(GatewayQueriesResource.GetPhysicianDetails)
                                   .AddParameter("@PTID", SqlDbType.Decimal, patientId).AsResult<OtherPatientInfoPhysician>(p => new OtherPatientInfoPhysician()
                                   {
                                       DRFirstName = p.GetValue<string>(0),
                                       DRLastName = p.GetValue<string>(1),
                                       DRMiddleName = p.GetValue<string>(2),
                                       OtherName = p.GetValue<string>(3),
                                       Seq = p.GetValue<decimal>(4),
                                       SqlPTMedDetailsId = p.GetValue<int>(5),
                                       Ptid = p.GetValue<decimal>(6)
                                   }).ToArray();
            }
        }

        public bool DeletePatientDetailsPhysician(OtherPatientInfoPhysician otherPatientInfoDetails)
        {
            bool success = false;
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-DeletePatientDetailsPhysician"))
            {
                // Reports true when AsNonQuery returns at least 1, and false for zero.
                success = this.database.CreateCommand(GatewayQueriesResource.DeletePhysicianDetails)
                                     .AddParameter("@SQL_PT_MEDDETAILS_ID", SqlDbType.Decimal, otherPatientInfoDetails.SqlPTMedDetailsId)
                                     .AsNonQuery() >= 1;
            }
            return success;
        }

        public int GetMaxSeq(decimal ptid)
        {
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-GetMaxSeq"))
            {
                // Binds the patient id as @PTID and converts the single scalar the query returns
                // to int.
                return this.database.CreateCommand(GatewayQueriesResource.GetMaxSeqFromPtMain).AddParameter("@PTID", SqlDbType.Decimal, ptid).AsScalar<int>();
            }
        }

        public void UpdatePTMain(decimal ptid, Object immuneStatus, string incompleteReason)
        {
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-UpdatePTMain"))
            {
                // immuneStatus is untyped but bound as a Decimal parameter, so the caller must
                // pass a value convertible to decimal; the AsNonQuery result is discarded, so a
                // patient id that matches no row goes unreported.
                this.database.CreateCommand(GatewayQueriesResource.UpdateImmuneStatusInPtMain).AddParameter("@PTID", SqlDbType.Decimal, ptid).AddParameter("@IMMUNESTATUS", SqlDbType.Decimal, immuneStatus).AddParameter("@INCOMPLETEREASON", SqlDbType.NVarChar, incompleteReason).AsNonQuery();
            }
        }

        public LookupValue[] GetStateLookup(decimal countryId)
        {
            using (Tracer tracer = new Tracer("OtherPatientInfoGateway-GetStateLookup"))
            {
                // Filters by the country id bound as @COUNTRY; each row becomes display text from
                // column 0 and an untyped value from column 1.
                return this.database.CreateCommand(GatewayQueriesResource.STATEEMPLOYEE)
                                   .AddParameter("@COUNTRY", SqlDbType.Decimal, countryId).AsResult<LookupValue>(p => new LookupValue()
                                   {
                                       Display = p.GetValue<string>(0),
                                       Value = p.GetValue<object>(1)
                                   }).ToArray();
            }
        }
    }
}
