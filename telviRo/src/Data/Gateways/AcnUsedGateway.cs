namespace telviRo.Data.Gateways
{
    using System;
    using System.Data;
    using System.Linq;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// AcnUsed Gateway Class
    /// </summary>
    internal class AcnUsedGateway : IAcnUsedGateway
    {
        #region PrivateMembers
        /// <summary>
        /// Database
        /// </summary>
        private IDatabase database;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the AcnUsedGateway class
        /// </summary>
        /// <param name="database">database value</param>
        public AcnUsedGateway(IDatabase database)
        {
            // The gateway keeps this instance for its lifetime and opens no connection of its own;
            // every query below goes through it.
            this.database = database;
        }
        #endregion

        #region IAcnUsedGateway Implementations

        /// <summary>
        /// Code Summary and Implementation for GetAcnPhoneDataView 
        /// </summary>
        /// <param name="prid">The id of the PhoneCall</param>
        /// <returns>AcnPhoneDetail[]</returns>
        public AcnPhoneDetail[] GetAcnPhoneDataView(decimal? prid)
        {
            using (Tracer tracer = new Tracer("AcnUsedGateway-GetAcnPhoneDataView"))
            {
                // Column 1 of each row is never read. Prid is copied from the argument rather than
                // read from the row, so each detail carries exactly the value it was asked for,
                // null included.
                return database.CreateCommand(GatewayQueriesResource.GetPhoneDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new AcnPhoneDetail
                    {
                        Prid = prid,
                        PhoneSeq = p.GetValue<Int32>(0),
                        PhoneTypeValue = p.GetValue<Int32>(2),
                        PhoneNumber = p.GetValue<String>(3),
                        PhoneType = p.GetValue<String>(4),

                    }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetAcnDeltaDataView 
        /// </summary>
        /// <param name="prid">The id of the PhoneCall</param>
        /// <returns>AcnDeltaDetail[]</returns>
        public AcnDeltaDetail[] GetAcnDeltaDataView(decimal? prid)
        {
            using (Tracer tracer = new Tracer("AcnUsedGateway-GetAcnPhoneDataView"))
            {
                // Column 1 is skipped here as well. FORCE and UNIT are read as integers and
                // UNITVALUE as text, so the query's column order has to match these indexes.
                return database.CreateCommand(GatewayQueriesResource.GetDeltaVDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new AcnDeltaDetail
                    {
                        Prid = prid,
                        Seq = p.GetValue<Int32>(0),
                        FORCE = p.GetValue<Int32>(2),
                        UNIT = p.GetValue<Int32>(3),
                        UNITVALUE = p.GetValue<String>(4)
                    }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetAcnSeatGroupDataView 
        /// </summary>
        /// <param name="prid">The id of the PhoneCall</param>
        /// <returns>AcnSeatLocation[]</returns>
        public AcnSeatLocation[] GetAcnSeatGroupDataView(decimal? prid)
        {
            using (Tracer tracer = new Tracer("AcnUsedGateway-GetAcnSeatGroupDataView"))
            {
                // Each flag column is turned into display text: "Y" becomes "Yes", "N" becomes
                // "No", and anything else, null included, becomes an empty string. ToSafeString
                // lets a null column be compared without throwing.
                return database.CreateCommand(GatewayQueriesResource.GetAcnSeatGroupDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new AcnSeatLocation
                    {
                        Prid = prid,
                        Seq = p.GetValue<Int32>(0),
                        SeatLocation = p.GetValue<Int32>(2),
                        SeatLocationName = p.GetValue<String>(3),
                        IsSeatOccupied = p.GetValue<String>(4).ToSafeString() == "Y" ? "Yes" : p.GetValue<String>(4).ToSafeString() == "N" ? "No" : string.Empty,
                        IsSeatBeltUsed = p.GetValue<String>(5).ToSafeString() == "Y" ? "Yes" : p.GetValue<String>(5).ToSafeString() == "N" ? "No" : string.Empty,
                        IsAirBagDeployed = p.GetValue<String>(6).ToSafeString() == "Y" ? "Yes" : p.GetValue<String>(6).ToSafeString() == "N" ? "No" : string.Empty
                    }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetMaxSeq 
        /// </summary>
        /// <param name="prid">The id of PhoneCallDetail</param>
        /// <returns>Decimal Entity</returns>
        public decimal GetMaxSeq(decimal prid)
        {
            using (Tracer tracer = new Tracer("AcnUsedGateway-GetMaxSeq"))
            {
                // The query's scalar is read as Int32 and then widened to decimal. If the query
                // returned a non-integer type, the read would fail before the cast is reached.
                return (decimal)database.CreateCommand(GatewayQueriesResource.GetMaxPhoneDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<Int32>();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetMaxDeltaV Seq
        /// </summary>
        /// <param name="prid">The id of PhoneCallDetail</param>
        /// <returns>Decimal Entity</returns>
        public decimal GetMaxDeltaSeq(decimal prid)
        {
            using (Tracer tracer = new Tracer("AcnUsedGateway-GetMaxDeltaSeq"))
            {
                // The same Int32 read is widened to decimal for the delta sequence, so the return
                // type stays the same as the other max-sequence lookups.
                return (decimal)database.CreateCommand(GatewayQueriesResource.GetMaxDeltaDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<Int32>();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetMaxSeatGroupSeq Seq
        /// </summary>
        /// <param name="prid">The id of PhoneCallDetail</param>
        /// <returns>Decimal Entity</returns>
        public decimal GetMaxSeatGroupSeq(decimal prid)
        {
            using (Tracer tracer = new Tracer("AcnUsedGateway-GetMaxSeatGroupSeq"))
            {
                // The seat-group maximum is read as Int32 and widened to decimal, in the same way
                // as the phone and delta lookups.
                return (decimal)database.CreateCommand(GatewayQueriesResource.GetMaxSeatGroupSeq)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<Int32>();
            }
        }
        #endregion
    }
}
