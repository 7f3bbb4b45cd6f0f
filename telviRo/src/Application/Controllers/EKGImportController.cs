/*
 * Runs a three-step EKG import for the current chart: the user picks a case reported by the EKG
 * monitor, then the events to import, then the reports to import, each step in its own dialog. The
 * constructor stores the dialogs' view models and binds their Import and Cancel commands to this
 * controller's methods. ShowAsMainWindow must run first, because it sets chartViewModel and fills
 * the case list that the later steps read. The case step stores the chosen case on
 * chartViewModel.SelectedEKGInterfaceCase, and both later steps use it. Chosen events are written
 * as PR_VITALS rows, plus a PR_PROCEDURES row when the event has procedure data; chosen reports
 * and any EKG binary are written as PR_BLOB rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using evteZaEKGInterface;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;

namespace telviRo.Application.Controllers
{
    /// <summary>
    ///     Represents the EKGImportController.
    /// </summary>
    public class EKGImportController : Controller
    {
        #region Attributes

        /// <summary>
        /// EKG CaseViewModel Instance
        /// </summary>
        private EkgCasesViewModel ekgCaseViewModel;
        /// <summary>
        /// EKGEvent ViewModel Instance
        /// </summary>
        private EkgEventViewModel ekgEventViewModel;
        /// <summary>
        /// EKG ReportViewModel Instance
        /// </summary>
        private EkgReportsViewModel ekgReportViewModel;
        /// <summary>
        /// MessageBoxService Instance
        /// </summary>
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Provide access to UAL log
        /// </summary>
        private IActivityLogService activityLogService;
        /// <summary>
        /// Chart details - chart-level details
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// EKG Audit
        /// </summary>
        private AuditController audit;

        /// <summary>
        /// Instance of chart view model
        /// </summary>
        private ChartViewModel chartViewModel;

        /// <summary>
        /// Procedure - table row
        /// </summary>
        private TableRow procedure;
        /// <summary>
        /// PRVitals - table row
        /// </summary>
        private TableRow prvital;
        /// <summary>
        /// PR_Blob - table row
        /// </summary>
        private TableRow prBlob;
        /// <summary>
        /// ServiceMDTConfig - table row
        /// </summary>
        private TableRow serviceMDTConfig;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EKGImportController"/> class.
        /// </summary>
        /// <param name="ekgCaseViewModel">The ekg case view model.</param>
        /// <param name="ekgEventViewModel">The ekg event view model.</param>
        /// <param name="ekgReportViewModel">The ekg report view model.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="activityLogService">Provide access to UAL log.</param>
        /// <param name="chartDetails">Chart details - chart-level details.</param>
        /// <param name="audit">Audit Controller.</param>
        public EKGImportController(EkgCasesViewModel ekgCaseViewModel, EkgEventViewModel ekgEventViewModel, EkgReportsViewModel ekgReportViewModel, IMessageBoxService messageBoxService, IActivityLogService activityLogService, ChartDetails chartDetails, AuditController audit)
        {
            this.ekgCaseViewModel = ekgCaseViewModel;
            this.ekgEventViewModel = ekgEventViewModel;
            this.ekgReportViewModel = ekgReportViewModel;
            this.messageBoxService = messageBoxService;
            this.activityLogService = activityLogService;
            this.chartDetails = chartDetails;
            this.audit = audit;
            // Hands the audit controller the same chart details object this controller holds, so
            // the audit calls made during the report step use it.
            this.audit.ChartDetails = chartDetails;
            // Must come after chartDetails is assigned, because AttachModel reads
            // chartDetails.PRID to build the window titles.
            this.AttachModel();
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Initializes the view model
        /// </summary>
        private void AttachModel()
        {
            ////// Case View Model Initializations /////
            ekgCaseViewModel.DisplayTitle = "EKG Cases";
            // For example, a PRID of 1234 gives the title "Select Case - PRID #1234"; the other
            // two dialogs below follow the same pattern.
            ekgCaseViewModel.WindowHeaderTitle = string.Format("Select Case - PRID #{0}", chartDetails.PRID);

            //Initiate Import Command
            ekgCaseViewModel.Import = new RelayCommand<object>(
                delegate
                {
                    // The delegate ignores the command parameter; whether the button can run at
                    // all is decided by the CanExecute predicate on the next line.
                    this.EkgCaseImportCommand();
                },
            o => this.CanEkgCaseImportCommand());

            //Initiate Close Command
            ekgCaseViewModel.Cancel = new RelayCommand<object>(delegate { this.EkgCaseCloseCommand(); });

            ////// Event View Model Initializations /////
            ekgEventViewModel.DisplayTitle = "EKG Events";
            ekgEventViewModel.WindowHeaderTitle = string.Format("Events to Import - PRID #{0}", chartDetails.PRID);

            //Initiate Import Command
            ekgEventViewModel.Import = new RelayCommand<object>(
                delegate
                {
                    this.EkgEventImportCommand();
                },
            o => this.CanEkgEventImportCommand());

            //Initiate Close Command
            ekgEventViewModel.Cancel = new RelayCommand<object>(delegate { this.EkgEventCloseCommand(); });

            ////// Report View Model Initializations /////
            ekgReportViewModel.DisplayTitle = "EKG Reports";
            ekgReportViewModel.WindowHeaderTitle = string.Format("Reports to Import - PRID #{0}", chartDetails.PRID);

            //Initiate Import Command
            ekgReportViewModel.Import = new RelayCommand<object>(
                delegate
                {
                    this.EkgReportImportCommand();
                },
            o => this.CanEkgReportImportCommand());

            //Initiate Close Command
            ekgReportViewModel.Cancel = new RelayCommand<object>(delegate { this.EkgReportCloseCommand(); });

            // The copy option on the case dialog is shown only when the configured import type
            // equals EkgImportType.MDTEKGMonitorImport.
            this.ekgCaseViewModel.IsZollCopyVisible = FenveVoContext.Current.EkgImportType == (int)EkgImportType.MDTEKGMonitorImport;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Display EKG Import Window
        /// </summary>
        /// <param name="chartModel">Instance of chart model</param>
        internal void ShowAsMainWindow(ChartViewModel chartModel)
        {
            //Get the Chart ViewModel-based Model instance
            this.chartViewModel = chartModel;

            //Collect all cases from the EKG monitor
            chartModel.EkgCases = new System.Collections.Generic.List<EkgCaseModel>();
            // The raw monitor cases are kept on the chart view model so that EkgCaseImportCommand
            // can later find the picked case by its CaseID.
            chartViewModel.EKGInterfaceCases = EKGMonitorImport.Current.GetCases();
            if (this.chartViewModel.EKGInterfaceCases != null)
            {
                // Each monitor case is copied into an EkgCaseModel for display; when GetCases
                // returns null, the display list simply stays empty.
                this.chartViewModel.EKGInterfaceCases.ForEach(c => chartModel.EkgCases.Add(new EkgCaseModel { PowerOnTime = c.PowerOnTime, DeviceType = c.DeviceType, CaseId = c.CaseID, PatientRecordId = c.PatientRecordID, IncidentId = c.IncidentID, LastName = c.LastName, FirstName = c.FirstName }));
            }

            // A new collection is created on every call, so cases from an earlier opening of the
            // window are not carried over.
            ekgCaseViewModel.EkgCases = new ObservableCollection<EkgCaseModel>();
            ekgCaseViewModel.EkgCases.AddRange(chartViewModel.EkgCases);

            // The case dialog opens modally with the chart view as its owner; the rest of the
            // import is driven by the command handlers from here on.
            ekgCaseViewModel.ShowDialog(this.chartViewModel.View);
        }

        /// <summary>
        /// Can this Import case Command Trigger
        /// </summary>
        /// <returns>True / False</returns>
        private bool CanEkgCaseImportCommand()
        {
            // Import is enabled only while at least one case is listed.
            return this.ekgCaseViewModel.EkgCases != null && this.ekgCaseViewModel.EkgCases.Count > 0;
        }

        /// <summary>
        /// Import case Command Action
        /// </summary>
        private void EkgCaseImportCommand()
        {
            //If a case is selected
            if (ekgCaseViewModel.SelectedCase != null)
            {
                //Get selected case sample from EKG
                this.chartViewModel.SelectedEKGInterfaceCase = chartViewModel.EKGInterfaceCases.FirstOrDefault(c => c.CaseID == ekgCaseViewModel.SelectedCase.CaseId);

                // Events are fetched for the case just stored on SelectedEKGInterfaceCase, which
                // the report step reuses later.
                this.chartViewModel.EKGInterfaceEvents = EKGMonitorImport.Current.GetEvents(this.chartViewModel.SelectedEKGInterfaceCase);
                ekgEventViewModel.EkgEvents = new ObservableCollection<EkgEventModel>();
                if (this.chartViewModel.EKGInterfaceEvents != null)
                {
                    // The BP text joins systolic and diastolic values: bps "120" with bpd "80"
                    // gives "120/80", and when both are empty the text is empty.
                    this.chartViewModel.EKGInterfaceEvents.ForEach(
                        e =>
                        ekgEventViewModel.EkgEvents.Add(new EkgEventModel
                        {
                            Attempts = e.attempts,
                            BPD = e.bpd,
                            BPM = e.bpm,
                            BPS = e.bps,
                            BP = string.IsNullOrEmpty(e.bps) && string.IsNullOrEmpty(e.bpd) ? string.Empty : e.bps + "/" + e.bpd,
                            Comments = e.comment,
                            DT = e.dt,
                            ETCO2 = e.etco2,
                            Field1 = e.field1,
                            Field2 = e.field2,
                            Field3 = e.field3,
                            Field4 = e.field4,
                            Field5 = e.field5,
                            Field6 = e.field6,
                            Field7 = e.field7,
                            Field8 = e.field8,
                            HR = e.hr,
                            ISEKGIMPORT = 1,
                            Procedure = e.procedure,
                            Resp = e.resp,
                            Sao2 = e.sao2,
                            IsImportSelected = e.selected,
                            SPCO = e.spco,
                            SPMET = e.spmet,
                            Success = e.success,
                            Temp = e.temp,
                            TempDegree = e.tempDegree,
                            TempMethod = e.tempMethod,
                            VsBpSource = e.vs_bp_source
                        }));
                }

                // The grid is hidden when the case has no events, but the event dialog still opens
                // so the user can go on to reports.
                ekgEventViewModel.IsEkgEventGridVisible = ekgEventViewModel.EkgEvents.Count > 0;
                ekgCaseViewModel.Close();
                // Closing the case dialog first means only one import dialog is open at a time.
                ekgEventViewModel.ShowDialog(this.chartViewModel.View);
            }
            else
            {
                // With no case picked, the case dialog stays open and nothing is fetched.
                messageBoxService.ShowOk(StringDeclarations.Information, "Please select one case to proceed.", CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Case - Close Command
        /// </summary>
        private void EkgCaseCloseCommand()
        {
            ekgCaseViewModel.Close();
        }

        /// <summary>
        /// Can this Import Command Trigger
        /// </summary>
        /// <returns>True / False</returns>
        private bool CanEkgEventImportCommand()
        {
            // Unlike the case step, this stays enabled even for an empty event list, so the user
            // can always move on to the report step.
            return this.ekgEventViewModel.EkgEvents != null;
        }

        /// <summary>
        /// Import Command Action
        /// </summary>
        private void EkgEventImportCommand()
        {
            // Only rows the user ticked are saved, each into its own rows; the report step below
            // runs whether or not anything was saved.
            if (ekgEventViewModel != null && ekgEventViewModel.EkgEvents.Where(e => e.IsImportSelected).Count() > 0)
            {
                //Save Procedures and Vitals for those rows
                ekgEventViewModel.EkgEvents.Where(e => e.IsImportSelected).ForEach(e => this.SaveProcedureVitals(e));
            }

            //Collect all reports of the selected case
            this.chartViewModel.EKGInterfaceReports = EKGMonitorImport.Current.GetReports(this.chartViewModel.SelectedEKGInterfaceCase);
            ekgReportViewModel.EkgReports = new ObservableCollection<EkgReportModel>();
            if (this.chartViewModel.EKGInterfaceReports != null)
            {
                // Each report image is kept as a bitmap for display and also converted to JPEG
                // bytes, which are what EkgReportImportCommand stores.
                this.chartViewModel.EKGInterfaceReports.ForEach(r => ekgReportViewModel.EkgReports.Add(new EkgReportModel { FileName = r.FileName, ImageBitMap = r.Image, Image = this.ConvertBitmapToJpegArray(r.Image), IsSelected = r.Selected, DisplayName = r.DisplayName }));
            }
            ekgReportViewModel.IsEkgReportGridVisible = ekgReportViewModel.EkgReports.Count > 0;
            ekgEventViewModel.Close();
            // Closing the event dialog before opening the report dialog keeps the same
            // one-dialog-at-a-time order as the case step.
            ekgReportViewModel.ShowDialog(this.chartViewModel.View);
        }

        /// <summary>
        /// Convert Bitmap to Jpeg
        /// </summary>
        /// <param name="originalBMP">Original Image</param>
        /// <returns>JPGE Byte array</returns>
        private byte[] ConvertBitmapToJpegArray(Image originalBMP)
        {
            // Draws the source image into a new bitmap of the same width and height, which is then
            // encoded as JPEG.
            var convertedImage = new Bitmap(originalBMP, originalBMP.Width, originalBMP.Height);
            var ms = new MemoryStream();
            convertedImage.Save(ms, ImageFormat.Jpeg);
            // ToArray returns every byte written to the stream, whatever its current position.
            return ms.ToArray();
        }

        /// <summary>
        /// Save Procedures and Vitals into tables
        /// </summary>
        /// <param name="e">EKG Event</param>
        private void SaveProcedureVitals(EkgEventModel e)
        {
            // New procedure and vitals rows are fetched on every call, so each selected event gets
            // its own rows.
            this.procedure = this.activityLogService.GetTableRow(TableStringDeclarations.PR_PROCEDURES, true);
            this.prvital = this.activityLogService.GetTableRow(TableStringDeclarations.PR_VITALS, true);

            //Add to Prvital
            prvital["PRID"] = chartDetails.PRID;
            // ISEKGIMPORT = 1 marks the vitals row as coming from the monitor import, as the
            // report blobs are marked later.
            prvital["ISEKGIMPORT"] = 1;
            prvital["VS_BPD"] = e.BPD;
            prvital["VS_BPS"] = e.BPS;
            prvital["VS_COMMENT"] = e.Comments;
            prvital["VS_ETCO2"] = e.ETCO2;
            prvital["VS_HR"] = e.HR;
            prvital["VS_RESP"] = e.Resp;
            prvital["VS_SAO2"] = e.Sao2;
            prvital["VS_SPCO"] = e.SPCO;
            prvital["VS_SPMET"] = e.SPMET;
            prvital["VS_TEMP"] = e.Temp;
            prvital["VS_TEMP_DEGREES"] = e.TempDegree;
            prvital["VS_TEMP_METHOD"] = e.TempMethod;
            prvital["DT"] = e.DT;
            prvital["VS_ACTION"] = e.Procedure;
            // The assessing user is whoever is logged in when the import runs, not a value taken
            // from the monitor event.
            prvital["ASSESSED_BY"] = FenveVoContext.Current.CurrentUser.UserId;
            // Columns the monitor does not supply are set to null explicitly.
            prvital["APGARTOTAL"] = null;
            prvital["VS_GLU"] = null;
            prvital["VS_LEVELCON"] = null;
            prvital["VS_TRAUMA_SCORE"] = null;
            prvital["VS_STROKESCALE"] = null;
            prvital["VS_THROM"] = null;
            prvital["DEVICE"] = null;
            prvital["VS_PEDTRAUMA_SCORE"] = null;
            prvital["APGAR"] = null;
            prvital["WAVEFORM_ID"] = null;
            prvital["OTHERPAIN"] = null;
            prvital["VS_PULSE_RHY"] = null;
            prvital["GCSQUAL"] = null;
            prvital["VS_RESP_EFFORT"] = null;
            prvital["OPT2"] = null;
            prvital["OPT1"] = null;
            prvital["PROTOCOL"] = null;
            prvital["PAIN"] = null;
            prvital["RHY_ID"] = null;
            prvital["RHY_CODED"] = null;
            prvital["GCS_V"] = null;
            prvital["GCS_M"] = null;
            prvital["GCS_E"] = null;
            prvital["VS_RHY"] = null;
            // The blood pressure source and the mean value both come from the event model.
            prvital["BP_METHOD"] = e.VsBpSource;
            prvital["MAP"] = e.BPM;

            //Add to Procedure
            procedure["COMMENTS"] = null;
            procedure["CONSULT_EVENTID"] = null;
            procedure["NON_CHART_AGE_MONTHS"] = null;
            procedure["RESPONSE"] = null;
            //Add to Procedure
            procedure["DT"] = e.DT;
            procedure["ID"] = FenveVoContext.Current.CurrentUser.UserId;
            procedure["PRID"] = chartDetails.PRID;
            procedure["PROCEDURE"] = e.Procedure;
            procedure["FIELD1"] = e.Field1;
            procedure["FIELD2"] = e.Field2;
            procedure["FIELD3"] = e.Field3;
            procedure["FIELD4"] = e.Field4;
            procedure["FIELD5"] = e.Field5;
            procedure["FIELD6"] = e.Field6;
            procedure["FIELD7"] = e.Field7;
            procedure["FIELD8"] = e.Field8;
            procedure["S"] = e.Success;
            // Every imported procedure row gets sequence 1.
            procedure["SEQ"] = 1;
            procedure["U"] = e.Attempts;

            // The first save is given the id column name, and the id is then read back from the
            // row; this id becomes the EVENTID.
            this.activityLogService.SaveTable(prvital, TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, ColumnStringDeclarations.SQL_PR_VITALS_ID);
            decimal eventId = prvital[ColumnStringDeclarations.SQL_PR_VITALS_ID].GetDecimal();
            prvital[ColumnStringDeclarations.EVENTID] = eventId;
            // The row is saved again with EVENTID equal to its own id; the procedure row saved
            // below shares the same EVENTID.
            this.activityLogService.SaveTable(prvital, TableStringDeclarations.PR_VITALS, ColumnStringDeclarations.SQL_PR_VITALS_ID, null);
            // A procedure row is written only if PROCEDURE or any of FIELD1 to FIELD8 has text; an
            // event that carries only vitals produces just the vitals row.
            if (this.columns.Where(c => !string.IsNullOrEmpty(procedure[c].ToSafeString())).Count() > 0)
            {
                procedure[ColumnStringDeclarations.EVENTID] = eventId;
                this.activityLogService.SaveTable(procedure, TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            }
        }

        /// <summary>
        /// Lists the procedure columns checked in SaveProcedureVitals to decide whether a procedure
        /// row is worth saving.
        /// </summary>
        private string[] columns = new[] { "PROCEDURE", "FIELD1", "FIELD2", "FIELD3", "FIELD4", "FIELD5", "FIELD6", "FIELD7", "FIELD8" };

        /// <summary>
        /// Event - Close Command
        /// </summary>
        private void EkgEventCloseCommand()
        {
            ekgEventViewModel.Close();
        }

        /// <summary>
        /// Can this Import Command Trigger
        /// </summary>
        /// <returns>True / False</returns>
        private bool CanEkgReportImportCommand()
        {
            // Stays enabled for an empty report list, so the final step can still save the EKG
            // binary and finish the case.
            return this.ekgReportViewModel.EkgReports != null;
        }

        /// <summary>
        /// Import Command Action
        /// </summary>
        private void EkgReportImportCommand()
        {
            // Returns the highest PR_BLOB id, or 0 for an empty table; each new blob takes that
            // value plus one, so a maximum of 57 gives 58, and an empty table gives 1.
            string maxIdQuery = "select COALESCE(max(id),0) from PR_BLOB";
            //Import the selected reports
            if (ekgReportViewModel.EkgReports != null)
            {
                if (ekgReportViewModel.EkgReports.Where(r => r.IsSelected).Count() > 0)
                {
                    // Read before the reports are saved; if the row is missing, CAT_ID is saved as null.
                    serviceMDTConfig = activityLogService.GetTableRow("SERVICE_MDT_CONFIG", false);
                    // The count goes into the audit message, so three ticked reports give "User
                    // imported Total 3 EKG report attachments on chart".
                    int cnt = ekgReportViewModel.EkgReports.Where(r => r.IsSelected).Count();
                    ekgReportViewModel.EkgReports.Where(r => r.IsSelected).ForEach(r =>
                        {
                            // A fresh row is fetched for each report, so values from one report
                            // never carry over into the next.
                            this.prBlob = this.activityLogService.GetTableRow("PR_BLOB", true);
                            this.prBlob["NAME"] = r.FileName;
                            this.prBlob["CONTENTS"] = r.Image;
                            // The maximum is queried again for each report, so after one report is
                            // saved with id 58 the next one gets 59.
                            this.prBlob["ID"] = this.activityLogService.GetMaxID(maxIdQuery) + 1;
                            this.prBlob["PRID"] = chartDetails.PRID;
                            this.prBlob["UPLOADED_BY"] = FenveVoContext.Current.CurrentUser.UserId;
                            this.prBlob["UPLOADED_DT"] = DateTime.Now;
                            // FILE_SIZE is the length of the JPEG bytes, not of the original
                            // bitmap.
                            this.prBlob["FILE_SIZE"] = r.Image.Length;
                            this.prBlob["DEFINE_LEVEL"] = "S";
                            this.prBlob["CAT_ID"] = this.serviceMDTConfig != null ? this.serviceMDTConfig["EKG_ATTACH_CAT"] : null;
                            this.prBlob["ISEKGIMPORT"] = 1;
                            this.prBlob["DELETED"] = 0;
                            // Each report is saved inside the loop, before the next maximum id is
                            // read.
                            this.activityLogService.SaveTable(this.prBlob, TableStringDeclarations.PR_BLOB, "SQL_PR_BLOB_ID", null);
                        });
                    // Only one audit entry is written for all the reports together, and only when
                    // at least one report was ticked.
                    this.audit.AddChartAuditLog("User imported Total " + cnt + " EKG report attachments on chart");
                }
            }

            // The binary is requested for the selected case whether or not any reports were
            // chosen.
            EKGBinary bnr = EKGMonitorImport.Current.GetEKGBinary(this.chartViewModel.SelectedEKGInterfaceCase);
            if (bnr != null)
            {
                this.prBlob = this.activityLogService.GetTableRow("PR_BLOB", true);
                this.prBlob["NAME"] = bnr.FileName;
                this.prBlob["CONTENTS"] = bnr.Contents;
                this.prBlob["ID"] = this.activityLogService.GetMaxID(maxIdQuery) + 1;
                this.prBlob["PRID"] = chartDetails.PRID;
                this.prBlob["UPLOADED_BY"] = FenveVoContext.Current.CurrentUser.UserId;
                this.prBlob["UPLOADED_DT"] = DateTime.Now;
                this.prBlob["FILE_SIZE"] = bnr.Contents.Length;
                this.prBlob["DEFINE_LEVEL"] = "S";
                // Read again here, since the report loop may not have run in this import.
                serviceMDTConfig = activityLogService.GetTableRow("SERVICE_MDT_CONFIG", false);
                this.prBlob["CAT_ID"] = this.serviceMDTConfig != null ? this.serviceMDTConfig["EKG_ATTACH_CAT"] : null;
                this.prBlob["ISEKGIMPORT"] = 1;
                this.prBlob["DELETED"] = 0;
                // Saved like the reports, with its own id from a new maximum query and its own
                // audit entry.
                this.activityLogService.SaveTable(this.prBlob, TableStringDeclarations.PR_BLOB, "SQL_PR_BLOB_ID", null);
                this.audit.AddChartAuditLog("User imported EKGBinary Attachment on chart");
            }

            // The monitor is told that the case import is complete after the saves, even when
            // nothing was selected in either step.
            EKGMonitorImport.Current.ImportComplete(this.chartViewModel.SelectedEKGInterfaceCase);
            ekgReportViewModel.Close();
        }

        /// <summary>
        /// Report - Close Command
        /// </summary>
        private void EkgReportCloseCommand()
        {
            ekgReportViewModel.Close();
        }

        #endregion Public Methods
    }
}
