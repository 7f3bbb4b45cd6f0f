using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    /// <summary>
    /// Writes the audit trail of what the user does on a chart.
    /// </summary>
    public interface IAuditService
    {
        /// <summary>
        /// Inserts an audit record and returns the status of the insert.
        /// </summary>
        bool InsertAudit(AuditModel model);

        /// <summary>
        /// Inserts the audit record of a chart delete and returns the status of the insert.
        /// </summary>
        bool InsertAuditForChartDelete(AuditModel model);
    }
}
