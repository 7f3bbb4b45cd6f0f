/*
 * Reads sedation scale definitions and stores or removes the scale chosen for a patient event,
 * each method issuing one command from GatewayQueriesResource through the shared IDatabase. Scale
 * rows, field names and per-event selections are all mapped into the same Sedation type, with only
 * the columns each query returns filled in. Each method copies its results into an array inside
 * its Tracer scope.
 */
namespace telviRo.Data.Gateways
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    public class SedationGateway : ISedationGateway
    {
        private IDatabase database;

        internal SedationGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Method For Getting Sedation Score Details
        /// </summary>
        public Sedation[] GetSedationDetails()
        {
            using (new Tracer("SedationGateway-GetSedationDetails"))
            {
                // Fills only ScaleId from column 0 and RamseyText from column 1; the other
                // Sedation fields keep their defaults.
                return this.database.CreateCommand(GatewayQueriesResource.GetSedationScale).AsResult(
                    p => new Sedation { ScaleId = p.GetValue<int>(0), RamseyText = p.GetValue<string>(1) }).ToArray();
            }
        }

        public object[] GetSedationFieldNames(int scaleId)
        {
            using (new Tracer("SedationController-GetSedationFieldNames"))
            {
                // Returns Sedation objects with only RamseyText set. The object[] return type
                // holds them through array covariance, so storing a non-Sedation element into the
                // returned array throws ArrayTypeMismatchException.
                return this.database.CreateCommand(GatewayQueriesResource.GetSedationFieldNames)
                                            .AddParameter("@ScaleID", SqlDbType.Int, scaleId)
                                            .AsResult(p => new Sedation { RamseyText = p.GetValue<string>(0) })
                                            .ToArray();
            }
        }

        public IEnumerable<Sedation> GetCollection()
        {
            using (new Tracer("SedationController-GetCollection"))
            {
                // Six-column mapping: Id comes from column 0, FieldNumeric is read as an int from
                // column 4 and ScaleId comes from column 5, so the query's select order must
                // match.
                return this.database.CreateCommand(GatewayQueriesResource.GetSedationScaleAllDetails).AsResult(p => new Sedation
                {
                    Id = p.GetValue<int>(0),
                    Name = p.GetValue<string>(1),
                    FieldName = p.GetValue<string>(2),
                    FieldValue = p.GetValue<string>(3),
                    FieldNumeric = p.GetValue<int>(4),
                    ScaleId = p.GetValue<int>(5),
                }).ToArray();
            }
        }

        public bool InsertSedationDetails(object prid, object sedationScaleId, object eventId)
        {
            bool result = false;
            using (new Tracer("SedationController-InsertSedationDetails"))
            {
                // True when at least one row was inserted. The event is bound as @EVENT_ID here,
                // while the read and delete queries use @EVENTID, so each name must match its own
                // resource query.
                result = this.database.CreateCommand(GatewayQueriesResource.InsertedationDetailsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                            .AddParameter("@SEDATIONSCALE_ID", SqlDbType.Decimal, sedationScaleId)
                                            .AddParameter("@EVENT_ID", SqlDbType.Decimal, eventId)
                                            .AsNonQuery() >= 1;
            }

            return result;
        }

        public IEnumerable<Sedation> GetPrSedationScaleDetails(object prid, object eventId)
        {
            using (new Tracer("SedationController-GetPrSedationScaleDetails"))
            {
                // Returns the stored rows for one patient and event with only Id and ScaleId
                // filled; an empty array means nothing is stored for that pair.
                return this.database.CreateCommand(GatewayQueriesResource.GetPrSedationScaleDetails)
                                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                            .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                                            .AsResult(p => new Sedation
                                            {
                                                Id = p.GetValue<int>(0),
                                                ScaleId = p.GetValue<int>(1),
                                            })
                                            .ToArray();
            }
        }

        public bool DeleteSedationDetails(decimal prid, decimal eventId)
        {
            using (new Tracer("SedationController-DeleteSedationDetails"))
            {
                // The affected-row count is discarded: the method returns true once the command
                // completes without throwing, even when no row matched.
                this.database.CreateCommand(GatewayQueriesResource.DeleteSedationDetails)
                                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                            .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                                            .AsNonQuery();
            }

            return true;
        }
    }
}
