/*
 * Reads the names of stored reference documents from the local database and returns them as a list
 * a view can bind to.
 */
namespace telviRo.Data.Gateways
{
    using System.Collections.ObjectModel;
    using System.Data;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// The reference documents downloaded for the service.
    /// </summary>
    internal class DocumentViewerGateway : IDocumentViewerGateway
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor and used for every read.
        /// </summary>
        private IDatabase database;

        #endregion

        #region Constructor

        public DocumentViewerGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region IDocumentViewerGateway Members

        /// <summary>
        /// The documents, by file name; a new query on each read.
        /// </summary>
        public ObservableCollection<DocumentViewer> FileName
        {
            get
            {
                using (new Tracer("DocumentViewerGateway-FileName"))
                {
                    // The ObservableCollection constructor copies the rows while the Tracer scope
                    // is still open, so the traced span covers the whole read. Each item carries
                    // only the name from column 0.
                    return new ObservableCollection<DocumentViewer>(this.database.CreateCommand(GatewayQueriesResource.GetFileName)
                        .AsResult(r => new DocumentViewer { FileName = r.GetValue<string>(0) }));
                }
            }
        }

        #endregion
    }
}
