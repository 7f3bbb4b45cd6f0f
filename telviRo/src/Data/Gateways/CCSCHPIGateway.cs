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
    /// CCSCHPI Gateway
    /// </summary>
    internal class CCSCHPIGateway : ICCSCHPIGateway
    {
        #region Fields

        /// <summary>
        /// The database
        /// </summary>
        private IDatabase database;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CCSCHPIGateway class
        /// </summary>
        /// <param name="database">The database value</param>
        public CCSCHPIGateway(IDatabase database)
        {
            // The gateway keeps this instance and runs all of its commands through it.
            this.database = database;
        }

        #endregion

        /// <summary>
        /// Code Summary and Implementaion for GetMaxOtherComplaint
        /// </summary>
        /// <param name="prid">The prid value</param>
        /// <returns>Decimal Entity</returns>
        public decimal GetMaxOtherComplaint(decimal prid)
        {
            using (Tracer tracer = new Tracer("CCSCHPIGateway-GetMaxOtherComplaint"))
            {
                // The scalar is read as int and then widened to decimal for the caller.
                return (decimal)database.CreateCommand(GatewayQueriesResource.GetMaxOtherComplaint)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<int>();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetInstructionDescription
        /// </summary>
        /// <param name="prid">The prid value</param>
        /// <returns>description</returns>
        public string GetInstructionDescription(decimal prid)
        {
            using (Tracer tracer = new Tracer("CCSCHPIGateway-GetInstructionDescription"))
            {
                // The instruction ID is fixed at 3 for every PRID. ToSafeString turns a null or
                // missing scalar into a string, so callers get text instead of null.
                return database.CreateCommand(GatewayQueriesResource.GetInstructionDescription)
                             .AddParameter("@PRID", SqlDbType.Decimal, prid)
                             .AddParameter("@ID", SqlDbType.Decimal, 3)
                             .AsScalar<object>().ToSafeString();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetOtherComplaintDataView
        /// </summary>
        /// <param name="prid">The prid value</param>
        /// <returns>CCSCHPIComplaint[]</returns>
        public CCSCHPIComplaint[] GetOtherComplaintDataView(decimal? prid)
        {
            using (Tracer tracer = new Tracer("CCSCHPIGateway-GetOtherComplaintDataView"))
            {
                // Column 1 is skipped. Duration and DurationUnit are read as nullable, so a
                // complaint with no duration maps to null rather than 0.
                return database.CreateCommand(GatewayQueriesResource.GetOtherComplaintDataView)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new CCSCHPIComplaint
                    {
                        Prid = prid,
                        Seq = p.GetValue<Int32>(0),
                        Complaint = p.GetValue<String>(2),
                        DurationUnitName = p.GetValue<String>(3),
                        Duration = p.GetValue<Int32?>(4),
                        DurationUnit = p.GetValue<Int32?>(5)
                    }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetAlsAssess
        /// </summary>
        /// <param name="responsecode">The response code value</param>
        /// <returns>nullable decimal entity</returns>
        public decimal? GetAlsAssess(decimal responsecode)
        {
            // The response code is sent as a decimal parameter, while the result is read as int?,
            // so a missing row comes back as null.
            int? scalararg = database.CreateCommand(GatewayQueriesResource.GetAlsAssess)
                    .AddParameter("@ID", SqlDbType.Decimal, responsecode)
                    .AsScalar<int?>();

            // Null is passed straight through so that "no match" stays different from zero.
            if (scalararg == null)
            {
                return null;
            }

            // The value is widened to decimal only after the null check, so this cast always has a
            // value to convert.
            return (decimal)scalararg;           
        }

        /// <summary>
        /// Code Summary and Implementation for GetNemsisDispInfo
        /// </summary>
        /// <param name="outcomeid">The outcomeid value</param>
        /// <returns>decimal entity</returns>
        public decimal? GetNemsisDispInfo(decimal? outcomeid)
        {
            // A null outcome id is passed on as the parameter value unchanged. What the query
            // matches in that case depends on its own SQL.
            int? scalararg = database.CreateCommand(GatewayQueriesResource.GetNemsisDispInfo)
                    .AddParameter("@OUTCOME", SqlDbType.Decimal, outcomeid)
                    .AsScalar<int?>();

            // When no disposition row is found, the method returns null instead of a default
            // number.
            if (scalararg == null)
            {
                return null;
            }

            return (decimal)scalararg;
        }

        /// <summary>
        /// Code Summary and Implementation for UpdateHpi
        /// </summary>
        /// <param name="prid">The prid value</param>
        /// <param name="HPI">The HPI value</param>
        public void UpdateHpi(decimal prid, string HPI)
        {
            using (Tracer tracer = new Tracer("CCSCHPIGateway-UpdateHpi"))
            {
                // The HPI text is written as NVarChar, and the update is keyed only by PRID. The
                // number of affected rows is not checked.
                database.CreateCommand(GatewayQueriesResource.UpdatePR_MAINHpi)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@HPI", SqlDbType.NVarChar, HPI)
                    .AsNonQuery();
            }
        }
    }
}
