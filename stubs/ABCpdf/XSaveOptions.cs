// Stand-in for ABCpdf 10's XSaveOptions (the format a document is saved in).
namespace WebSupergoo.ABCpdf10
{
    /// <summary>
    /// The format a document is saved in.
    /// </summary>
    public class XSaveOptions
    {
        /// <summary>
        /// Gets or sets the extension that picks the format (".pdf", ".xps").
        /// </summary>
        public string FileExtension { get; set; }
    }
}
