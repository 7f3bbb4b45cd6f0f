/*
 * Writes audit records by binding the user, time, template, record ids and device id of an
 * AuditModel to one of two stored insert queries. Both methods report the outcome as a bool rather
 * than a row count.
 */
using System;
using System.Data;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    internal class AuditGateway : IAuditGateway
    {
        private readonly IDatabase database;
        public AuditGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Inserts the audit Start, Stop, and Continue.
        /// </summary>
        public bool InsertAudit(AuditModel model)
        {
            // Returns true when AsNonQuery reports more than zero rows, so one inserted row gives
            // true and zero rows gives false.
            return database.CreateCommand(GatewayQueriesResource.InsertAudit)
                            .AddParameter("@USER_ID", SqlDbType.Int, model.UserId)
                            .AddParameter("@DT", SqlDbType.DateTime, model.DT)
                            .AddParameter("@TEMPLATE", SqlDbType.NVarChar, model.Template)
                            .AddParameter("@PRID", SqlDbType.Int, model.PRID)
                            .AddParameter("@PTID", SqlDbType.Int, model.PTID)
                            .AddParameter("@DEVICE_ID", SqlDbType.NVarChar, model.DeviceId)
                            .AsNonQuery() > 0;
        }

        public bool InsertAuditForChartDelete(AuditModel model)
        {
            // Uses the same bindings and result test as InsertAudit. The only differences are the
            // query text and the extra true argument passed with @PRID and @PTID.
            return database.CreateCommand(GatewayQueriesResource.InsertAuditForChartDelete)
                            .AddParameter("@USER_ID", SqlDbType.Int, model.UserId)
                            .AddParameter("@DT", SqlDbType.DateTime, model.DT)
                            .AddParameter("@TEMPLATE", SqlDbType.NVarChar, model.Template)
                            .AddParameter("@PRID", SqlDbType.Int, true, model.PRID)
                            .AddParameter("@PTID", SqlDbType.Int, true, model.PTID)
                            .AddParameter("@DEVICE_ID", SqlDbType.NVarChar, model.DeviceId)
                            .AsNonQuery() > 0;
        }
    }
}
