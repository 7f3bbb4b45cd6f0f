// Stand-in for ABCpdf 10's XHtmlOptions (how HTML is rendered).
namespace WebSupergoo.ABCpdf10
{
    /// <summary>
    /// How HTML is rendered.
    /// </summary>
    public class XHtmlOptions
    {
        /// <summary>
        /// Gets or sets whether scripts in the page run.
        /// </summary>
        public bool UseScript { get; set; }

        /// <summary>
        /// Gets or sets how the page is loaded.
        /// </summary>
        public PageLoadMethodType PageLoadMethod { get; set; }

        /// <summary>
        /// Gets or sets whether links and fields of the page are kept.
        /// </summary>
        public bool DoMarkup { get; set; }
    }
}
