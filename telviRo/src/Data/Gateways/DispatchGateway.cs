/*
 * Answers dispatch checks against the injected IDatabase and writes CAD audit rows. Each check
 * turns a scalar count into a boolean that is true for any positive value.
 */
using System.Data;
using telviRo.Application;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using System;

namespace telviRo.Data.Gateways
{
    internal class DispatchGateway : IDispatchGateway
    {
        #region SQL Queries

        /// <summary>
        /// Counts service definition rows of type 'S' with module_id 28 that join to an existing
        /// service; a count of one or more means enabled.
        /// </summary>
        private const string IsCADEnabledQuery = @"SELECT 
                                                Count(*)
                                          FROM 
                                                services_modules SM 
                                          INNER JOIN 
                                                SERVICES S 
                                          ON 
                                                SM.define_id=S.SERVICE_ID 
                                          WHERE 
                                                SM.define_type = 'S' 
                                          AND 
                                                SM.module_id = 28";

        #endregion

        private IDatabase database;

        public DispatchGateway(IDatabase database)
        {
            this.database = database;
        }

        public bool IsCADEnabled()
        {
            using (new Tracer("DispatchGateway-IsCADEnabled"))
            {
                return database.CreateCommand(IsCADEnabledQuery).AsScalar<int>() > 0;
            }
        }

        public bool GetDispatchDetailsFromPRMain(string dispatchId)
        {
            // The dispatch id is bound as NVarChar; true when the query's scalar is positive.
            return database.CreateCommand(GatewayQueriesResource.GetDispatchDetailsFromPRMain)
               .AddParameter("@DISPID", SqlDbType.NVarChar, dispatchId).AsScalar<int>() > 0;
        }

        public void SaveAuditCAD(string description)
        {
            // Convert.ToInt32 throws when the current user's id cannot be converted, so the insert
            // never runs in that case; the timestamp is local time from DateTime.Now.
            database.CreateCommand(GatewayQueriesResource.SaveAuditCAD)
               .AddParameter("@USER_ID", SqlDbType.Int, Convert.ToInt32(FenveVoContext.Current.CurrentUser.UserId))
               .AddParameter("@DT", SqlDbType.DateTime, DateTime.Now)
               .AddParameter("@DESCR", SqlDbType.NVarChar, description).AsNonQuery();
        }
    }
}
