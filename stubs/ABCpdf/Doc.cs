// Stand-in for ABCpdf 10's Doc (a PDF document that HTML and text are rendered into). It keeps the
// pages, the current page and rectangle; rendering and saving need a licence, and none is ever
// installed (see XSettings), so they refuse.
namespace WebSupergoo.ABCpdf10
{
    /// <summary>
    /// A PDF document.
    /// </summary>
    public class Doc
    {
        private int pageCount = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="Doc"/> class: one Letter page.
        /// </summary>
        public Doc()
        {
            this.MediaBox = new XRect { String = "0 0 612 792" };
            this.Rect = new XRect { String = this.MediaBox.String };
            this.HtmlOptions = new XHtmlOptions();
            this.SaveOptions = new XSaveOptions { FileExtension = ".pdf" };
            this.FontSize = 10;
            this.Page = 1;
        }

        /// <summary>
        /// Gets the page size.
        /// </summary>
        public XRect MediaBox { get; private set; }

        /// <summary>
        /// Gets the rectangle the next text or image is drawn in.
        /// </summary>
        public XRect Rect { get; private set; }

        /// <summary>
        /// Gets how HTML is rendered.
        /// </summary>
        public XHtmlOptions HtmlOptions { get; private set; }

        /// <summary>
        /// Gets the format the document is saved in.
        /// </summary>
        public XSaveOptions SaveOptions { get; private set; }

        /// <summary>
        /// Gets or sets the size of the next text.
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        public int PageCount
        {
            get { return this.pageCount; }
        }

        /// <summary>
        /// Gets or sets the current page, by number.
        /// </summary>
        public int PageNumber
        {
            get { return this.Page; }
            set { this.Page = value; }
        }

        /// <summary>
        /// Gets or sets the current page, by id.
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Sets an entry of the document's information, which goes into the rendered document; with
        /// nothing ever rendered, it is not kept.
        /// </summary>
        public void SetInfo(int id, string type, string info)
        {
        }

        /// <summary>
        /// Adds a page at the end; returns its id.
        /// </summary>
        public int AddPage()
        {
            return ++this.pageCount;
        }

        /// <summary>
        /// Renders HTML into the current rectangle; refused without a licence.
        /// </summary>
        public int AddImageHtml(string html)
        {
            XSettings.RequireLicense();
            return 0;
        }

        /// <summary>
        /// Renders the rest of a chained HTML image on the current page; refused without a licence.
        /// </summary>
        public int AddImageToChain(int id)
        {
            XSettings.RequireLicense();
            return 0;
        }

        /// <summary>
        /// Gets whether a chained HTML image has more to render.
        /// </summary>
        public bool Chainable(int id)
        {
            return false;
        }

        /// <summary>
        /// Renders text into the current rectangle; refused without a licence.
        /// </summary>
        public int AddText(string text)
        {
            XSettings.RequireLicense();
            return 0;
        }

        /// <summary>
        /// Draws the frame of the current rectangle; refused without a licence.
        /// </summary>
        public int FrameRect()
        {
            XSettings.RequireLicense();
            return 0;
        }

        /// <summary>
        /// Merges the layers of the current page; refused without a licence.
        /// </summary>
        public void Flatten()
        {
            XSettings.RequireLicense();
        }

        /// <summary>
        /// Saves the document; refused without a licence.
        /// </summary>
        public void Save(string path)
        {
            XSettings.RequireLicense();
        }
    }
}
