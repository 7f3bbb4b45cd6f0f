/*
 * Looks up combo box pages and their entries through the injected IDatabase. GetSelectedPageId
 * turns a page name into an id, GetValuesForSelectedId uses that id to select the entries of a
 * category, and GetPreviousSelectedPageName maps an id back to its name. GetCBDefaultRole reads
 * its rows with no parameters.
 */
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework;
using System;
using System.Data;
using System.Linq;



namespace telviRo.Data.Gateways
{
    internal class CBEDefaultGateway : ICBDefaultGateway
    {
        private readonly IDatabase database;

        public CBEDefaultGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Gets the selected page id.
        /// </summary>
        public decimal GetSelectedPageId(string pageDisplayName)
        {
            // AsScalar<decimal> reads a single value. GetValuesForSelectedId takes an int, so a
            // caller chaining the two converts the decimal id first.
            using (new Tracer("CBEDefaultGateway-GetSelectedPageID"))
                return database.CreateCommand(GatewayQueriesResource.GetSelectedPageID).AddParameter("@NAME", SqlDbType.NVarChar, pageDisplayName)
                           .AsScalar<decimal>();
        }

        /// <summary>
        /// Gets the values to combobox in home screen.
        /// </summary>
        public CBDefault[] GetValuesForSelectedId(int strSelectedPageId)
        {
            // The id is bound as @CBECATEGORY. Each row gives the entry text in column 0 and its
            // added date in column 1.
            using (new Tracer("CBEDefaultGateway-GetValuesForSelectedID"))
                return database.CreateCommand(GatewayQueriesResource.GetSelectedIDDetails).AddParameter("@CBECATEGORY", SqlDbType.Int, strSelectedPageId)
                           .AsResult(p => new CBDefault
                           {
                               ListBoxText = p.GetValue<string>(0),
                               Added_DT = p.GetValue<DateTime>(1)
                           }).ToArray();
        }

        /// <summary>
        /// Gets the previous selectedpagename from the ID.
        /// </summary>
        public string GetPreviousSelectedPageName(int selectedPageId)
        {
            using (new Tracer("CBEDefaultGateway-GetPreviousSelectedPageName"))
                return database.CreateCommand(GatewayQueriesResource.GetSelectedName).AddParameter("@ID", SqlDbType.Int, selectedPageId).AsScalar<string>();
        }

        /// <summary>
        /// Gets the Combobox fields in dispatch tab.
        /// </summary>
        public CBDefault[] GetCBDefaultRole()
        {
            // Id and Category are read as object so they keep the column types the query returns.
            // This is the only read in this class that binds no parameters.
            using (new Tracer("CBEDefaultGateway-GetCBEDefaultRole"))
                return database.CreateCommand(GatewayQueriesResource.CBEDefaultRole).AsResult(p => new CBDefault
                           {
                               ListBoxText = p.GetValue<string>(0),
                               Id = p.GetValue<object>(1),
                               Category = p.GetValue<object>(2)
                           }).ToArray();
        }
    }
}
