namespace telviRo.Data.Gateways
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// The protocols of the service and the buttons of their steps.
    /// </summary>
    internal class ProtocolGateway : IProtocolGateway
    {
        #region Fields

        private IDatabase database;

        #endregion

        #region Constructor

        public ProtocolGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region IProtocolGateway Members

        /// <summary>
        /// Every button of every protocol step; a new query on each read.
        /// </summary>
        public DataTable ProtocolButtons
        {
            get
            {
                using (new Tracer("ProtocolGateway-ProtocolButtons"))
                    return this.database.CreateCommand(GatewayQueriesResource.GETAllTB_PRPROTOCOL_BUTTON).AsDataTable();
            }
        }

        /// <summary>
        /// Every protocol; a new query on each read.
        /// </summary>
        public DataTable Protocols
        {
            get
            {
                using (new Tracer("ProtocolGateway-Protocols"))
                    return this.database.CreateCommand(GatewayQueriesResource.GETTB_PRPROTOCOL).AsDataTable();
            }
        }

        /// <summary>
        /// Runs the query as given: column 0 is the display text, 1 the value, 2 the criteria.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string query)
        {
            using (new Tracer("ProtocolGateway-GetFilteredLookupFor"))
            {
                return this.database.CreateCommand(query)
                    .AsResult(r => new FilteredLookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2) })
                    .ToArray();
            }
        }

        #endregion
    }
}
