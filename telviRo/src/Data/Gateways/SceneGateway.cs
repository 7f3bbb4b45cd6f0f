/*
 * Reads lookup lists and other-EMS agency rows for a patient record, and inserts, updates and
 * deletes rows of PR_OTHER_EMS, all through an IDatabase set in the constructor. Most methods wrap
 * their work in a Tracer using block, so the trace scope closes whether the method returns or
 * throws. The insert picks the next SQL_PR_OTHER_EMS_ID itself as max plus one, and it writes that
 * value with identity insert switched on around the statement. The update and delete methods
 * report whether any row was affected. Several readers build a name from the first non-null of
 * three columns.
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
    /// <summary>
    /// The Gateway is repository classes, responsible for Encapsulating logic for data access and manipulation.
    /// </summary>
    internal class SceneGateway : ISceneGateway
    {
        /// <summary>
        /// Command source shared by every method; assigned only in the constructor.
        /// </summary>
        private IDatabase database;

        #region Constructor
        /// <summary>
        /// Initializes object database by passing in a
        /// IDatabase object.
        /// </summary>
        /// <param name="database"></param>
        public SceneGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region Scene
        
        /// <summary>
        /// Column 0 becomes the display text and column 1 the value, from rows filtered by prid.
        /// </summary>
        public IEnumerable<LookupValue> GetLookupForNYcode(decimal prid)
        {
            return database.CreateCommand(LookupQueriesResource.NYLOCCODE).
                     AddParameter("@PRID", SqlDbType.Decimal, prid).
                     AsResult(r => new LookupValue
                     {
                         Display = r.GetValue<string>(0),
                         Value = r.GetValue<object>(1)
                     }).
                     ToArray();
        }

        /// <summary>
        /// Other-EMS rows for the record are mapped into PMHX objects: column 0 as an int id,
        /// column 4 as a nullable event id.
        /// </summary>
        public PMHX[] GetOtherEmsDetails(decimal? prid)
        {
            using (Tracer tracer = new Tracer("SceneGateway-GetOtherEmsDetails"))
            {
                var PastMedicalHis = database.CreateCommand(GatewayQueriesResource.GetOtherEmsDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PMHX
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Prid = p.GetValue<decimal>(1),
                        Name = p.GetValue<string>(2),
                        Id = p.GetValue<decimal>(3),
                        EventId = p.GetValue<decimal?>(4)
                    }).ToList();
                if (PastMedicalHis == null)
                    PastMedicalHis = new List<PMHX>();
                return PastMedicalHis.ToArray();
            }
        }

        public OtherEmsDetail[] GetOtherEmsSearchDetails()
        {
            using (Tracer tracer = new Tracer("SceneGateway-GetOtherEmsSearchDetails"))
            {
                // A second, nested trace scope; both scopes close when the array is returned.
                using (Tracer oTracer = new Tracer("Other EMS Search Details"))
                {
                    // Runs the same OTHEREMS query as GetLookupForOtherEms, but maps columns 0 to
                    // 2 into name, id and code.
                    return
                        database.CreateCommand(LookupQueriesResource.OTHEREMS).
                              AsResult(p => new OtherEmsDetail
                              {
                                  Name = p.GetValue<string>(0),
                                  Id = p.GetValue<decimal>(1),
                                  Scode = p.GetValue<string>(2)
                              }).ToArray();
                }
            }
        }

        public IEnumerable<LookupValue> GetLookupForOtherEms()
        {
            // Same OTHEREMS query as GetOtherEmsSearchDetails; column 2 becomes FilterValue, so
            // callers can narrow the lookup by that code.
            return
                 database.CreateCommand(LookupQueriesResource.OTHEREMS).
                    AsResult(r => new LookupValue
                    {
                        Display = r.GetValue<string>(0),
                        Value = r.GetValue<object>(1),
                        FilterValue = r.GetValue<object>(2)
                    }).
                    ToArray();
        }
        public decimal GetMaxOtherEmsEvents(decimal prid)
        {
            using (Tracer tracer = new Tracer("SceneGateway-GetMaxOtherEmsEvents"))
            {
                // The int scalar is widened implicitly to the decimal return type.
                return database.CreateCommand(GatewayQueriesResource.GetMaxOtherEmsEvents)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid).AsScalar<int>();
            }

        }
        public bool InsertOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber, decimal? TypeofService)
        {
            using (Tracer tracer = new Tracer("SceneGateway-InsertOtherEmsDetails"))
            {
                // Identity insert must be on for the explicit SQL_PR_OTHER_EMS_ID below to be
                // written into the identity column. This statement runs before the try, so if it
                // throws, the finally does not run.
                database.CreateCommand("Set Identity_Insert PR_OTHER_EMS On").AsNonQuery();
                int NoOfRows;
                try
                {
                    // The next id is the current max plus one, or 1 when the table is empty and
                    // MAX is NULL; for example, ids 1 to 7 give 8.
                    int sqlId = database.CreateCommand("Select CASE WHEN (Max(SQL_PR_OTHER_EMS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_OTHER_EMS_ID) + 1 END From PR_OTHER_EMS").AsScalar<int>();
                    // Null optional arguments are bound as DBNull.Value so the columns are stored
                    // as NULL; prid is bound as given.
                    NoOfRows = database.CreateCommand(GatewayQueriesResource.InsertOtherEmsDetails)
                        .AddParameter("@SQL_PR_OTHER_EMS_ID", SqlDbType.Int, sqlId)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AddParameter("@CODED", SqlDbType.Decimal, coded == null ? System.DBNull.Value : (object)coded)
                        .AddParameter("@EMS_NAME", SqlDbType.NVarChar, name == null ? System.DBNull.Value : (object)name)
                        .AddParameter("@UNIT_ID", SqlDbType.Decimal, UnitId == null ? System.DBNull.Value : (object)UnitId)
                        .AddParameter("@AGENCY_NUMBER", SqlDbType.NVarChar, AgencyNumber == null ? System.DBNull.Value : (object)AgencyNumber)
                        .AddParameter("@TYPE_OF_SERVICE", SqlDbType.Decimal, TypeofService == null ? System.DBNull.Value : (object)TypeofService)
                        .AsNonQuery();
                }
                finally
                {
                    // Identity insert is turned off again once the insert has run, also when
                    // something above throws.
                    database.CreateCommand("Set Identity_Insert PR_OTHER_EMS Off").AsNonQuery();
                }
                // True when the insert reported at least one affected row.
                return NoOfRows > 0;
            }
        }

        public bool UpdateOtherEmsDetails(decimal? prid, decimal? coded, string name, decimal? UnitId, string AgencyNumber, decimal? TypeofService,decimal sqlId)
        {
            using (Tracer tracer = new Tracer("SceneGateway-UpdateOtherEmsDetails"))
            {
                // The row is matched on sqlId, the value GetOtherEmsAgenciesDetails exposes as
                // SqlId, which is bound as an Int parameter.
                var NoOfRows = database.CreateCommand(GatewayQueriesResource.UpdateOtherEmsDetails)
                    .AddParameter("@SQL_PR_OTHER_EMS_ID", SqlDbType.Int, sqlId)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@CODED", SqlDbType.Decimal, coded == null ? System.DBNull.Value : (object)coded)
                    .AddParameter("@EMS_NAME", SqlDbType.NVarChar, name == null ? System.DBNull.Value : (object)name)
                    .AddParameter("@UNIT_ID", SqlDbType.Decimal, UnitId == null ? System.DBNull.Value : (object)UnitId)
                    .AddParameter("@AGENCY_NUMBER", SqlDbType.NVarChar, AgencyNumber == null ? System.DBNull.Value : (object)AgencyNumber)
                    .AddParameter("@TYPE_OF_SERVICE", SqlDbType.Decimal, TypeofService == null ? System.DBNull.Value : (object)TypeofService)
                    .AsNonQuery();
                // False when no row matched, so callers can tell an update that found nothing.
                return NoOfRows > 0;
            }
        }
        public bool DeleteOtherEmsDetails(decimal? prid, decimal? eventId)
        {
            using (Tracer tracer = new Tracer("SceneGateway-DeleteOtherEmsDetails"))
            {
                // Rows are selected by record and event id; the result is true when at least one
                // row was removed.
                var NoOfRows = database.CreateCommand(GatewayQueriesResource.DeleteOtherEmsDetails)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@EVENT_ID", SqlDbType.Decimal, eventId).AsNonQuery();
                return NoOfRows > 0;
            }
        }
        public OtherEmsDetail[] GetOtherEmsCollectionDetails(decimal? prid, decimal? eventId)
        {
            using (Tracer tracer = new Tracer("SceneGateway-GetOtherEmsCollectionDetails"))
            {
                // Convert.ToDecimal on a null prid takes the object overload and yields 0, so a
                // null record id queries for prid 0.
                var PastMedicalHis = database.CreateCommand(GatewayQueriesResource.GetOtherEmsCollectionDetails)
               .AddParameter("@PRID", SqlDbType.Decimal, Convert.ToDecimal(prid))
               .AsResult(p => new OtherEmsDetail
               {
                   Name = p.GetValue<string>(0) != null ? p.GetValue<string>(0) : (p.GetValue<string>(1) != null ? p.GetValue<string>(1) : p.GetValue<string>(2)),
                   Prid = p.GetValue<decimal>(3),
                   AgencyNumber = p.GetValue<string>(4),
                   Type_of_service_Name = p.GetValue<string>(5),
                   TypeofService = p.GetValue<decimal?>(6),
                   EventId = p.GetValue<decimal?>(7),
                   Id = p.GetValue<decimal>(8)
               }).ToList();
                if (PastMedicalHis == null)
                    PastMedicalHis = new List<OtherEmsDetail>();
                return PastMedicalHis.ToArray();
            }
        }
        public OtherEmsDetail[] GetEmsNamedetails(decimal? prid, decimal? eventId)
        {
            using (Tracer tracer = new Tracer("SceneGateway-GetEmsNamedetails"))
            {
                // Only Name is filled, using the same three-column fallback. prid is converted as
                // in GetOtherEmsCollectionDetails, while eventId is bound as given.
                var PastMedicalHis = database.CreateCommand(GatewayQueriesResource.GetEmsNamedetails)
                .AddParameter("@PRID", SqlDbType.Decimal, Convert.ToDecimal(prid)).AddParameter("@EVENT_ID", SqlDbType.Decimal, eventId)
               .AsResult(p => new OtherEmsDetail
               {
                   Name = p.GetValue<string>(0) != null ? p.GetValue<string>(0) : (p.GetValue<string>(1) != null ? p.GetValue<string>(1) : p.GetValue<string>(2)),
               }).ToList();
                if (PastMedicalHis == null)
                    PastMedicalHis = new List<OtherEmsDetail>();
                return PastMedicalHis.ToArray();
            }
        }

        public OtherEmsDetail[] GetOtherEmsAgenciesDetails(decimal? prid, decimal? eventId)
        {
            using (Tracer tracer = new Tracer("SceneGateway-GetOtherEmsAgenciesDetails"))
            {
                var PastMedicalHis = database.CreateCommand(GatewayQueriesResource.GetOtherEmsAgenciesDetails)
               .AddParameter("@PRID", SqlDbType.Decimal, Convert.ToDecimal(prid))
               .AddParameter("@EVENT_ID", SqlDbType.Decimal, eventId)
               .AsResult(p => new OtherEmsDetail
               {
                   Name = p.GetValue<string>(0) != null ? p.GetValue<string>(0) : (p.GetValue<string>(1) != null ? p.GetValue<string>(1) : p.GetValue<string>(2)),
                   Prid = p.GetValue<decimal>(3),
                   EventId = p.GetValue<decimal?>(4),
                   Id = p.GetValue<decimal>(5) > 0 ? p.GetValue<decimal>(5) : p.GetValue<decimal>(6),
                   AgencyNumber = p.GetValue<string>(7),
                   Scode = p.GetValue<string>(8) != null ? p.GetValue<string>(8) : (p.GetValue<string>(9) != null ? p.GetValue<string>(9) : (p.GetValue<string>(10))),
                   SqlId = p.GetValue<int>(11)
               }).ToList();
                if (PastMedicalHis == null)
                    PastMedicalHis = new List<OtherEmsDetail>();
                return PastMedicalHis.ToArray();
            }
        }

        #endregion
    }
}
