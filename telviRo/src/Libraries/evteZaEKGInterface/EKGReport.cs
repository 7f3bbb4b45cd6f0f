using System.Drawing;

namespace evteZaEKGInterface
{
    /// <summary>
    /// One report of a case (a 12-lead, a rhythm strip, ...) as the image the monitor exported.
    /// </summary>
    public class EKGReport
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the report's file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the name shown for the report.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the report's image.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets whether the report is to be imported; set for the report types the service
        /// imports.
        /// </summary>
        public bool Selected { get; set; }

        #endregion
    }
}
