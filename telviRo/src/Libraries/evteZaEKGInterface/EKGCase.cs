using System;
using System.Collections.Generic;

namespace evteZaEKGInterface
{
    /// <summary>
    /// One case the monitor has exported: a power-on of the monitor with the patient it was used on.
    /// </summary>
    public class EKGCase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the case id the monitor gave the case.
        /// </summary>
        public string CaseID { get; set; }

        /// <summary>
        /// Gets or sets the kind of monitor that recorded the case.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets when the monitor was switched on for the case.
        /// </summary>
        public DateTime PowerOnTime { get; set; }

        /// <summary>
        /// Gets or sets the patient record id entered on the monitor, if any.
        /// </summary>
        public string PatientRecordID { get; set; }

        /// <summary>
        /// Gets or sets the incident id entered on the monitor, if any.
        /// </summary>
        public string IncidentID { get; set; }

        /// <summary>
        /// Gets or sets the patient's last name entered on the monitor, if any.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the patient's first name entered on the monitor, if any.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the folder the case was exported to.
        /// </summary>
        internal string Folder { get; set; }

        /// <summary>
        /// Gets or sets the events read from the case.
        /// </summary>
        internal List<EKGEvent> Events { get; set; }

        /// <summary>
        /// Gets or sets the reports read from the case.
        /// </summary>
        internal List<EKGReport> Reports { get; set; }

        /// <summary>
        /// Gets or sets the raw recording of the case, or null when the case has none.
        /// </summary>
        internal EKGBinary Binary { get; set; }

        #endregion
    }
}
