/*
 * Builds a print preview of a chart. ShowDialog starts a worker thread that fetches the chart's
 * HTML through the shared communications instance, retrying on IOException. It then hands control
 * to the view's dispatcher, which renders that HTML into a PDF in a hidden temp folder, with an
 * optional header and a page-number footer, and shows it in the preview browser. The modal dialog
 * opens on the calling thread while the worker runs. The view model holds the shared state: the
 * HTML, the PDF document, the temp folder and path, and the print-enabled flag. Printing sends the
 * rendered PDF to the print service, and closing the view disposes the browser and deletes the
 * temp file and folder.
 */
using System;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Forms;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using WebSupergoo.ABCpdf10;
using telviRo.Wrappers;

namespace telviRo.Application.Controllers
{
    public class PrintPreviewController : Controller
    {
        private readonly PrintPreviewViewModel printPreviewViewModel;
        private Communications communication;
        private int serviceId;
        private string dataBaseName;
        /// <summary>
        /// Number of fetch retries made after IOException; ShowDialog compares it with the
        /// configured attempt limit to tell whether the retries ran out.
        /// </summary>
        private int index;
        private int chartId;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Guards the print command against a second run while a print is under way.
        /// </summary>
        private bool isPrinting;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="printPreviewViewModel">PrintPreviewViewModel</param>
        public PrintPreviewController(PrintPreviewViewModel printPreviewViewModel)
        {
            this.printPreviewViewModel = printPreviewViewModel;
            // Hooking Closed means the temp PDF and its folder are removed whenever the preview
            // window closes, however it was closed.
            this.printPreviewViewModel.View.Closed += this.DeleteTempPdfFile;
            // Folder name under the user temp path that is shared by saving, printing and deleting
            // the preview PDF.
            this.printPreviewViewModel.TempFolder = "MobileTemporaryPrintPreviewPdf";
            printPreviewViewModel.PrintCommand = printPreviewViewModel.PrintCommand = new RelayCommand<PrintPreviewViewModel>(this.PrintCommand);
            this.communication = Communications.GetInstanceOfEmsCommunication;
            this.AttachModel(this.printPreviewViewModel);
        }

        /// <summary>
        ///  Control initialization
        /// </summary>
        /// <param name="printPreviewViewModel">PrintPreviewViewModel</param>
        internal void AttachModel(PrintPreviewViewModel printPreviewViewModel)
        {
            this.printPreviewViewModel.DisplayTitle = "Print Preview";
            // CurrentServiceId is nullable, and .Value throws InvalidOperationException when it
            // has no value, so a current service must be set before this controller is built.
            this.serviceId = this.communication.CurrentServiceId.Value;
            this.dataBaseName = FenveVoContext.Current.CurrentDatabaseName;
        }

