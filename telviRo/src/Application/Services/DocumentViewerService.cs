/*
 * Exposes the document viewer gateway's FileName collection through IDocumentViewerService; the
 * getter forwards to the gateway on every read and keeps no copy of its own.
 */
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using System.Collections.ObjectModel;

namespace telviRo.Application.Services
{
    public class DocumentViewerService : IDocumentViewerService

    {

        private IDocumentViewerGateway documentViewerGateway;

        public DocumentViewerService(IDocumentViewerGateway documentViewerGateway)
        {
            this.documentViewerGateway = documentViewerGateway;
        }
        public ObservableCollection<DocumentViewer> FileName
        {
            get
            {
                return documentViewerGateway.FileName;
            }
        }

    }
}
