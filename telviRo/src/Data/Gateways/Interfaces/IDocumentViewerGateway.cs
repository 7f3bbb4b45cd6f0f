/*
 * Exposes document viewer entries through a getter-only observable collection.
 */
using telviRo.Domain;

using System.Collections.ObjectModel;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface IDocumentViewerGateway
    {
        ObservableCollection<DocumentViewer> FileName { get;  }

    }
}