        /// <summary>
        /// it bind the main window content and displays the view.
        /// </summary>
        /// <param name="chartService">Chart service interface</param>
        /// <param name="chartId">chart identity</param>
        /// <param name="parenTWindow">Parent view</param>
        /// <param name="exMsg">Exception</param>
        /// <param name="messageBoxService">IMessageBoxService</param>
        /// <param name="chartTitle">Title</param>
        /// <param name="header">header</param>
        /// <param name="footer">footer</param>
        internal void ShowDialog(IChartService chartService, int chartId, IView parenTWindow, Exception exMsg, IMessageBoxService messageBoxService, string chartTitle, string header = "", string footer = "")
        {
            try
            {
                this.chartId = chartId;
                this.messageBoxService = messageBoxService;
                // The wait cursor is reset on the dispatcher once the PDF is loaded, or in the
                // outer catch if the dialog fails to start.
                Cursor.Current = Cursors.WaitCursor;
                var workingThread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        System.Threading.Thread.Sleep(1000);
                        this.PrintThread();
                        // index is above zero only if at least one IOException retry happened.
                        // Example: with a limit of 3 and every attempt failing, index ends at 3
                        // and HtmlString stays null, so the user is told and the preview closes.
                        if (this.index > 0)
                        {
                            if (this.index == FenveVoContext.Current.UploadWaitAttempts && this.printPreviewViewModel.HtmlString == null)
                            {
                                this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.UploadPrintAvoidMessage, telviRo.Framework.Services.Interfaces.CustomDialogIcon.Information);
                                this.printPreviewViewModel.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        exMsg = ex;
                        (this.printPreviewViewModel.View as Window).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                        {
                            this.messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, telviRo.Framework.Services.Interfaces.CustomDialogIcon.Information);
                            this.printPreviewViewModel.Close();
                        }));
                    }
                    finally
                    {
                        (this.printPreviewViewModel.View as Window).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                        {
                            this.printPreviewViewModel.HeaderContent = header;
                            // This is always true here, so every preview gets a footer and its
                            // content area keeps a 10-point bottom margin.
                            this.printPreviewViewModel.AddPageNum = true;
                            this.LoadPdfValueFromHtml(this.printPreviewViewModel.HtmlString);
                            Cursor.Current = Cursors.Default; 
                        }));
                    }
                });

                // The thread starts before the modal dialog opens, so the fetch runs while the
                // dialog is on screen; the ShowDialog call below blocks until the window closes.
                workingThread.Start();

                // Example: a title "Chart A" gives "Chart A Print Preview"; a null or empty title
                // keeps "Print Preview".
                this.printPreviewViewModel.DisplayTitle = string.IsNullOrEmpty(chartTitle) ? this.printPreviewViewModel.DisplayTitle : string.Format("{0} {1}", chartTitle, this.printPreviewViewModel.DisplayTitle);

                this.printPreviewViewModel.ShowDialog(parenTWindow);
            }
            catch
            {
                // Any failure while opening the preview only restores the cursor; the exception is
                // not shown to the user.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Print Thread
        /// </summary>
        private void PrintThread()
        {
            try
            {
                this.printPreviewViewModel.HtmlString = this.communication.PrintChart(this.chartId, this.serviceId, this.dataBaseName);
            }
            catch (IOException)
            {
                // Retries recursively, sleeping UploadWaitTime before each retry, for at most
                // UploadWaitAttempts retries. Once the limit is reached the IOException is
                // swallowed and HtmlString keeps its earlier value. Other exception types reach
                // the worker's catch.
                if (this.index < FenveVoContext.Current.UploadWaitAttempts)
                {
                    System.Threading.Thread.Sleep(FenveVoContext.Current.UploadWaitTime);
                    this.index++;
                    this.PrintThread();
                }
            }
        }

        /// <summary>
        /// Print command 
        /// </summary>
        /// <param name="model">PrintPreviewViewModel</param>
        private void PrintCommand(PrintPreviewViewModel model)
        {
            // isPrinting is cleared on both paths; on failure it is cleared before rethrowing, so
            // printing can be tried again.
            if (this.isPrinting)
                return;
            this.isPrinting = true;
            Doc pdfDoc = model.PdfDoc as Doc;

            // With no rendered PDF, nothing is printed and no message appears.
            if (pdfDoc != null)
                try
                {
                    // Path.GetTempPath ends with a directory separator, so plain concatenation
                    // gives a path such as C:\Temp\MobileTemporaryPrintPreviewPdf.
                    PdfPrintService.PrintPdf(pdfDoc, Path.GetTempPath() + this.printPreviewViewModel.TempFolder);
                    this.messageBoxService.ShowOk("Chart printed", "Chart has been printed", telviRo.Framework.Services.Interfaces.CustomDialogIcon.Information);
                }
                catch (Exception ex)
                {
                    this.isPrinting = false;
                    throw ex;
                }
            this.isPrinting = false;
        }

        /// <summary>
        /// The method is used to load the Html String value in to the Browser control
        /// </summary>
        /// <param name="htmlValue">Html String</param>
        private void LoadHtmlValue(string htmlValue)
        {
            PrintPreviewViewModel headerContent = this.printPreviewViewModel;
            if (headerContent != null)
            {
                // Reads the view model's HtmlString, not the htmlValue argument, and enables
                // printing only when that string is non-empty.
                if (!string.IsNullOrEmpty(headerContent.HtmlString))
                {
                    this.printPreviewViewModel.PreviewBrowser.NavigateToString(headerContent.HtmlString);
                    this.printPreviewViewModel.IsPrintEnabled = true;
                }
            }
        }

        /// <summary>
        /// Load the pdf view 
        /// </summary>
        /// <param name="htmlValue">Html String</param>
        private void LoadPdfValueFromHtml(string htmlValue)
        {
            try
            {
                PrintPreviewViewModel headerContent = this.printPreviewViewModel;

                Doc pdfDoc = new Doc();
                headerContent.PdfDoc = pdfDoc;
                // Licence and HTML options are set before content is added, so they apply when the
                // HTML is rendered.
                this.SetPdfDocumentInfo(pdfDoc);
                // Content must come before the header and footer, because those loop over
                // PageCount, which is final only after the HTML has been chained across pages.
                this.CreateDocContent(pdfDoc, htmlValue);
                this.CreateDocHeader(pdfDoc, headerContent.HeaderContent);
                this.CreateDocFooter(pdfDoc, headerContent.AddPageNum);

                // Example: with a temp path of C:\Temp\, this gives
                // C:\Temp\MobileTemporaryPrintPreviewPdf/TempPrintPDF.pdf.
                string path = Path.GetTempPath() + headerContent.TempFolder + "/TempPrintPDF.pdf";
                headerContent.TempPdfPath = path;
                try
                {
                    // CreateDirectory also succeeds when the folder already exists; the folder is
                    // then hidden. If either step fails, the preview closes without saving.
                    var pdfDirectory = Directory.CreateDirectory(Path.GetTempPath() + headerContent.TempFolder);
                    pdfDirectory.Attributes = FileAttributes.Directory | FileAttributes.Hidden;
                }
                catch (Exception)
                {
                    this.printPreviewViewModel.Close();
                    return;
                }

                // Each preview saves to the same file name, overwriting any earlier PDF in the
                // folder.
                pdfDoc.Save(path);

                if (headerContent != null)
                {
                    if (!string.IsNullOrEmpty(headerContent.HtmlString))
                    {
                        // The browser shows the saved PDF file, and printing is enabled only when
                        // the chart HTML is non-empty.
                        this.printPreviewViewModel.PreviewBrowser.Navigate(path);
                        this.printPreviewViewModel.IsPrintEnabled = true;
                    }
                }
                headerContent.TempPdfPath = path;
            }
            catch (Exception ex)
            {
                // On any failure the browser and temp files are cleaned up; when the chart was
                // fetched the user is told and the preview closes (a failed fetch was already
                // reported by the worker).
                this.DeleteTempPdfFile(null, null);
                if (this.printPreviewViewModel.HtmlString != null)
                {
                    this.messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, telviRo.Framework.Services.Interfaces.CustomDialogIcon.Information);
                    this.printPreviewViewModel.Close();
                }
            }
        }

        /// <summary>
        /// Creates the Doc page header text
        /// </summary>
        /// <param name="doc">The pdf doc</param>
        /// <param name="content">Header content</param>
        private void CreateDocHeader(Doc doc, string content)
        {
            if (string.IsNullOrEmpty(content))
                return;
            // The header rect is the whole page inset by 20 points; for a 612x792 page the string
            // becomes "20 20 592 772".
            var height = doc.MediaBox.Height;
            var width = doc.MediaBox.Width;
            doc.Rect.String = "20 20 " + (width - 20) + " " + (height - 20);
            doc.FontSize = 8;
            
            for (int i = 1; i <= doc.PageCount; i++)
            {
                doc.PageNumber = i;
                int theText = doc.AddText(content);
                // Each page gets the header text plus a frame drawn around the current rect.
                doc.FrameRect();
            }
        }

        /// <summary>
        /// Creates the Doc page footer with the page numbers
        /// </summary>
        /// <param name="doc">The pdf doc</param>
        /// <param name="addPageNum">Whether page numbers are added</param>
        private void CreateDocFooter(Doc doc, bool addPageNum)
        {
            if (!addPageNum)
                return;
             var height = doc.MediaBox.Height;
            var width = doc.MediaBox.Width;
            // The footer rect is a 10-point strip from y=20 to y=30, the same height as the bottom
            // margin CreateDocContent leaves; for a page 612 wide it is "20 20 592 30".
            doc.Rect.String = "20 20 " + (width - 20) + " 30";
            doc.FontSize = 8;
            
            for (int i = 1; i <= doc.PageCount; i++)
            {
                doc.PageNumber = i;
                // Example: a 3-page document gets "Page 2 out of 3" on its second page.
                doc.AddText("Page " + i + " out of " + doc.PageCount);
                doc.FrameRect();
            }
        }

        /// <summary>
        /// Creates Doc content
        /// </summary>
        /// <param name="doc">The pdf doc</param>
        /// <param name="content">Content</param>
        private void CreateDocContent(Doc doc, string content)
        {
            PrintPreviewViewModel headerContent = this.printPreviewViewModel;

            var height = doc.MediaBox.Height;
            var width = doc.MediaBox.Width;

            double bottomMargin = 0;
            double topMargin = 0;
            if (!string.IsNullOrEmpty(headerContent.HeaderContent))
                topMargin = topMargin + 10;
            if (headerContent.AddPageNum)
                bottomMargin += 10;
            
            // Each margin grows by 10 when a header or page numbers are present. Example: a
            // 612x792 page with both gives "20 762 592 30"; without a header the top becomes 772.
            doc.Rect.String = "20 " + (height - topMargin - 20) + " " + (width - 20) + " " + (bottomMargin + 20);

            var theId = doc.AddImageHtml(content);

            // Frames the current page, then, while the HTML still has content that did not fit,
            // adds a page and continues the chain in the same rect; the loop stops once Chainable
            // returns false.
            while (true)
            {
                doc.FrameRect();
                if (!doc.Chainable(theId))
                    break;
                doc.Page = doc.AddPage();
                theId = doc.AddImageToChain(theId);
            }

            // Flattens each page holding chained content; header and footer text are added after
            // this.
            for (int i = 1; i <= doc.PageCount; i++)
            {
                doc.PageNumber = i;
                doc.Flatten();
            }

        }

        /// <summary>
        /// Also called directly with null arguments from LoadPdfValueFromHtml to clean up after a
        /// failed render.
        /// </summary>
        private void DeleteTempPdfFile(object sender, EventArgs e)
        {
            try
            {
                // The browser is disposed before the file it shows is deleted.
                if (this.printPreviewViewModel.PreviewBrowser != null)
                    this.printPreviewViewModel.PreviewBrowser.Dispose();
                PrintPreviewViewModel headerContent = this.printPreviewViewModel;
                if (headerContent != null)
                {
                    // File.Delete throws on a null path, as happens when closing before
                    // TempPdfPath was set, and Directory.Delete is not recursive and fails on a
                    // non-empty folder. Any such error is only logged.
                    File.Delete(headerContent.TempPdfPath);

                    Directory.Delete(Path.GetTempPath() + headerContent.TempFolder);
                }
            }
            catch (Exception ex)
            {
                new FileLogger().LogApplicationError("DeleteTempPdfFile", ex);
            }
        }

        /// <summary>
        /// Sets PDF info. Sets the licence key
        /// </summary>
        /// <param name="doc">The pdf doc</param>
        private void SetPdfDocumentInfo(Doc doc)
        {
            // Registers the library licence on the document and for the process, then turns on
            // script, automatic page loading and markup for HTML rendering.
            doc.SetInfo(0, "License", "ABCPDF_LICENSE_KEY_PLACEHOLDER");
            WebSupergoo.ABCpdf10.XSettings.InstallLicense("ABCPDF_LICENSE_KEY_PLACEHOLDER");

            doc.HtmlOptions.UseScript = true;
            doc.HtmlOptions.PageLoadMethod = PageLoadMethodType.Auto;
            doc.HtmlOptions.DoMarkup = true;
        }
    }
}
