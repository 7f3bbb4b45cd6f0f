/*
 * Manages a dialog for a chart's EKG attachments: the user picks an image or PDF file, its bytes
 * are stored as a row in the PR_BLOB table tied to the chart's PRID, and stored attachments are
 * listed, previewed and deleted. CreateTable prepares one editable PR_BLOB row stamped with the
 * PRID. AddCommand puts the chosen file's name and path into that row, and AttachCommand reads the
 * file, fills the content columns, saves the row through the chart service and then resets it with
 * ClearRecord. The attachment list in Model.EkgImportAttachment is reloaded from the chart service
 * after each save and delete, and its IsChecked flags drive both the preview and the delete
 * commands. PreviewCommand shows images from raw bytes but sends PDFs through a temporary HTML
 * page that embeds the file.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Services.Interfaces;
    using Microsoft.Win32;
    using telviRo.Application.Services.Interfaces;

    /// <summary>
    /// EkgImportAttachment controller.
    /// </summary>
    public class EkgImportAttachmentController : BaseController<EkgImportAttachmentViewModel, IEkgImportAttachmentView>
    {
        /// <summary>
        /// Chart Details.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// Chart Service.
        /// </summary>
        private IChartService chartService;

        /// <summary>
        /// Message Box Service.
        /// </summary>
        private IMessageBoxService messageBoxService;
        
        /// <summary>
        /// Quote character
        /// </summary>
        private const char quote = '\"';

        /// <summary>
        /// HTML end tag.
        /// </summary>
        private const string end = "/></body></html>";

        /// <summary>
        /// Defaulted deleted value.
        /// </summary>
        private decimal defaultDeleted = 1;
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="EkgImportAttachmentController" /> class.
        /// </summary>
        /// <param name="model">EkgImportAttachment Model.</param>
        /// <param name="chartDetails">PRID passed from chart to view patient attachments.</param>
        /// <param name="chartService">Chart Service.</param>
        /// <param name="lookupService">Lookup service instance.</param>
        /// <param name="messageBoxService">Message Box service instance.</param>
        public EkgImportAttachmentController(EkgImportAttachmentViewModel model, ChartDetails chartDetails, IChartService chartService, ILookupService lookupService, IMessageBoxService messageBoxService)
        {
            this.Model = model;
            this.chartDetails = chartDetails;
            this.chartService = chartService;
            this.LookupService = lookupService;
            this.messageBoxService = messageBoxService;
            // The title is set on the model passed in, which is the same object just stored in
            // Model.
            model.DisplayTitle = StringDeclarations.Attachments;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public bool? ShowDialog()
        {
            // With no model this returns false rather than null, so a caller sees the same result
            // as a dialog that closed with false.
            if (Model != null)
            {
                return Model.ShowDialog();                
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the commands.
        /// </summary>
        protected override void CreateCommands()
        {
            // The command parameter o is ignored, because every handler works on the controller's
            // own state. Only Preview and Delete have a can-execute check; Add, Cancel and Attach
            // are always enabled.
            this.Commands = new Dictionary<string, System.Windows.Input.ICommand>
            {
                { StringDeclarations.AddCommand, new RelayCommand<EkgImportAttachmentViewModel>(o => this.AddCommand()) },
                { StringDeclarations.CancelCommand, new RelayCommand<EkgImportAttachmentViewModel>(o => this.CancelCommand()) },
                { StringDeclarations.AttachCommand, new RelayCommand<EkgImportAttachmentViewModel>(o => this.AttachCommand()) },
                { StringDeclarations.PreviewCommand, new RelayCommand<EkgImportAttachmentViewModel>(o => this.PreviewCommand(), o => this.CanPreview()) },
                { StringDeclarations.DeleteCommand, new RelayCommand<EkgImportAttachmentViewModel>(o => this.DeleteCommand(), o => this.CanDelete()) }
            };
        }

        /// <summary>
        /// Creates the table.
        /// </summary>
        protected override void CreateTable()
        {
            // A null argument asks for a blank editable attachment row. Stamping the PRID here
            // means every attachment saved from this dialog belongs to the current chart.
            // AcceptChanges then makes this seeded row the baseline state.
            this.Tables[TableStringDeclarations.PR_BLOB] = this.chartService.GetEditableAttachmentDetails(null);
            this.Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            this.Tables[TableStringDeclarations.PR_BLOB].AcceptChanges();
        }

        /// <summary>
        /// Creates the Unique properties.
        /// </summary>
        protected override void CreateUniqueProperties()
        {
        }

        /// <summary>
        /// Creates the lookups.
        /// </summary>
        protected override void CreateLookups()
        {
            // The required lookup is keyed and named by the same attachment-category constant.
            this.LookupsRequired = new Dictionary<string, string> { { LookupStringDeclarations.ATTACHMENTCATEGORY, LookupStringDeclarations.ATTACHMENTCATEGORY } };
        }

        /// <summary>
        /// Creates the constant lookups.
        /// </summary>
        protected override void CreateConstantLookups()
        {
        }

        /// <summary>
        /// Creates the view Model.
        /// </summary>
        protected override void CreateViewModels()
        {
        }
        /// <summary>
        /// Performs the specific action.
        /// </summary>
        protected override void PerformSpecificAction()
        {
            // This binds the category combo box property to the CAT_ID column through the category
            // lookup, loads the chart's stored attachments, and subscribes OnSelectAll to every
            // property change on the model.
            this.AddPropertyForComboBox((DynamicModelBase)Model.Tables, TableStringDeclarations.PR_BLOB, PropertyStringDeclarations.ATTACHMENTCATEGORYVALUE, LookupStringDeclarations.ATTACHMENTCATEGORY, ColumnStringDeclarations.CAT_ID);
            Model.EkgImportAttachment = this.chartService.GetEkgImportAttachment(this.chartDetails.PRID);
            this.AddWeakEventListener(Model, new System.ComponentModel.PropertyChangedEventHandler(OnSelectAll));
        }

        /// <summary>
        /// Gets the selected procedure data.
        /// </summary>
        protected override void GetSelectedProcedureData()
        {
        }

        /// <summary>
        /// Creates the filter lookups.
        /// </summary>
        protected override void CreateFilterLookups()
        {
        }

        /// <summary>
        /// Creates the properties.
        /// </summary>
        protected override void CreateProperties()
        {
        }

        /// <summary>
        /// To add command.
        /// </summary>
        private void AddCommand()
        {
            // The picker is limited to BMP, PNG, JPG, GIF and PDF files and allows a single
            // selection. NAME and ATTACHMENTPATH change only when the dialog returns true, so
            // cancelling keeps any file chosen earlier. SafeFileName holds the bare file name and
            // FileName holds the full path.
            OpenFileDialog open = new OpenFileDialog();
            open.Title = StringDeclarations.FileOpenDialogTitle;
            open.FileName = string.Empty;
            open.Filter = "File (*.BMP;*.PNG;*.JPG;*.GIF;*.PDF)|*.BMP;*.PNG;*.JPG;*.GIF;*.PDF";
            open.Multiselect = false;
            Nullable<bool> result = open.ShowDialog();
            if (result.HasValue && result == true)
            {
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.NAME, open.SafeFileName);
                Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.ATTACHMENTPATH, open.FileName);
            }
        }

        /// <summary>
        /// On Select all the Attachment.
        /// </summary>
        /// <param name="source">Object Source.</param>
        /// <param name="e">Event Arguments.</param>
        private void OnSelectAll(object source, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the select-all flag reacts here. Its value is copied onto every listed
            // attachment and overrides any rows the user checked one by one.
            if (e.PropertyName == StringDeclarations.IsSelected)
            {
                Model.EkgImportAttachment.ForEach(c => { c.IsChecked = Model.IsSelected; });
            }
        }

        /// <summary>
        /// To cancel command.
        /// </summary>
        private void CancelCommand()
        {
            if (Model != null)
            {
                // Both preview fields are cleared before the dialog closes, so no image or PDF
                // page is left on the model.
                Model.AttachmentContent = null;
                Model.AttachmentPdfContent = null;
            }

            Model.Close();
        }
        
        /// <summary>
        /// To attach command.
        /// </summary>
        private void AttachCommand()
        {
            using (Tracer tracer = new Tracer("EkgImportAttachmentController-AttachCommand"))
            {
                // Three checks run before anything is saved. With no file name, a message is shown
                // and the row is left as it is. With a path that no longer exists, or a file that
                // cannot be opened for lack of access, the name and path are also blanked so the
                // user must pick the file again.
                if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.NAME].ToSafeString()))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.NoFileNameMessage, CustomDialogIcon.Information);
                    return;
                }

                if (!File.Exists(Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.ATTACHMENTPATH].ToSafeString()))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.InvalidFileMessage, CustomDialogIcon.Information);
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.NAME, string.Empty);
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.ATTACHMENTPATH, string.Empty);
                    return;
                }

                FileStream stream = null;
                try
                {
                    // Only UnauthorizedAccessException is handled here; any other exception thrown
                    // while opening the file propagates out of the command.
                    stream = new FileStream(Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.ATTACHMENTPATH].ToSafeString(), FileMode.Open, FileAccess.Read);
                }
                catch (UnauthorizedAccessException)
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.FileAccessDenied, CustomDialogIcon.Information);
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.NAME, string.Empty);
                    Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.ATTACHMENTPATH, string.Empty);
                    return;
                }

                // The buffer is sized to the file length, and FILE_SIZE is taken from the buffer.
                // For example, a 2048-byte file is stored with FILE_SIZE 2048.
                byte[] Content = new byte[stream.Length];
                stream.Read(Content, 0, Convert.ToInt32(stream.Length));
                stream.Close();
                // The upload time, content, size, a DELETED value of 0 and the current user's id
                // are all written to the row before it is saved.
                Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.UPLOADED_DT] = DateTime.Now;
                Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.CONTENTS] = Content;
                Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.FILE_SIZE] = Content.Length;
                Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.DELETED] = 0;
                Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.UPLOADED_BY] = FenveVoContext.Current.CurrentUser.UserId;
                // The row is saved with ID as its key column. The list is then reloaded so the new
                // attachment appears, and the row is cleared for the next upload.
                this.chartService.SaveTableRow(Tables[TableStringDeclarations.PR_BLOB], TableStringDeclarations.PR_BLOB, ColumnStringDeclarations.ID, ColumnStringDeclarations.ID);
                Model.EkgImportAttachment = this.chartService.GetEkgImportAttachment(this.chartDetails.PRID);
                this.ClearRecord();
            }
        }

        /// <summary>
        /// To clear the record.
        /// </summary>
        private void ClearRecord()
        {
            // Every column that AddCommand, AttachCommand and the category combo box fill is
            // reset, including ID. PRID is left untouched, so later uploads still go to the same
            // chart.
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.UPLOADED_DT] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.CONTENTS] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.FILE_SIZE] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.DELETED] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.UPLOADED_BY] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.CAT_ID] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.ID] = null;
            Tables[TableStringDeclarations.PR_BLOB][ColumnStringDeclarations.ATTACHMENTPATH] = null;
            // NAME and the category value are cleared through the dynamic model's SetValue, in the
            // same way AddCommand sets NAME.
            Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<string>(ColumnStringDeclarations.NAME, null);
            Model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_BLOB).SetValue<LookupValue>(PropertyStringDeclarations.ATTACHMENTCATEGORYVALUE, null);
            // The emptied row becomes the new baseline, matching the state that CreateTable
            // leaves.
            this.Tables[TableStringDeclarations.PR_BLOB].AcceptChanges();
        }

        /// <summary>
        /// To preview command.
        /// </summary>
        private void PreviewCommand()
        {
            if (Model != null)
            {
                EkgImportAttachment attachment = null;
                // Only the first checked attachment is used. When the command is invoked through
                // the command table, CanPreview ensures exactly one is checked.
                attachment = Model.EkgImportAttachment.Where(c => c.IsChecked == true).FirstOrDefault();
                byte[] content = this.chartService.GetAttachmentContent(attachment.Id);
                if (content != null)
                {
                    // The match ignores case, so a name ending in ".PDF" also goes down the PDF
                    // branch.
                    if (attachment.Name.IndexOf(".pdf", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The PDF is written under a PdfTemp folder in the application base
                        // directory and keeps its stored name. For example, "scan.pdf" becomes
                        // PdfTemp\scan.pdf with the wrapper page PdfTemp\scan.html. WriteAllBytes
                        // overwrites any earlier copy of the file.
                        string currentPath = AppDomain.CurrentDomain.BaseDirectory + "PdfTemp\\" + attachment.Name;
                        // Only the extension of the path is replaced, so a name such as
                        // "a.pdf.pdf" gives "a.pdf.html".
                        string pdfToHtmlFile = Path.ChangeExtension(currentPath, ".html");
                        File.WriteAllBytes(currentPath, content);
                        // When the HTML wrapper already exists, it is not rewritten; it points at
                        // the same PDF path, whose bytes were refreshed just above.
                        if (!File.Exists(pdfToHtmlFile))
                        {
                            // The page holds an iframe that points at the PDF's full path, sized
                            // to 100% in both directions, and the end constant closes the tag and
                            // the document.
                            string html = "<html><body><iframe src=" + quote + currentPath + quote + " scrolling=" + quote + "auto" + quote + " width=" + quote + "100%" + quote + " height=" + quote + "100%" + quote + end;
                            using (FileStream fs = File.Create(pdfToHtmlFile))
                            {
                                byte[] info = new System.Text.UTF8Encoding(true).GetBytes(html);
                                fs.Write(info, 0, info.Length);
                            }
                        }

                        // The image and PDF preview fields are mutually exclusive: each branch
                        // sets one field and clears the other.
                        Model.AttachmentContent = null;
                        Model.AttachmentPdfContent = pdfToHtmlFile;
                    }
                    else
                    {
                        Model.AttachmentPdfContent = null;
                        Model.AttachmentContent = content;
                    }

                    // The previewed id is recorded so DeleteCommand can clear the preview if that
                    // attachment is deleted.
                    Model.AttachmentId = attachment.Id;
                }
            }
        }

        /// <summary>
        /// To know condition for preview.
        /// </summary>
        /// <returns>Returns true or false.</returns>
        private bool CanPreview()
        {
            bool isValid = false;
            if (Model != null)
            {
                // Preview is enabled only when exactly one attachment is checked. Counts of 0 or 2
                // or more both give false.
                int count = Model.EkgImportAttachment.Count(c => c.IsChecked == true);
                if (count > 1 || count == 0)
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }
            }

            return isValid;
        }

        /// <summary>
        /// To delete command.
        /// </summary>
        private void DeleteCommand()
        {
            if (Model != null)
            {
                string comment = string.Empty;
                // Deletion needs both an OK click and the word DELETE typed in the comment box,
                // compared without regard to case.
                if (messageBoxService.ShowOkCancelWithText(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteAttachment, CustomDialogIcon.Warning, ref comment) == CustomDialogResult.Ok
                && comment.ToSafeString().Equal("DELETE", StringComparison.InvariantCultureIgnoreCase))
                {
                    EkgImportAttachment[] attachment = null;
                    // The checked rows are copied into an array first, so the list can be replaced
                    // after the loop without affecting it.
                    attachment = Model.EkgImportAttachment.Where(c => c.IsChecked == true).ToArray();
                    for (int idx = 0; idx < attachment.Length; idx++)
                    {
                        // Each checked attachment is removed by an ID condition built from its Id.
                        // If it is the one being previewed, the preview fields are cleared too.
                        chartService.DeleteRow("PR_BLOB", " ID = " + attachment[idx].Id);
                        if (attachment[idx].Id == Model.AttachmentId)
                        {
                            Model.AttachmentId = null;
                            Model.AttachmentContent = null;
                            Model.AttachmentPdfContent = null;
                        }
                    }

                    // The list is reloaded once, after all the checked rows have been deleted.
                    Model.EkgImportAttachment = this.chartService.GetEkgImportAttachment(this.chartDetails.PRID);
                }
            }
        }

        /// <summary>
        /// To know condition for delete.
        /// </summary>
        /// <returns>Returns true or false.</returns>
        private bool CanDelete()
        {
            bool isValid = false;
            if (Model != null)
            {
                // Delete is enabled when at least one attachment is checked, unlike preview, which
                // needs exactly one.
                if (Model.EkgImportAttachment.Count(c => c.IsChecked == true) > 0)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
