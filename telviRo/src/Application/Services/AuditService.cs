/*
 * Hands each audit record unchanged to the gateway given at construction and returns the gateway's
 * result, adding no checks of its own.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Passes audit records through to IAuditGateway.
    /// </summary>
    internal class AuditService : IAuditService
    {
        private readonly IAuditGateway auditGateway;

        public AuditService(IAuditGateway auditGateway)
        {
            this.auditGateway = auditGateway;
        }

        public bool InsertAudit(AuditModel model)
        {
            return this.auditGateway.InsertAudit(model);
        }

        /// <summary>
        /// Chart delete audits use their own gateway call instead of InsertAudit.
        /// </summary>
        public bool InsertAuditForChartDelete(AuditModel model)
        {
            return this.auditGateway.InsertAuditForChartDelete(model);
        }
    }
}
