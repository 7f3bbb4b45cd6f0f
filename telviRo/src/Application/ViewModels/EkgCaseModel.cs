using System;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A case the EKG monitor holds, as the case list shows it.
    /// </summary>
    public class EkgCaseModel
    {
        /// <summary>
        /// Gets or sets the time the monitor was powered on for the case.
        /// </summary>
        public DateTime PowerOnTime { get; set; }

        /// <summary>
        /// Gets or sets the monitor type.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the case id.
        /// </summary>
        public string CaseId { get; set; }

        /// <summary>
        /// Gets or sets the patient record id entered on the monitor.
        /// </summary>
        public string PatientRecordId { get; set; }

        /// <summary>
        /// Gets or sets the incident id entered on the monitor.
        /// </summary>
        public string IncidentId { get; set; }

        /// <summary>
        /// Gets or sets the patient's last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the patient's first name.
        /// </summary>
        public string FirstName { get; set; }
    }
}
