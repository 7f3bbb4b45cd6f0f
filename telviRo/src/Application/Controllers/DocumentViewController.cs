/*
 * Lets the user pick a reference document from the viewer service's file list and builds the full
 * path of the chosen file. The constructor stores the view model and viewer service, then fills
 * the model with the service's file names, an open command and a title. The open command's
 * can-execute check also writes the selected file's full path into the model, so FileName follows
 * the selection each time that check runs. Show displays the model's view.
 */
using telviRo.Application.ViewModels;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using System.IO;
using telviRo.Application.Services.Interfaces;
using System.Reflection;

namespace telviRo.Application.Controllers
{
    public class DocumentViewController : Controller
    {
        private readonly DocumentViewModel documentViewModel;
        private readonly IDocumentViewerService documentViewerService;
        /// <summary>
        /// CodeBase is a URI, so it is converted to a local path before taking its directory.
        /// </summary>
        private string imageDirectory = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        /// <summary>
        /// Fixed subfolder number used in every built path; nothing in this class changes it, so
        /// paths always point into folder 1.
        /// </summary>
        private int intId = 1;

        public DocumentViewController(DocumentViewModel documentViewModel, IMessageBoxService messageBoxService, IDocumentViewerService documentViewerService)
        {
            this.documentViewModel = documentViewModel;
            this.documentViewerService = documentViewerService;
            this.AttachModel(this.documentViewModel);
        }

        /// <summary>
        /// This method attaches model to document view view model
        /// </summary>
        /// <param name="documentViewModel">DocumentViewModel</param>
        internal void AttachModel(DocumentViewModel documentViewModel)
        {
            this.documentViewModel.CollectionFileName = this.documentViewerService.FileName;
            // The command is enabled only while a file is selected, as decided by
            // CanOpenSelectedFileName.
            this.documentViewModel.OpenSelectedFileName = new RelayCommand<object>(this.OpenSelectedFileName, this.CanOpenSelectedFileName);
            this.documentViewModel.DisplayTitle = "Document Viewer";
        }

        /// <summary>
        /// Handles the open command for the selected file.
        /// </summary>
        /// <param name="model">DocumentViewModel</param>
        private void OpenSelectedFileName(object model)
        {
        }

        private bool CanOpenSelectedFileName(object model)
        {
            if (this.documentViewModel.SelectedFileName != null)
            {
                // Example: with the assembly in C:\App and a selected file a.pdf, FileName becomes
                // C:\App\refDocs\1\a.pdf.
                this.documentViewModel.FileName = imageDirectory + "\\refDocs\\" + intId + "\\" + this.documentViewModel.SelectedFileName.FileName;
                return true;
            }

            // With no selection, FileName keeps its previous value.
            return false;
        }
        internal void Show()
        {
            this.documentViewModel.Show();
        }
    }
}
