namespace telviRo.Application.Controllers
{
    using System;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;

    /// <summary>
    /// Writes the chart audit trail: one row per user action on the chart that ChartDetails
    /// names, stamped with the signed-in user, the time and this device.
    /// </summary>
    public class AuditController : Controller
    {
        #region Variables

        /// <summary>
        /// Audit service
        /// </summary>
        private IAuditService auditService;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AuditController class.
        /// </summary>
        /// <param name="auditService">The audit service.</param>
        public AuditController(IAuditService auditService)
        {
            this.auditService = auditService;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the chart whose actions are audited. Callers set it before each entry, since
        /// one instance is shared by the chart's controllers.
        /// </summary>
        public ChartDetails ChartDetails { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an audit entry for the current chart.
        /// </summary>
        /// <param name="template">The text of the entry, e.g. "User clicked on Print button".</param>
        /// <returns>true when the entry was written.</returns>
        public bool AddChartAuditLog(string template)
        {
            using (new Tracer("AuditController-AddChartAuditLog"))
            {
                return this.auditService.InsertAudit(this.CreateAuditModel(template));
            }
        }

        /// <summary>
        /// Adds the audit entry of a chart delete. It is kept apart from AddChartAuditLog because
        /// the chart it names no longer exists once the entry is read.
        /// </summary>
        /// <param name="template">The text of the entry, e.g. "PRID#:12 Deleted".</param>
        /// <returns>true when the entry was written.</returns>
        public bool AddChartDeleteAuditLog(string template)
        {
            using (new Tracer("AuditController-AddChartDeleteAuditLog"))
            {
                return this.auditService.InsertAuditForChartDelete(this.CreateAuditModel(template));
            }
        }

        /// <summary>
        /// Builds the audit row; a chart not yet set gives no PRID and PTID.
        /// </summary>
        private AuditModel CreateAuditModel(string template)
        {
            var currentUser = FenveVoContext.Current.CurrentUser;
            return new AuditModel
            {
                UserId = currentUser != null ? currentUser.UserId : 0,
                DT = DateTime.Now,
                Template = template,
                PRID = this.ChartDetails != null ? (decimal?)this.ChartDetails.PRID : null,
                PTID = this.ChartDetails != null ? (decimal?)this.ChartDetails.PTID : null,
                DeviceId = Environment.MachineName
            };
        }

        #endregion
    }
}
