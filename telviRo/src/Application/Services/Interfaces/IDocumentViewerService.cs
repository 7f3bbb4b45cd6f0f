/*
 * Exposes a bindable collection of DocumentViewer items through the FileName property.
 */
using System.Collections.ObjectModel;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    public interface IDocumentViewerService
    {
        ObservableCollection<DocumentViewer> FileName { get; }
    }


}
