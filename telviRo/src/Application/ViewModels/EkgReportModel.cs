using System.Drawing;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A report of an EKG case, as the report list shows it; the ones marked are imported as
    /// attachments of the chart.
    /// </summary>
    public class EkgReportModel
    {
        /// <summary>
        /// Gets or sets the file name of the report.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the name shown for the report.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the report's image.
        /// </summary>
        public Image ImageBitMap { get; set; }

        /// <summary>
        /// Gets or sets the report's image as JPEG bytes, as it is saved.
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// Gets or sets whether the report is to be imported.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
