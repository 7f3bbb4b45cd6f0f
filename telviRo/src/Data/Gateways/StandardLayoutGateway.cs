/*
 * Looks up the highest sequence number stored for a patient record by running one scalar query
 * bound to @PRID.
 */
namespace telviRo.Data.Gateways
{
    using System.Data;

    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    internal class StandardLayoutGateway : IStandardLayoutGateway
    {
        private IDatabase database;

        public StandardLayoutGateway(IDatabase database)
        {
            this.database = database;
        }

        public decimal GetMaxSeq(decimal prid)
        {
            using (new Tracer("StandardLayoutGateway-GetMaxSeq"))
            {
                // The query text comes from GatewayQueriesResource, and only @PRID is bound before
                // the scalar is read as a decimal.
                return this.database.CreateCommand(GatewayQueriesResource.GetMaxSeqFromPRLABS)
                                            .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                            .AsScalar<decimal>();
            }
        }
    }
}
