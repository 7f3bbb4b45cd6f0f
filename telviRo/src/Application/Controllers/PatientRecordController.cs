/*
 * Drives the patient records grid. It fills the view model with local charts, newest first, and
 * wires its commands to open, delete, print, reverse-trip, upload, and upload followed by single
 * sign-on, reloading the list whenever the messenger broadcasts an object. AttachModel must run
 * before any command, because every handler reads the stored view model. State shared with the
 * rest of the program lives in FenveVoContext.Current: the map from open chart windows to chart
 * ids, the per-chart validation status used to warn before printing or uploading, and the metadata
 * tables that drive cascading local deletes. Printing and uploading close the chart service
 * connection while a modal dialog runs and reopen it in a finally block. Single sign-on requests a
 * token over SOAP, DES-encrypts a query string and launches the portal URL with it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.Metadata;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using MDTComm;
using log4net;
using System.Net;
using System.IO;
using System.Xml;
using System.Configuration;
using System.Diagnostics;


namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Defines the action of Patient Record Grid Controller.
    /// </summary>
    public class PatientRecordController : Controller
    {
        /// <summary>
        /// Holds the reference to patient record model.
        /// </summary>
        private PatientRecordsViewModel patientRecordModel;

        /// <summary>
        /// Holds the reference to chart service
        /// </summary>
        private IChartService chartService;

        /// <summary>
        /// Holds the reference to message box service
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Action to open a chart
        /// </summary>
        public event EventHandler<EventArgs<ChartDetails>> OpenChart = delegate { };

        /// <summary>
        /// Holds the reference of lazy loaded instance of chart controller using details.
        /// </summary>
        private Func<ChartDetails, ChartController> lazyLoadChartControllerUsingChartDetails;

        /// <summary>
        /// Holds the reference to the messenger.
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// Holds the reference to the interface for communication
        /// </summary>
        private Communications communication;

        /// <summary>
        /// Holds the parent window.
        /// </summary>
        private IView parentWindow;

        /// <summary>
        /// Factory called once per printed chart; each call supplies the PrintPreviewController
        /// whose ShowDialog shows that chart's preview.
        /// </summary>
        private Func<PrintPreviewController> lazyLoadPrintPreviewController;
        /// <summary>
        /// Factory called once per chart upload attempt; its result is kept in
        /// chartUploadStatusController only until that attempt ends.
        /// </summary>
        private Func<ChartUploadStatusController> lazyLoadChartUploadStatusController;

        /// <summary>
        /// Non-null only while a single chart is being uploaded; UploadChart disposes it and sets
        /// it back to null right after each upload call returns.
        /// </summary>
        private ChartUploadStatusController chartUploadStatusController;

        /// <summary>
        /// Receives one audit entry for each chart removed locally, both from Delete and from
        /// DeleteCharts after a successful upload.
        /// </summary>
        private AuditController audit;

        /// <summary>
        /// True only while UploadAndSingleSignOn is running. When set, UploadChart's catch block
        /// rethrows after showing its message, so the caller skips SingleSignOn and logs the error;
        /// the caller's finally block resets the flag.
        /// </summary>
        private bool uploadSSOflag;

        /// <summary>
        /// Factory called on every OpenMessage to get the chat controller whose window is shown for
        /// the selected chart.
        /// </summary>
        private Func<ERMobileChatController> lazyLoadERMobileChatController;

        /// <summary>
        /// Picks which of the two configured sign-on base URLs SingleSignOn uses; the constructor
        /// decides it once.
        /// </summary>
        [Serializable]
        public enum URLEnum
        {
            /// <summary>
            /// Zero is also the default of an enum field, so webPath stays STANDARD unless the
            /// constructor explicitly selects GOLD.
            /// </summary>
            STANDARD = 0,
            GOLD = 1
        }
        /// <summary>
        /// Filled from app settings when the controller is created; a missing setting yields a null
        /// entry because AppSettings.Get returns null for unknown keys. SingleSignOn appends the
        /// URL prefix and the encrypted payload to the chosen entry.
        /// </summary>
        private Dictionary<URLEnum, string> URLPath = new Dictionary<URLEnum, string>
            {
                { URLEnum.STANDARD, ConfigurationManager.AppSettings.Get("ChartingPortalSSOURL") },
                { URLEnum.GOLD, ConfigurationManager.AppSettings.Get("ChartingPortalGoldSSOURL") }
            };
        /// <summary>
        /// Set in the constructor: STANDARD when the mobile sign-on path is empty, GOLD when it is
        /// "gold" in any letter case, and otherwise left at its default, which is STANDARD.
        /// </summary>
        URLEnum webPath;

        

        /// <summary>
        /// Holds the reference to the collection of columns to not get copied.
        /// </summary>
        private Dictionary<string, string> columnsNotToBeCopied = new Dictionary<string, string>
            {
                { "PRID", Constants.StringDeclarations.PR_MAIN },
                { "DISPID", Constants.StringDeclarations.PR_MAIN },
                { "LOCALID", Constants.StringDeclarations.PR_MAIN },
                { "LPM_START", Constants.StringDeclarations.PR_MAIN },
                { "LPM_ATREF", Constants.StringDeclarations.PR_MAIN },
                { "LPM_ATREC", Constants.StringDeclarations.PR_MAIN },
                { "LPM_END", Constants.StringDeclarations.PR_MAIN },
                { "MODIFIED_WHEN", Constants.StringDeclarations.PR_MAIN },
                { "MODIFIED_BY", Constants.StringDeclarations.PR_MAIN },
                { "IBUTTON_ID", Constants.StringDeclarations.PR_MAIN },
                { "PTRUN_ID", Constants.StringDeclarations.PR_MAIN },
                { "LOCATION", Constants.StringDeclarations.PR_MAIN },
                { "REC_UNIT", Constants.StringDeclarations.PR_MAIN },
                { "REC_LOCATION", Constants.StringDeclarations.PR_MAIN },
                { "REF_MD", Constants.StringDeclarations.PR_MAIN },
                { "REC_MD", Constants.StringDeclarations.PR_MAIN },
                { "SCENE_DESCRIPTION", Constants.StringDeclarations.PR_MAIN },
                { "REF_ID", Constants.StringDeclarations.PR_MAIN },
                { "REC_ID", Constants.StringDeclarations.PR_MAIN },
                { "REF_TYPE", Constants.StringDeclarations.PR_MAIN },
                { "REC_TYPE", Constants.StringDeclarations.PR_MAIN },
                { "REF_MODE", Constants.StringDeclarations.PR_MAIN },
                { "REC_MODE", Constants.StringDeclarations.PR_MAIN },
                { "REF_RN", Constants.StringDeclarations.PR_MAIN },
                { "REC_RN", Constants.StringDeclarations.PR_MAIN },
                { "SCENEGRID", Constants.StringDeclarations.PR_MAIN },
                { "DESTGRID", Constants.StringDeclarations.PR_MAIN }
            };

        /// <summary>
        /// Holds the reference to the collection of date fields.
        /// </summary>
        private List<string> dateFields = new List<string> { "DT_ARRIVE", "DT_ARVREC", "DT_ATPT", "DT_AVAILABLE", "DT_CANCEL", "DT_DESCENT", "DT_DISP", "DT_ENROUTE", "DT_FRESP", "DT_INJURY", "DT_INQTRS", "DT_LVPT", "DT_LVREF", "DT_NOTIFY", "DT_REC", "DT_STANDBY", "DT_TXCARE", "DT_TRANS_SCENE", "DT_CUSTOM_TIME1", "DT_CUSTOM_TIME2", "DT_CUSTOM_TIME3", "DT_CUSTOM_TIME4" };
        
        /// <summary>
        /// Holds the reference to Tables Name to be copied for reverse trip.
        /// In order PR_MAIN, PR_ADDRESS, PR_AIR_MODIFIER, PR_CMS_CODING, PR_OTHER_AGENCIES, PR_DISASTER, 
        /// PR_PAPERWORK, PR_INJURY_LOCATION, PR_INJURY_SITE, PR_INJURY_SYSTEM, PR_INJURY_SYMPTOMS, PR_IMPRESSION,
        /// PR_FACTORS, PR_NABC, PR_ASSESS_SELECT, PR_ASSESS, PR_FLUIDS, PR_EXPOSURE, PR_EXPOSURE_EQUIPMENT,
        /// PR_EXPOSURE_FLUIDTYPE, PR_INJURY, PR_INJURY_MECH, PR_CARDIAC_ARREST, PR_RESUSCITATION, PR_CARDIAC_RHYTHM,
        /// PR_DRUGALC_INDICATORS, PR_DRUGALC_INDICATORS_NEGATIVE, PR_MVI, PR_MVI_IMPACT, PR_MVI_VEHIMPACT, PR_MVI_SAFETY, PR_OTHER_EMS,PR_VENT,PR_IABP,
        /// PR_PM, PR_OBGYN, PR_BURNS, PR_BURNS_ANNOTATION, PR_EXAM, PR_EXAM_BURNS, PR_EXAM_DRAWING, PR_EXAM_FINDINGS,
        /// PR_TUBES, PR_LABS, PR_PRIOR_MEDS, PR_PRIOR_IVS, PT_MEDS, PT_ALLERGIES, PT_BILLING, PT_NPP, PT_PMHX,
        /// PT_PMHX_ICD9, PR_PAYMENT, PR_EXAM_NEGATIVE, PR_MVI_IMPACT_NEGATIVE, PR_ASSESS_SELECT_NEGATIVE
        /// </summary>
        private Dictionary<string, string> tablesToBeCopied = new Dictionary<string, string>
            {
                { Constants.StringDeclarations.PR_MAIN, Constants.StringDeclarations.SQL_PR_MAIN_ID },
                { Constants.StringDeclarations.PR_ADDRESS, Constants.StringDeclarations.SQL_PR_ADDRESS_ID },
                { Constants.StringDeclarations.PR_AIR_MODIFIER, Constants.StringDeclarations.SQL_PR_AIR_MODIFIER_ID },
                { Constants.StringDeclarations.PR_CMS_CODING, Constants.StringDeclarations.SQL_PR_CMS_CODING_ID },
                { Constants.StringDeclarations.PR_OTHER_AGENCIES, Constants.StringDeclarations.SQL_PR_OTHER_AGENCIES_ID },
                { Constants.StringDeclarations.PR_DISASTER, Constants.StringDeclarations.SQL_PR_DISASTER_ID },
                { Constants.StringDeclarations.PR_PAPERWORK, Constants.StringDeclarations.SQL_PR_PAPERWORK_ID },
                { Constants.StringDeclarations.PR_INJURY_LOCATION, Constants.StringDeclarations.SQL_PR_INJURY_LOCATION_ID },
                { Constants.StringDeclarations.PR_INJURY_SITE, Constants.StringDeclarations.SQL_PR_INJURY_SITE_ID },
                { Constants.StringDeclarations.PR_INJURY_SYSTEM, Constants.StringDeclarations.SQL_PR_INJURY_SYSTEM_ID },
                { Constants.StringDeclarations.PR_INJURY_SYMPTOMS, Constants.StringDeclarations.SQL_PR_INJURY_SYMPTOMS_ID },
                { Constants.StringDeclarations.PR_IMPRESSION, Constants.StringDeclarations.SQL_PR_IMPRESSION_ID },
                { Constants.StringDeclarations.PR_FACTORS, Constants.StringDeclarations.SQL_PR_FACTORS_ID },
                { Constants.StringDeclarations.PR_NABC, Constants.StringDeclarations.SQL_PR_NABC_ID },
                { Constants.StringDeclarations.PR_ASSESS_SELECT, Constants.StringDeclarations.SQL_PR_ASSESS_SELECT_ID },
                { Constants.StringDeclarations.PR_ASSESS, Constants.StringDeclarations.SQL_PR_ASSESS_ID },
                { Constants.StringDeclarations.PR_FLUIDS, Constants.StringDeclarations.SQL_PR_FLUIDS_ID },
                { Constants.StringDeclarations.PR_EXPOSURE, Constants.StringDeclarations.SQL_PR_EXPOSURE_ID },
                { Constants.StringDeclarations.PR_EXPOSURE_EQUIPMENT, Constants.StringDeclarations.SQL_PR_EXPOSURE_EQUIPMENT_ID },
                { Constants.StringDeclarations.PR_EXPOSURE_FLUIDTYPE, Constants.StringDeclarations.SQL_PR_EXPOSURE_FLUIDTYPE_ID },
                { Constants.StringDeclarations.PR_INJURY, Constants.StringDeclarations.SQL_PR_INJURY_ID },
                { Constants.StringDeclarations.PR_INJURY_MECH, Constants.StringDeclarations.SQL_PR_INJURY_MECH_ID },
                { Constants.StringDeclarations.PR_CARDIAC_ARREST, Constants.StringDeclarations.SQL_PR_CARDIAC_ARREST_ID },
                { Constants.StringDeclarations.PR_RESUSCITATION, Constants.StringDeclarations.SQL_PR_RESUSCITATION_ID },
                { Constants.StringDeclarations.PR_CARDIAC_RHYTHM, Constants.StringDeclarations.SQL_PR_CARDIAC_RHYTHM_ID },
                { Constants.StringDeclarations.PR_DRUGALC_INDICATORS, Constants.StringDeclarations.SQL_PR_DRUGALC_INDICATORS_ID },
                { Constants.StringDeclarations.PR_DRUGALC_INDICATORS_NEGATIVE, Constants.StringDeclarations.SQL_PR_DRUGALC_INDICATORS_NEGATIVE_ID },
                { Constants.StringDeclarations.PR_MVI, Constants.StringDeclarations.SQL_PR_MVI_ID },
                { Constants.StringDeclarations.PR_MVI_IMPACT, Constants.StringDeclarations.SQL_PR_MVI_IMPACT_ID },
                { Constants.StringDeclarations.PR_MVI_VEHIMPACT, Constants.StringDeclarations.SQL_PR_MVI_VEHIMPACT_ID },
                { Constants.StringDeclarations.PR_MVI_SAFETY, Constants.StringDeclarations.SQL_PR_MVI_SAFETY_ID },
                { Constants.StringDeclarations.PR_OTHER_EMS, Constants.StringDeclarations.SQL_PR_OTHER_EMS_ID },
                { Constants.StringDeclarations.PR_VENT, Constants.StringDeclarations.SQL_PR_VENT_ID },
                { Constants.StringDeclarations.PR_IABP, Constants.StringDeclarations.SQL_PR_IABP_ID },
                { Constants.StringDeclarations.PR_PM, Constants.StringDeclarations.SQL_PR_PM_ID },
                { Constants.StringDeclarations.PR_OBGYN, Constants.StringDeclarations.SQL_PR_OBGYN_ID },
                { Constants.StringDeclarations.PR_BURNS, Constants.StringDeclarations.SQL_PR_BURNS_ID },
                { Constants.StringDeclarations.PR_BURNS_ANNOTATION, Constants.StringDeclarations.SQL_PR_BURNS_ANNOTATION_ID },
                { Constants.StringDeclarations.PR_EXAM, Constants.StringDeclarations.SQL_PR_EXAM_ID },
                { Constants.StringDeclarations.PR_EXAM_BURNS, Constants.StringDeclarations.SQL_PR_EXAM_BURNS_ID },
                { Constants.StringDeclarations.PR_EXAM_DRAWING, Constants.StringDeclarations.SQL_PR_EXAM_DRAWING_ID },
                { Constants.StringDeclarations.PR_EXAM_FINDINGS, Constants.StringDeclarations.SQL_PR_EXAM_FINDINGS_ID },
                { Constants.StringDeclarations.PR_TUBES, Constants.StringDeclarations.SQL_PR_TUBES_ID },
                { Constants.StringDeclarations.PR_LABS, Constants.StringDeclarations.SQL_PR_LABS_ID },
                { Constants.StringDeclarations.PR_PRIOR_MEDS, Constants.StringDeclarations.SQL_PR_PRIOR_MEDS_ID },
                { Constants.StringDeclarations.PR_PRIOR_IVS, Constants.StringDeclarations.SQL_PR_PRIOR_IVS_ID },
                { Constants.StringDeclarations.PT_MEDS, Constants.StringDeclarations.SQL_PT_MEDS_ID },
                { Constants.StringDeclarations.PT_ALLERGIES, Constants.StringDeclarations.SQL_PT_ALLERGIES_ID },
                { Constants.StringDeclarations.PT_BILLING, Constants.StringDeclarations.SQL_PT_BILLING_ID },
                { Constants.StringDeclarations.PT_NPP, Constants.StringDeclarations.SQL_PT_NPP_ID },
                { Constants.StringDeclarations.PT_PMHX, Constants.StringDeclarations.SQL_PT_PMHX_ID },
                { Constants.StringDeclarations.PT_PMHX_ICD9, Constants.StringDeclarations.SQL_PT_PMHX_ICD9_ID },
                { Constants.StringDeclarations.PR_PAYMENT, string.Empty },
                { Constants.StringDeclarations.PR_EXAM_NEGATIVE, Constants.StringDeclarations.SQL_PR_EXAM_NEGATIVE_ID },
                { Constants.StringDeclarations.PR_MVI_IMPACT_NEGATIVE, Constants.StringDeclarations.SQL_PR_MVI_IMPACT_NEGATIVE_ID },
                { Constants.StringDeclarations.PR_ASSESS_SELECT_NEGATIVE, Constants.StringDeclarations.SQL_PR_ASSESS_SELECT_NEGATIVE_ID }
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientRecordController" /> class.
        /// </summary>
        /// <param name="lazyLoadChartControllerUsingChartDetails">The chart controller creation callback.</param>
        /// <param name="chartService">The Chart Service.</param>
        /// <param name="messageBoxService">The MessageBoxService Service.</param>
        /// <param name="messenger">The Messenger callback.</param>
        /// <param name="metadataProvider">Represents the metadata provider</param>
        /// <param name="audit">Audit Controller</param>
        public PatientRecordController(
            Func<ChartDetails, ChartController> lazyLoadChartControllerUsingChartDetails,
            IChartService chartService,
            IMessageBoxService messageBoxService,
            IMessenger messenger,
            IMetadataProvider metadataProvider,
            AuditController audit,
            Func<ChartUploadStatusController> lazyLoadChartUploadStatusController,
            Func<PrintPreviewController> lazyLoadPrintPreviewController,
            Func<ERMobileChatController> lazyLoadERMobileChatController)
        {
            // The services and factories are only stored here; nothing is loaded until AttachModel
            // is called.
            this.chartService = chartService;
            this.messageBoxService = messageBoxService;
            this.lazyLoadChartControllerUsingChartDetails = lazyLoadChartControllerUsingChartDetails;
            this.lazyLoadPrintPreviewController = lazyLoadPrintPreviewController;
            this.messenger = messenger;
            this.audit = audit;
            this.lazyLoadChartUploadStatusController = lazyLoadChartUploadStatusController;
            this.lazyLoadERMobileChatController = lazyLoadERMobileChatController;

            // Communications is reached through a shared-instance property; UploadChart checks its
            // connection and SingleSignOn reads its NewPrid, so both see state left by other users
            // of that instance.
            this.communication = Communications.GetInstanceOfEmsCommunication;
            
            // The app setting takes priority; only when it is null or empty is the path asked of
            // the static ChartService.GetMobileSignOnPath.
            string mobilePathSetting;
            if(!String.IsNullOrEmpty(ConfigurationManager.AppSettings["MobileSignOnPath"]))
            {
                mobilePathSetting = ConfigurationManager.AppSettings["MobileSignOnPath"];
            } else {
                mobilePathSetting = ChartService.GetMobileSignOnPath();
            }

            // Examples: "" gives STANDARD, "Gold" lowercases to "gold" and gives GOLD, and any
            // other text leaves webPath at its default STANDARD.
            if ( String.IsNullOrEmpty(mobilePathSetting) )
            {
                webPath = URLEnum.STANDARD;
            } else
            {
                if(mobilePathSetting.ToLower().Equals("gold"))
                {
                    webPath = URLEnum.GOLD;
                }
            }
        }

        /// <summary>
        /// Attaches the child window model to the controller.
        /// </summary>
        /// <param name="model">The child window model.</param>
        /// <param name="parentWindow">Represents the parent window.</param>
        public void AttachModel(PatientRecordsViewModel model, IView parentWindow)
        {
            // The parent window is later passed as owner to the print preview and upload status
            // dialogs.
            this.parentWindow = parentWindow;
            this.patientRecordModel = model;
            // A fresh collection is assigned before UpdateRecords so that the dispatched reload
            // has a target to clear and fill.
            this.patientRecordModel.Charts = new ObservableCollection<Domain.Chart>();

            // UpdateRecords only queues the reload on the window dispatcher, so the grid fills
            // after AttachModel returns; it requires BaseModel.View to be a Window.
            this.UpdateRecords(null);

            // Open, Delete, Print and Upload use can-execute checks that need at least one checked
            // chart; ReverseTrip needs exactly one.
            this.patientRecordModel.OpenCommand = new RelayCommand<PatientRecordsViewModel>(this.Open, this.CanOpen);

            this.patientRecordModel.DeleteCommand = new RelayCommand<PatientRecordsViewModel>(this.Delete, this.CanDelete);

            this.patientRecordModel.PrintCommand = new RelayCommand<PatientRecordsViewModel>(this.Print, this.CanPrint);

            this.patientRecordModel.ReverseTripCommand = new RelayCommand<PatientRecordsViewModel>(this.ReverseTrip, this.CanReverseTrip);

            this.patientRecordModel.UploadCommand = new RelayCommand<PatientRecordsViewModel>(this.UploadChart, this.CanUploadChart);

            // These three commands are built without a can-execute callback; their handlers work
            // from SelectedChart rather than from the checked charts.
            this.patientRecordModel.DoubleClickCommand = new RelayCommand<PatientRecordsViewModel>(this.OpenOnDoubleClick);

            this.patientRecordModel.OpenMessageCommand = new RelayCommand<PatientRecordsViewModel>(this.OpenMessage);

            this.patientRecordModel.UploadCommandSSo = new RelayCommand<PatientRecordsViewModel>(this.UploadAndSingleSignOn);

            // Listens to the view model's property changes so the select-all flag can be copied
            // onto every chart.
            this.AddWeakEventListener(this.patientRecordModel, this.OnSelectAll);

            // Any object message on the messenger reloads the grid; Dispose removes this
            // registration.
            this.messenger.Register<object>(this, this.UpdateRecords);

            // Starts computing validation status for every chart on a background task, so Print
            // and Upload can later warn about charts with reject-level findings.
            this.ValidationChartForPrintUpload();
        }

        /// <summary>
        /// Disposes the object's resources.
        /// </summary>
        /// <param name="disposing">Indicates the disposing state.</param>
        protected override void Dispose(bool disposing)
        {
            // The messenger registration is removed and base.Dispose called only when disposing is
            // true; a call with false does nothing here.
            if (disposing)
            {
                this.messenger.Unregister<object>(this);

                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Updates the records.
        /// </summary>
        /// <param name="obj">The  parameter.</param>
        private void UpdateRecords(object obj)
        {
            (this.patientRecordModel.BaseModel.View as Window).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
            {
                // The refill runs on the window's dispatcher at Render priority, so the observable
                // collection bound to the grid is changed on the UI thread even when the messenger
                // notifies from elsewhere.
                if (this.patientRecordModel != null)
                {
                    // Clearing the select-all flag goes through OnSelectAll, which, when the
                    // property change is raised, unchecks every chart still listed.
                    this.patientRecordModel.IsSelected = false;

                    this.patientRecordModel.Charts.Clear();

                    // Charts are reloaded in descending ChartId order, so ids 3, 12 and 9 are
                    // listed as 12, 9, 3.
                    this.chartService.GetCharts
                        .OrderByDescending(c => c.ChartId)
                        .ForEach(c => this.patientRecordModel.Charts.Add(c));
                }
            }));
        }

        /// <summary>
        /// Called when [select all].
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnSelectAll(object source, PropertyChangedEventArgs e)
        {
            // Only the IsSelected property matters; every other property change on the model is
            // ignored.
            if (e.PropertyName == StringDeclarations.IsSelected)
            {
                // Copies the select-all state onto each chart, so toggling it checks or unchecks
                // the whole list at once.
                this.patientRecordModel.Charts.ForEach(c => c.IsChecked = this.patientRecordModel.IsSelected);
                // The open button is enabled only when more than one chart ends up checked: with
                // three charts and select-all on it becomes true, with a single chart it stays
                // false.
                if (this.patientRecordModel.Charts.Where(c => c.IsChecked).Count() > 1)
                {
                    this.patientRecordModel.IsOpenButtonEnabled = true;
                }
                else
                {
                    this.patientRecordModel.IsOpenButtonEnabled = false;
                }
            }
        }

        /// <summary>
        /// Opens the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        private void Open(PatientRecordsViewModel model)
        {
            // Collects the checked charts, then hands each to the single-chart overload, so a
            // reopen confirmation can appear once for every chart that is already open.
            List<Chart> charts = null;
            if(model != null)
            {
                charts = model.Charts.Where(c => c.IsChecked).ToList();
            }

            foreach (Chart chart in charts)
            {
                this.Open(chart);
            }
        }

        /// <summary>
        /// Opens the specified selected chart.
        /// </summary>
        /// <param name="selectedChart">The selected chart.</param>
        private void Open(Chart selectedChart)
        {
            // A null chart, for example from a double click with nothing selected, shows the
            // select-chart message instead of opening anything.
            if (selectedChart != null)
            {
                ChartDetails details = null;

                // Details are loaded by chart id, then patient id, location and receiving hospital
                // id are copied from the grid row onto them before a controller is built.
                details = this.chartService.GetChartDetails(selectedChart.ChartId);

                details.PTID = selectedChart.PTID;
                details.Location = selectedChart.Location;
                // Fix MOB-142
                details.RecHospId = selectedChart.RecHospId;

                // ChartViewModels maps each open chart view model (key) to its chart id (value).
                // If the chart already has a window, OK brings that window to the front rather
                // than creating a second one, and Cancel does nothing.
                if (FenveVoContext.Current.ChartViewModels.ContainsValue(selectedChart.ChartId))
                {
                    if (messageBoxService.ShowOkCancel(StringDeclarations.ChartOpenConfirmation, MessageDeclarations.ChartReopen, CustomDialogIcon.Information) == CustomDialogResult.Ok)
                    {
                        KeyValuePair<object, object> chartAlreadyAvailable = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(selectedChart.ChartId)).FirstOrDefault();
                        ChartViewModel value = chartAlreadyAvailable.Key as ChartViewModel;
                        value.ActivateWindow();
                    }
                }
                else
                {
                    // A chart that is not yet open gets a new controller from the factory, built
                    // from the loaded details, and is shown.
                    ChartController chartController = lazyLoadChartControllerUsingChartDetails(details);
                    chartController.Show();
                }
            }
            else
            {
                messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.SelectChart, CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Double click to open the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        private void OpenOnDoubleClick(PatientRecordsViewModel model)
        {
            // The command parameter is not used; the chart comes from the stored model's
            // SelectedChart, so a null selection reaches Open and shows its message.
            Chart selectedChart = null;
            if (this.patientRecordModel != null)
            {
                selectedChart = this.patientRecordModel.SelectedChart;
            }

            this.Open(selectedChart);
        }

        /// <summary>
        /// Opens the chat window for the selected chart, passing its chart id and receiving
        /// hospital id; it works from SelectedChart, not from the checked charts.
        /// </summary>
        private void OpenMessage( PatientRecordsViewModel model )
        { 
            Chart selectedChart = null;
            if(this.patientRecordModel != null)
            {
                selectedChart = this.patientRecordModel.SelectedChart;
                //When user click on message attach icon on Patient Record Grid.
                lazyLoadERMobileChatController().ShowWindow(selectedChart.ChartId, selectedChart.RecHospId);
            }

        }


        /// <summary>
        /// Determines whether this instance [can open] the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can open] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private bool CanOpen(PatientRecordsViewModel model)
        {
            // True when at least one chart is checked; CanDelete, CanPrint and CanUploadChart
            // apply the same test.
            if (model != null)
            {
                if (model.Charts.Count(c => c.IsChecked) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        private void Delete(PatientRecordsViewModel model)
        {
            // Requires a model with at least one checked chart; otherwise only the select-chart
            // message is shown.
            if (model != null && model.Charts.Count(c => c.IsChecked) > 0)
            {
                // MOB - 65 - Added to capture verification text
                string userVerification = string.Empty;
                // Proceeds only when the dialog returns OK and the typed text equals DELETE in any
                // letter case; any other text ends the method without deleting or showing a
                // message.
                if (messageBoxService.ShowOkCancelWithText(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteChart, CustomDialogIcon.Warning, ref userVerification) == CustomDialogResult.Ok && userVerification.ToSafeString().Equal("DELETE", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The wait cursor is set before the loop and again for each chart, and
                    // restored only after the grid refresh has been queued.
                    Cursor.Current = Cursors.WaitCursor;

                    // The checked charts are copied into an array first, so closing their windows
                    // and deleting rows do not change what the loop walks over.
                    Chart[] chartIdCollection = this.patientRecordModel.Charts.Where(c => c.IsChecked).ToArray();

                    for (int i = 0; i < chartIdCollection.Count(); i++)
                    {
                        Chart selectedChart = chartIdCollection[i];
                        Cursor.Current = Cursors.WaitCursor;

                        // When the chart has no open window, FirstOrDefault yields a default pair
                        // whose Key is null, so value is null and the close step is skipped.
                        ChartViewModel value = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(selectedChart.ChartId)).FirstOrDefault().Key as ChartViewModel;

                        if (value != null)
                        {
                            // This flag indicates that the invoke needs to be performed when closing the chart.
                            value.IsInvokeRequired = true;
                            value.Close();
                        }

                        // The PR_MAIN row is read before it is deleted, because EVTEZA_PRID
                        // greater than zero is what marks the chart as already uploaded.
                        TableRow tableRow = this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { "PRID", selectedChart.ChartId } });
                        bool isPridUploaded = tableRow != null && tableRow["EVTEZA_PRID"].GetDecimal() > 0;
                        // The main row goes first; the metadata-driven cascade below removes the
                        // remaining rows that carry this PRID.
                        this.chartService.DeleteRow(Constants.StringDeclarations.PR_MAIN, " PRID = " + selectedChart.ChartId);
                        // Looks for another chart whose PARENT_PRID is the chart being deleted.
                        TableRow tRow = this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { "PARENT_PRID", selectedChart.ChartId } });

                        // Condition added to fix parent prid while deleting chart from patient record grid which is not present on service
                        if (!isPridUploaded && tRow != null)
                        {
                            this.chartService.UpdateParentPridAfterDeletionChart(selectedChart.ChartId);
                        }

                        // Asked after the main row is gone; a positive count keeps patient-level
                        // rows in the tables listed in TablesToDeleteRelatedToPtid.
                        bool isPatientRelatedtoOtherChart = this.chartService.GetPatientChartCount(selectedChart.PTID) > 0;

                        // Cascade over every metadata table: a table with a PRID column loses this
                        // chart's rows; otherwise a table with a PTID column loses the patient's
                        // rows, but for tables in TablesToDeleteRelatedToPtid only when no other
                        // chart uses the patient. Tables with neither column are untouched.
                        // Example: chart 40 for patient 7 with another chart for patient 7 keeps
                        // patient 7's rows in listed tables and drops them in unlisted ones.
                        FenveVoContext.Current.MetadataTables.ForEach(t =>
                        {
                            if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                this.chartService.DeleteRow(t.TableName, " PRID = " + selectedChart.ChartId);
                            }
                            else
                            {
                                if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    if (FenveVoContext.Current.TablesToDeleteRelatedToPtid.Select(s => s.ToUpper()).Contains(t.TableName.ToUpper()))
                                    {
                                        if (!isPatientRelatedtoOtherChart)
                                        {
                                            this.chartService.DeleteRow(t.TableName, " PTID = " + selectedChart.PTID);
                                        }
                                    }
                                    else
                                    {
                                        this.chartService.DeleteRow(t.TableName, " PTID = " + selectedChart.PTID);
                                    }
                                }
                            }
                        });

                        // The deletion is written through the application error log as an
                        // exception record holding the chart number.
                        FileLogger logger = new FileLogger();
                        logger.LogApplicationError(new Exception("Chart # " + selectedChart.ChartId + " has been deleted from local database."));

                        audit.AddChartDeleteAuditLog("PRID#:" + selectedChart.ChartId + " Deleted"); 
                    }

                    // Queues a reload of the grid so the deleted charts disappear; the charts are
                    // cleared and refilled on the dispatcher.
                    this.UpdateRecords(null);

                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.SelectChart, CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Determines whether this instance [can delete] the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can delete] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private bool CanDelete(PatientRecordsViewModel model)
        {
            // Same rule as CanOpen: enabled while at least one chart is checked.
            if (model != null)
            {
                if (model.Charts.Count(c => c.IsChecked) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prints the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        private void Print(PatientRecordsViewModel model)
        {
            // Requires at least one checked chart; otherwise the select-chart message is shown and
            // nothing is printed.
            if (model != null && model.Charts.Count(c => c.IsChecked) > 0)
            {
                try
                {
                    // Before checking, the status of each chart open in a window is overwritten
                    // with that window's current IsHighlight value, so live edits win over the
                    // background result; the map value is the chart id converted to int.
                    FenveVoContext.Current.ChartViewModels.ForEach(c => FenveVoContext.Current.ChartsPrintUploadStatus[Convert.ToInt32(c.Value)] = (c.Key as ChartViewModel).IsHighlight);

                    model.Charts.Where(c => c.IsChecked).ForEach(u =>
                        {                               
                            // Status R means a reject-level rule matched: the user is asked per
                            // chart and answering No skips only that chart. The indexer expects an
                            // entry for every checked chart, supplied by
                            // ValidationChartForPrintUpload or by the line above.
                            if (FenveVoContext.Current.ChartsPrintUploadStatus[(int)u.ChartId] != (int)DataHighlighValidationStatusEnum.R || 
                                (FenveVoContext.Current.ChartsPrintUploadStatus[(int)u.ChartId] == (int)DataHighlighValidationStatusEnum.R && 
                                messageBoxService.ShowYesNo(StringDeclarations.Information, "Chart #" + u.ChartId + " is incomplete. \nDo you want to continue?", CustomDialogIcon.Information) == CustomDialogResult.Yes))
                            {
                                // The uploading flag is raised and the shared connection closed
                                // before the preview runs; the finally block reopens the
                                // connection and clears the flag.
                                FenveVoContext.Current.IsChartUploading = true;
                                ChartService.CloseConnection();

                                // The window of the chart being printed is closed first, with
                                // IsInvokeRequired set as for the other close paths.
                                ChartViewModel value = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(u.ChartId)).FirstOrDefault().Key as ChartViewModel;

                                if (value != null)
                                {
                                    // This flag indicates that the invoke needs to be performed when closing the chart.
                                    value.IsInvokeRequired = true;
                                    value.Close();
                                }

                                // Every other open chart window is hidden and marked as uploading
                                // while the modal preview runs; the finally block shows all of
                                // them again.
                                FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(m =>
                                    {
                                        if (FenveVoContext.Current.ChartViewModels[m].GetDecimal() != u.ChartId)
                                        {
                                            m.ShowHide(false);
                                            m.IsChartUploading = true;
                                        }
                                    });

                                Exception exception = null;
                                PrintPreviewController controller = lazyLoadPrintPreviewController();
                                // Modal preview for one chart, given the chart service, the parent
                                // window as owner and the title "Chart #" plus the id.
                                controller.ShowDialog(this.ChartService, (int)u.ChartId, this.parentWindow, exception, this.messageBoxService, "Chart #" + u.ChartId, string.Empty, string.Empty);

                                if (exception != null)
                                {
                                    throw exception;
                                }
                            }
                        });
                }
                catch (Exception exception)
                {
                    // An exception stops the remaining checked charts, since the loop is inside
                    // this try, and its message is shown.
                    Cursor.Current = Cursors.Default;
                    this.messageBoxService.ShowOk(StringDeclarations.Information, exception.Message, CustomDialogIcon.Information);
                }
                finally
                {
                    // Runs whether or not printing failed: reopens the connection, restores all
                    // chart windows, clears the uploading flag and unchecks every chart in the
                    // grid.
                    this.ChartService.OpenConnection();

                    Cursor.Current = Cursors.Default;

                    FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(m => { m.ShowHide(true); m.IsChartUploading = false; });

                    FenveVoContext.Current.IsChartUploading = false;

                    model.Charts.ForEach(c => { c.IsChecked = false; });
                }
            }
            else
            {
                // Reached when no chart is checked or the model is null.
                this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.SelectChart, CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Determines whether this instance [can print] the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can print] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private bool CanPrint(PatientRecordsViewModel model)
        {
            if (model != null)
            {
                if (model.Charts.Count(c => c.IsChecked) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reverses the trip.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        private void ReverseTrip(PatientRecordsViewModel model)
        {
            // Uses SelectedChart rather than the checked charts; CanReverseTrip only ensures that
            // exactly one chart is checked.
            if (model.SelectedChart != null)
            {
                this.CreateReverseTrip(model.SelectedChart);
            }
        }

        /// <summary>
        /// Creates the reverse trip.
        /// </summary>
        /// <param name="sourceChart">The source chart.</param>
        private void CreateReverseTrip(Chart sourceChart)
        {
            // Copies the source chart into a new chart: PR_MAIN first to obtain the new PRID, then
            // every other table in tablesToBeCopied with rows re-pointed to that PRID, and finally
            // the grid is reloaded and the new chart opened.
            decimal sourceChartId = sourceChart.ChartId;

            decimal newPRID = 0;

            // Loads the source chart's PR_MAIN rows; a single row is expected for one PRID, and
            // newPRID stays 0 if none is found.
            DataTable dataTable = this.chartService.GetDataTable(
                Constants.StringDeclarations.PR_MAIN,
                new Dictionary<string, object>() {
                    { "PRID", sourceChartId }
                });

            foreach (DataRow row in dataTable.Rows)
            {
                // The first entry of tablesToBeCopied is the PR_MAIN pair, as listed first in its
                // initializer; its value names the identity column.
                KeyValuePair<string, string> data = this.tablesToBeCopied.ElementAt(0);

                TableRow newRow = this.CopyRowData(data, dataTable, row);
                // Clearing both the identity column and PRID lets the save create a new record
                // instead of overwriting the source.
                newRow[data.Value] = null;
                newRow["PRID"] = null;

                // The save is given PRID as key column; the next lines read PRID back from the
                // same row, so the generated id is expected to be written into it.
                this.chartService.SaveTableRow(
                    newRow,
                    newRow.TableName,
                    data.Value,
                    Constants.ColumnStringDeclarations.PRID);

                newPRID = newRow["PRID"].GetDecimal();

                // The new row is reloaded from the database so the follow-up edits start from what
                // was actually stored.
                newRow = this.chartService.GetTableRow(
                    Constants.StringDeclarations.PR_MAIN,
                    new Dictionary<string, object>() {
                    { "PRID", newPRID }
                    });

                // The new chart's PARENT_PRID is its own new PRID.
                newRow["PARENT_PRID"] = newRow["PRID"];

                // If the stored row has a dispatch time, only its date part is kept, so 14:35 on a
                // given day becomes 00:00 on that day.
                DateTime? dtDisp = newRow["DT_DISP"].SafeConvert<DateTime?>();
                if (dtDisp.HasValue == true)
                {
                    newRow["DT_DISP"] = dtDisp.Value.Date;
                }
                // Clearing EVTEZA_PRID makes the copy count as not uploaded, which Delete and
                // DeleteCharts test with a greater-than-zero check.
                newRow["EVTEZA_PRID"] = null;

                // Second save of the same row, this time with an empty key column argument, to
                // store the parent link and the adjusted fields.
                this.chartService.SaveTableRow(
                    newRow,
                    newRow.TableName,
                    data.Value,
                    System.String.Empty);
            }

            // Every non-main table is copied row by row: rows with the source PRID are duplicated,
            // their identity column is cleared and their PRID is set to the new chart.
            this.tablesToBeCopied.ForEach(pair =>
                {
                    if (!pair.Key.Equals(Constants.StringDeclarations.PR_MAIN))
                    {
                        DataTable dt = this.chartService.GetDataTable(
                            pair.Key,
                            new Dictionary<string, object>() {
                            { "PRID", sourceChartId }
                            });

                        foreach (DataRow row in dt.Rows)
                        {
                            TableRow newRow = this.CopyRowData(pair, dt, row);
                            newRow[pair.Value] = null;
                            newRow["PRID"] = newPRID;

                            // Payment rows are not saved directly; only PRIMARY_PAYMETHOD is
                            // passed on to InsertPaymentDetails for the new chart.
                            if (pair.Key.Equals(Constants.StringDeclarations.PR_PAYMENT))
                            {
                                this.chartService.InsertPaymentDetails(newPRID, newRow["PRIMARY_PAYMETHOD"]);
                            }
                            else if (newRow.HasPrimaryKey == true &&
                                newRow.HasIdentityKey == true &&
                                newRow.PrimaryColumns.Contains(newRow.IdentityColumn) == true &&
                                newRow.IdentityColumn.Equals(pair.Value, StringComparison.InvariantCultureIgnoreCase) == true)
                            {
                                // When the identity column is also a primary key column and equals
                                // the mapped id column, that column is passed as the key argument.
                                this.chartService.SaveTableRow(
                                newRow,
                                newRow.TableName,
                                pair.Value,
                                pair.Value);
                            }
                            else
                            {
                                // Any other table is saved with an empty key column argument.
                                this.chartService.SaveTableRow(
                                newRow,
                                newRow.TableName,
                                pair.Value,
                                System.String.Empty);
                            }
                        }
                    }
                });

            // The grid is refilled directly here, not through the dispatcher, so the new chart can
            // be found in the list right away.
            this.patientRecordModel.Charts.Clear();

            this.chartService.GetCharts
                .OrderByDescending(c => c.ChartId)
                .ForEach(c => this.patientRecordModel.Charts.Add(c));

            // A null result, for example when no PR_MAIN row was copied, leads Open to show the
            // select-chart message.
            Chart newSelectedChart = this.patientRecordModel.Charts.Where(c => c.ChartId == newPRID).FirstOrDefault();
            this.Open(newSelectedChart);
        }

        /// <summary>
        /// Copies the row data.
        /// </summary>
        /// <param name="pair">The pair.</param>
        /// <param name="dataTable">The data table that contains the rows.</param>
        /// <param name="dataRow">The data row to be copied.</param>
        /// <returns>Created new row.</returns>
        private TableRow CopyRowData(KeyValuePair<string, string> pair, DataTable dataTable, DataRow dataRow)
        {
            // A blank row for the target table is filled column by column from the source row;
            // columns that are skipped keep their blank value.
            TableRow newRow = this.chartService.GetBlankTableRow(pair.Key, null);

            // Iterates the source table's columns; the target row is indexed by the same column
            // names.
            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                // For PR_MAIN, columns whose upper-cased name is a key of columnsNotToBeCopied
                // keep the blank row's value; these include the ids, edit stamps and the referring
                // and receiving fields.
                if (pair.Key.Equals(Constants.StringDeclarations.PR_MAIN))
                {
                    if (columnsNotToBeCopied.ContainsKey(dataColumn.ColumnName.ToUpper()) == false)
                    {
                        // The swaps that follow run after every copied column, including SCENEGPS
                        // and DESTGPS themselves, so the swapped values always end up in the row.
                        // Example: REF_ID 5 and REC_ID 8 in the source give REF_ID 8 and REC_ID 5
                        // in the copy.
                        newRow[dataColumn.ColumnName] = dataRow[dataColumn.ColumnName];
                        newRow["REF_ID"] = dataRow["REC_ID"];
                        newRow["REC_ID"] = dataRow["REF_ID"];
                        newRow["REC_TYPE"] = dataRow["REF_TYPE"];
                        newRow["REF_TYPE"] = dataRow["REC_TYPE"];
                        newRow["SCENEGRID"] = dataRow["DESTGRID"];
                        newRow["DESTGRID"] = dataRow["SCENEGRID"];
                        newRow["SCENEGPS"] = dataRow["DESTGPS"];
                        newRow["DESTGPS"] = dataRow["SCENEGPS"];
                        newRow["REF_MODE"] = dataRow["REC_MODE"];
                        newRow["REC_MODE"] = dataRow["REF_MODE"];
                        newRow["REF_RN"] = dataRow["REC_RN"];
                        newRow["REC_RN"] = dataRow["REF_RN"];

                        // Columns listed in dateFields are cleared, so the reverse trip starts
                        // with none of the source chart's event times.
                        if (dateFields.Contains(dataColumn.ColumnName) == true)
                        {
                            newRow[dataColumn.ColumnName] = null;
                        }

                        // Lock level, creation time, creating user, lock level code and source are
                        // stamped with fixed or current values instead of being copied.
                        newRow["LOCKLEVEL"] = 0;

                        newRow["CREATED_WHEN"] = DateTime.Now;

                        newRow["CREATED_BY"] = FenveVoContext.Current.CurrentUser.UserId;
                        newRow["LOCKLEVEL_LEVEL"] = "S";
                        newRow["SOURCE"] = 3;
                    }
                }
                else if (pair.Key.Equals(Constants.StringDeclarations.PR_ADDRESS) && dataColumn.ColumnName.Equals("REFREC"))
                {
                    // For PR_ADDRESS, REFREC 1 and 2 trade places; any other value leaves the
                    // column at its blank default.
                    if (dataRow[dataColumn.ColumnName].GetDecimal() == 1)
                    {
                        newRow[dataColumn.ColumnName] = 2;
                        
                    }
                    else if (dataRow[dataColumn.ColumnName].GetDecimal() == 2)
                    {
                        newRow[dataColumn.ColumnName] = 1; 
                    }
                }
                else if(pair.Key.Equals(Constants.StringDeclarations.PR_PAPERWORK) && dataColumn.ColumnName.Equals("LOC_TYPE") == true)
                {
                    // For PR_PAPERWORK, LOC_TYPE "C" and "F" trade places; any other value leaves
                    // the column at its blank default.
                    if(dataRow[dataColumn.ColumnName].Equals("C") == true)
                    {
                        newRow[dataColumn.ColumnName] = "F"; 
                    }
                    else if(dataRow[dataColumn.ColumnName].Equals("F") == true)
                    {
                        newRow[dataColumn.ColumnName] = "C";
                    }
                }
                else
                {
                    // Every other column is copied unchanged, including the source PRID and
                    // identity, which CreateReverseTrip overwrites afterwards.
                    newRow[dataColumn.ColumnName] = dataRow[dataColumn.ColumnName];
                }
            }

            return newRow;
        }

        /// <summary>
        /// Determines whether this instance [can reverse trip] the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can reverse trip] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private bool CanReverseTrip(PatientRecordsViewModel model)
        {
            if (model != null)
            {
                // Exactly one checked chart is required; zero or two or more disable the reverse
                // trip command.
                if (model.Charts.Count(c => c.IsChecked) == 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets or sets the chart service.
        /// </summary>
        /// <value>
        /// The chart service.
        /// </value>
        protected IChartService ChartService
        {
            // Print and UploadChart go through this property to close and reopen the service
            // connection.
            get { return this.chartService; }
            set { this.chartService = value; }
        }

        /// <summary>
        /// Uploads the chart.
        /// </summary>
        /// <param name="model">The patient record view model.</param>
        private void UploadChart(PatientRecordsViewModel model)
        {

            // The communication link must open first; otherwise only its connection exception
            // message is shown.
            if (this.communication.OpenConnection())
            {

                // The user must confirm up front, because charts that upload successfully are
                // deleted from the local database.
                if (this.messageBoxService.ShowOkCancel(
                        Constants.StringDeclarations.Information,
                        MessageDeclarations.UploadDeleteConfirmation, CustomDialogIcon.Information) == CustomDialogResult.Ok)
                {
                    
                    // Snapshot of the checked charts, used to find which of them are open in a
                    // window.
                    Chart[] selectedChartsCollection = this.patientRecordModel.Charts.Where(c => c.IsChecked).ToArray();

                    // Added for MOB-25
                    if (FenveVoContext.Current.ChartViewModels.Where(c => selectedChartsCollection.Where(ch => ch.ChartId == Convert.ToDecimal(c.Value)).Count() > 0).Count() > 0)
                    {
                        // If any selected chart is open, answering No cancels the whole upload
                        // before any window is closed.
                        if (this.messageBoxService.ShowYesNo(
                            Constants.StringDeclarations.Information,
                            MessageDeclarations.UploadDeleteOpenChartMessage, CustomDialogIcon.Information) == CustomDialogResult.No)
                        {
                            return;
                        }
                    }

                    // Closes the window of every selected chart before uploading, using the same
                    // IsInvokeRequired close path as Delete.
                    selectedChartsCollection.ForEach(s =>
                    {
                        ChartViewModel value = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(s.ChartId)).FirstOrDefault().Key as ChartViewModel;

                        if (value != null)
                        {
                            value.IsInvokeRequired = true;
                            value.Close();
                        }
                    });

                    // re-assign the collection is available for wake up services, if any chart is created from web 
                    // while waking up service
                    selectedChartsCollection = this.patientRecordModel.Charts.Where(c => c.IsChecked).ToArray();

                    // uploadedCharts holds only the current chart's success and is emptied in each
                    // finally; failedCharts keeps growing for the whole loop.
                    ObservableCollection<Chart> uploadedCharts = new ObservableCollection<Chart>();
                    ObservableCollection<Chart> failedCharts = new ObservableCollection<Chart>();

                    // Each chart has its own try/catch/finally, so a failure shows a message and
                    // the loop goes on with the next chart, unless uploadSSOflag makes the catch
                    // rethrow.
                    for (int i = 0; i < selectedChartsCollection.Count(); i++)
                    {
                        try
                        {
                            if (this.patientRecordModel != null)
                            {
                                Cursor.Current = Cursors.WaitCursor;

                                // As in Print, the status of open charts is refreshed from their
                                // windows before each chart is checked.
                                FenveVoContext.Current.ChartViewModels.ForEach(c => FenveVoContext.Current.ChartsPrintUploadStatus[Convert.ToInt32(c.Value)] = (c.Key as ChartViewModel).IsHighlight);

                                Chart selectedChart = selectedChartsCollection[i];
                                // A reject-level chart asks for confirmation; No skips that chart,
                                // and the finally block still runs for it.
                                if (FenveVoContext.Current.ChartsPrintUploadStatus[(int)selectedChart.ChartId] != (int)DataHighlighValidationStatusEnum.R || 
                                    (FenveVoContext.Current.ChartsPrintUploadStatus[(int)selectedChart.ChartId] == (int)DataHighlighValidationStatusEnum.R && 
                                    messageBoxService.ShowYesNo(StringDeclarations.Information, "Chart #" + selectedChart.ChartId + " is incomplete. \nDo you want to continue?", CustomDialogIcon.Information) == CustomDialogResult.Yes))
                                {
                                    // The connection is reopened just long enough to save
                                    // PARTIAL_CHART as null, then closed again with the uploading
                                    // flag raised while the upload runs.
                                    FenveVoContext.Current.IsChartUploading = false;
                                    this.chartService.OpenConnection();

                                    // MOB-114 - Setting PARTIAL_CHART to NULL before uploading the chart.
                                    TableRow prMainRow = this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, selectedChart.ChartId } });
                                    prMainRow["PARTIAL_CHART"] = null;
                                    this.chartService.SaveTableRow(prMainRow, TableStringDeclarations.PR_MAIN, prMainRow.IdentityColumn, string.Empty);

                                    FenveVoContext.Current.IsChartUploading = true;
                                    ChartService.CloseConnection();



                                    // All other open chart windows are hidden and marked as
                                    // uploading during the transfer; the finally block restores
                                    // them.
                                    FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(m =>
                                    {
                                        if (FenveVoContext.Current.ChartViewModels[m].GetDecimal() != selectedChart.ChartId)
                                        {
                                            m.ShowHide(false);
                                            m.IsChartUploading = true;
                                        }
                                    });

                                    // A new status controller is created for each chart and
                                    // disposed right after its upload call returns.
                                    chartUploadStatusController = lazyLoadChartUploadStatusController();

                                    Exception exception = null;
                                    // The upload reports failure through the ref exception rather
                                    // than by throwing; a non-null value marks the chart as
                                    // failed.
                                    chartUploadStatusController.UploadChart((int)selectedChart.ChartId, FenveVoContext.Current.CurrentDatabaseName, ref exception, parentWindow, "Chart #" + selectedChart.ChartId);

                                    if (chartUploadStatusController != null)
                                    {
                                        chartUploadStatusController.Dispose();
                                        chartUploadStatusController = null;
                                    }

                                    // A failed chart is recorded and the exception rethrown into
                                    // the catch below so its message is shown.
                                    if (exception != null)
                                    {
                                        failedCharts.Add(selectedChart);
                                        throw exception;
                                    }
                                    else
                                    {
                                        uploadedCharts.Add(selectedChart);
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Reopens the connection so local ids can be fixed up: for each failed
                            // chart so far, a positive EVTEZA_PRID that differs from the local id
                            // means the server already assigned an id, and local data is re-keyed
                            // to it. Example: local chart 17 with EVTEZA_PRID 5042 is moved to id
                            // 5042.
                            Cursor.Current = Cursors.Default;

                            this.ChartService.OpenConnection();

                            for (int chkCharts = 0; chkCharts < failedCharts.Count; chkCharts++)
                            {
                                Chart ch = failedCharts[chkCharts];
                                // MOB-118 - To Adjust the parent prid and pr_x values, after upload from web. 
                                int newPrid = Convert.ToInt32(this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ch.ChartId } })["EVTEZA_PRID"]);

                                if (ch.ChartId != newPrid && newPrid > 0)
                                {
                                    communicationNewEmsChartIdEvent(this.messenger, this.chartService, failedCharts[chkCharts], newPrid);
                                }
                            }

                            this.messageBoxService.ShowOk(StringDeclarations.Information, exception.Message, CustomDialogIcon.Information);

                            //When uploading for single sign-on, the error is passed on to the caller.
                            if (uploadSSOflag == true)
                            {
                                // Only during upload-and-sign-on; the finally block below still
                                // runs before the exception reaches UploadAndSingleSignOn.
                                throw;
                            }

                        }
                        finally
                        {
                            // Runs after every chart: restores the connection and windows, removes
                            // a successful chart from the local database, marks all failures so
                            // far as partial, and queues a grid reload.
                            this.ChartService.OpenConnection();

                            FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(m => { m.ShowHide(true); m.IsChartUploading = false; });

                            FenveVoContext.Current.IsChartUploading = false;

                            DeleteCharts(uploadedCharts);
                            uploadedCharts.Clear();

                            UpdateFailedChartStatus(failedCharts);

                            // Refreshes the Patient Records screen
                            this.UpdateRecords(null);
                        }
                    }

                    // The default cursor is set again once the loop ends.
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                // Shown when the communication link cannot be opened; no chart is touched.
                this.messageBoxService.ShowOk(StringDeclarations.Information, this.communication.ConnectionException.Message.ToSafeString(), CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Communications the new ems chart identifier event.
        /// </summary>
        /// <param name="messenger">The messenger.</param>
        /// <param name="iChartService">The i chart service.</param>
        /// <param name="chart">The chart.</param>
        /// <param name="prId">The PR identifier.</param>
        private void communicationNewEmsChartIdEvent(IMessenger messenger, IChartService iChartService, Chart chart, int prId)
        {
            // MOB-118 - To Adjust the parent prid and pr_x values, after upload from web.
            iChartService.UpdateParentPrId(Convert.ToInt32(chart.ChartId), prId);
            // Every metadata table with a PRID column has this chart's rows moved from the old id
            // to the new one through UpdatePrId.
            FenveVoContext.Current.MetadataTables.ForEach(t =>
            {
                if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)))
                {
                    iChartService.UpdatePrId(t.TableName.ToUpper(), Convert.ToInt32(chart.ChartId), prId);
                }
            });

            // The chart's validation status follows it to the new id, and the move is done under a
            // lock on the shared map. Example: an entry 17 with value 2 becomes 5042 with value 2.
            if (FenveVoContext.Current.ChartsPrintUploadStatus.Where(c => c.Key == Convert.ToInt32(chart.ChartId)).Count() > 0)
            {
                lock (FenveVoContext.Current.ChartsPrintUploadStatus)
                {
                    KeyValuePair<int, int> oldChart = FenveVoContext.Current.ChartsPrintUploadStatus.Where(c => c.Key == Convert.ToInt32(chart.ChartId)).FirstOrDefault();
                    FenveVoContext.Current.ChartsPrintUploadStatus.Remove(oldChart.Key);
                    FenveVoContext.Current.ChartsPrintUploadStatus[prId] = oldChart.Value;
                }
            }

            // The in-memory chart takes the new id, and the cached PR_MAIN table is reloaded with
            // an empty filter.
            chart.ChartId = prId;
            FenveVoContext.Current.PrMainDataTable = iChartService.GetDataTable(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>());
            // Refreshes the Patient Records screen
            this.UpdateRecords(null);
        }

        /// <summary>
        /// Receives failedCharts from UploadChart. A failed chart that already has a positive
        /// EVTEZA_PRID gets PARTIAL_CHART set to 1; UploadChart had set that column to null before
        /// the attempt.
        /// </summary>
        private void UpdateFailedChartStatus(ObservableCollection<Chart> uploadedCharts)
        {
            uploadedCharts.ForEach(ch =>
            {
                TableRow row = chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ch.ChartId } });
                if (row["EVTEZA_PRID"].GetDecimal() > 0)
                {
                    row["PARTIAL_CHART"] = 1;
                    chartService.SaveTableRow(row, TableStringDeclarations.PR_MAIN, row.IdentityColumn, string.Empty);

                }
            });
        }

        /// <summary>
        /// Deletes the charts.
        /// </summary>
        /// <param name="uploadedCharts">The uploaded charts.</param>
        private void DeleteCharts(ObservableCollection<Chart> uploadedCharts)
        {
            // One try covers the whole loop, so an exception stops the remaining charts and only
            // its message is shown.
            try
            {  
                uploadedCharts.ForEach(ch =>
                    {
                        // Finds the chart's open window, if any; a chart with no window gives a
                        // null key and is not closed.
                        object objViewModel = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(ch.ChartId)).FirstOrDefault().Key;

                        ChartViewModel value = objViewModel as ChartViewModel;

                        if (value != null)
                        {
                            // This flag indicates that the invoke needs to be performed when closing the chart.
                            value.IsInvokeRequired = true;
                            value.Close();
                        }

                        TableRow newRow = this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ch.ChartId } });

                        // When the server assigned an id, UpdateParentPrId is called with the old
                        // and new ids before the local row is deleted.
                        if (newRow != null && newRow["EVTEZA_PRID"].GetDecimal() > 0)
                        {
                            this.chartService.UpdateParentPrId(Convert.ToInt32(ch.ChartId), Convert.ToInt32(newRow["EVTEZA_PRID"].GetDecimal()));
                        }

                        // From here the same cascade as Delete runs: main row, PRID tables, then
                        // PTID tables with the other-chart check for tables in
                        // TablesToDeleteRelatedToPtid.
                        this.chartService.DeleteRow(Constants.StringDeclarations.PR_MAIN, " PRID = " + ch.ChartId);

                        bool isPatientRelatedtoOtherChart = this.chartService.GetPatientChartCount(ch.PTID) > 0;

                        FenveVoContext.Current.MetadataTables.ForEach(t =>
                            {
                                if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    this.chartService.DeleteRow(t.TableName, " PRID = " + ch.ChartId);
                                }
                                else
                                    {
                                        if (t.Columns.Exists(c => c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase)))
                                        {
                                            if (FenveVoContext.Current.TablesToDeleteRelatedToPtid.Select(s => s.ToUpper()).Contains(t.TableName.ToUpper()))
                                            {
                                                if (!isPatientRelatedtoOtherChart)
                                                {
                                                    this.chartService.DeleteRow(t.TableName, " PTID = " + ch.PTID);
                                                }
                                            }
                                            else
                                            {
                                                this.chartService.DeleteRow(t.TableName, " PTID = " + ch.PTID);
                                            }
                                        }
                                    }
                            });

                        // Records the removal in the application error log and in the audit log,
                        // with "Uploaded and deleted" distinguishing it from a manual delete.
                        FileLogger logger = new FileLogger();
                        logger.LogApplicationError(new Exception("Chart # " + ch.ChartId + " has been deleted from local database after successful upload."));

                        audit.AddChartDeleteAuditLog("PRID#:" + ch.ChartId + " Uploaded and deleted");
                    });
            }
            catch (Exception exception)
            {
                this.messageBoxService.ShowOk(StringDeclarations.Information, exception.Message, CustomDialogIcon.Information);
            }
        }

        /// <summary>
        /// Determines whether this instance [can upload chart] the specified model.
        /// </summary>
        /// <param name="model">The Patient Records view model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can upload chart] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private bool CanUploadChart(PatientRecordsViewModel model)
        {
            // Same rule as CanOpen: enabled while at least one chart is checked.
            if (model != null)
            {
                if (model.Charts.Count(c => c.IsChecked) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Managing Data High Lighter validation to charts on page load.
        /// </summary>
        private void ValidationChartForPrintUpload()
        {
            // Runs in the background and is not awaited; Print and UploadChart read its results
            // from ChartsPrintUploadStatus.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Charts that already have a status entry keep it, and only new charts are
                    // evaluated against the print and upload validation tables. Only
                    // AggregateException is caught and logged.
                    chartService.GetCharts.AsParallel().ForEach(c =>
                    {
                        if (!FenveVoContext.Current.ChartsPrintUploadStatus.ContainsKey((int)c.ChartId))
                        {
                            FenveVoContext.Current.ChartsPrintUploadStatus[(int)c.ChartId] = DataHighlighValidationStatusForChart(FenveVoContext.Current.PrintUploadValidationDataTables.ToList(), c);
                        }
                    });
                }
                catch (AggregateException exception)
                {
                    FileLogger logger = new FileLogger();
                    logger.LogApplicationError(exception);
                }
            });
        }



        /// <summary>
        /// Highlight dataRow based on its validation result.
        /// </summary>
        /// <param name="dataTables"></param>
        /// <param name="chart"></param>
        /// <returns></returns>
        private int DataHighlighValidationStatusForChart(List<DataTable> dataTables, Chart chart)
        {
            //0: No Warning or Reject rule is validated for chart
            //1: At least one Warning rule is validated for chart
            //2: At least one Reject rule is validated for chart

            Func<DataValidationRuleModel, int> isHighlight = (ruleModel) =>
            {
                // A rule matches when every criteria field is true and the action field is not;
                // all criteria are evaluated, because the call comes before the && finalResult.
                bool finalResult = true;
                ruleModel.RulesCriteriaFields.ForEach(r =>
                {
                    // Each criteria field's Result is reset to false before it is evaluated.
                    r.Result = false;
                    finalResult = GetCriteriaResult(r, dataTables, chart, chartService) && finalResult;
                });

                //If final result from above criteria is true then check "Action Field" result
                if (finalResult && GetCriteriaResult(ruleModel.ActionRequiredField, dataTables, chart, chartService))
                {
                    // A satisfied action field means the required action was taken, so the rule
                    // does not fire.
                    finalResult = false;
                }

                // A matching rule gives 2 when its fail action is R and 1 when it is W; anything
                // else gives 0.
                if (finalResult && ruleModel.ActionOnFail == "R")
                {
                    return 2;
                }

                if (finalResult && ruleModel.ActionOnFail == "W")
                {
                    return 1;
                }

                return 0;
            };

            // The chart's status is the highest value over all rules: rules giving 0, 1 and 2
            // result in 2. With no rules the status is 0.
            return FenveVoContext.Current.ValidationRules.Count > 0 ? FenveVoContext.Current.ValidationRules.Select(d => isHighlight(d)).Max() : 0;
        }

        /// <summary>
        /// Gets the result by checking criteria condition.
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="dataTables"></param>
        /// <param name="chart"></param>
        /// <param name="chartService"></param>
        /// <returns></returns>
        private bool GetCriteriaResult(DataValidationCriteria criteria, List<DataTable> dataTables, Chart chart, IChartService chartService)
        {
            #region local functions
            // Finds the table by name, ignoring case, then takes the first row for this chart by
            // PRID, or by PTID if the table has no PRID column; returns null when no table or row
            // is found.
            Func<string, string, object> GetDataValue     = (string tableName, string columnName) =>
            {
                DataTable dataTable = dataTables.FirstOrDefault(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
                DataRow dataRow = null;
                object returnValue = null;

                if (dataTable != null && dataTable.Columns.Contains(StringDeclarations.PRID))
                {
                    // DataTable.Select builds the filter from the numeric id, for example "PRID =
                    // 17".
                    dataRow = dataTable.Select(StringDeclarations.PRID + " = " + chart.ChartId).FirstOrDefault();
                }
                else if (dataTable != null && dataTable.Columns.Contains(StringDeclarations.PTID))
                {
                    dataRow = dataTable.Select(StringDeclarations.PTID + " = " + chart.PTID).FirstOrDefault();
                }

                if (dataRow != null)
                {
                    returnValue = dataRow[columnName];
                }

                return returnValue;
            };
            // Returns the same PRID or PTID filter as text for the query path below; it is empty
            // when the table is missing or has neither column.
            Func<string, string, string> GetDataFilterExp = (string tableName, string columnName) =>
            {
                DataTable dataTable = dataTables.FirstOrDefault(t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
                string filterExp = string.Empty;

                if (dataTable != null && dataTable.Columns.Contains(StringDeclarations.PRID))
                {
                    filterExp = StringDeclarations.PRID + " = " + chart.ChartId;
                }
                else if (dataTable != null && dataTable.Columns.Contains(StringDeclarations.PTID))
                {
                    filterExp = StringDeclarations.PTID + " = " + chart.PTID;
                }

                return filterExp;
            };
            #endregion

            // The value this chart holds in the criteria's table and column; null when not found.
            object tableValue = GetDataValue(criteria.TableName, criteria.ColumnName);
            bool result = false;

            switch (criteria.CompOperator)
            {
                // Like strips single and double quotes from both sides, then compares them without
                // regard to case. If the pattern holds _, [d], [c] or [a], it is turned into a
                // regex anchored at the start and, unless it contains %, also at the end. Example:
                // "AB[d][d]" becomes ^AB[0-9][0-9]$, which matches AB12 but not AB123.
                case DataValidationCompareOperator.Like:
                    // The stripped value is written back to criteria.CompValue, so it stays on the
                    // criteria object for later evaluations.
                    criteria.CompValue = criteria.CompValue.ToSafeString().Replace("'", "").Replace("\"", "");
                    tableValue = tableValue.ToSafeString().Replace("'", "").Replace("\"", "");

                    result = tableValue.ToSafeString().Equals(criteria.CompValue.ToSafeString(), StringComparison.InvariantCultureIgnoreCase);

                    if (criteria.CompValue.ToSafeString().Contains("_") || criteria.CompValue.ToSafeString().Contains("[d]") || criteria.CompValue.ToSafeString().Contains("[c]")
                        || criteria.CompValue.ToSafeString().Contains("[a]"))
                    {
                        // Token mapping: _ becomes \S, [d] a digit, [c] a letter, [a] a letter or
                        // digit, and % is removed. A pattern with only % and no other token never
                        // reaches this branch and uses the plain equality above.
                        string pattern = "^" + criteria.CompValue.ToSafeString().Replace("_", @"\S").Replace("%", "").Replace("[d]", "[0-9]")
                            .Replace("[c]", "[a-zA-Z]").Replace("[a]", "[0-9a-zA-Z]");
                        if (criteria.CompValue.ToSafeString().Contains("%") == false)
                        {
                            pattern = pattern + "$";
                        }
                        result = Regex.IsMatch(tableValue.ToSafeString(), pattern);
                    }
                    break;

                // Negative compares two fields named by column definitions: FieldId picks the
                // first, CompValue the second. Both values are read for this chart and parsed as
                // dates, and the absolute minute difference must equal DiffValue. Example: 10:00
                // and 09:30 differ by -30, the minus is removed, and 30 matches a DiffValue of 30.
                case DataValidationCompareOperator.Negative:
                    DataRow compTableRow = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault(r => r["ID"].Equals(criteria.FieldId));
                    DataRow compValTableRow = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault(r => r["ID"].ToSafeString().Equals(criteria.CompValue.ToSafeString()));

                    if (compTableRow != null && compValTableRow != null)
                    {
                        Func<string, DateTime> parseDateTime = (str) =>
                        {
                            DateTime resultDate;
                            // Text that cannot be parsed leaves DateTime.MinValue, which then
                            // takes part in the difference.
                            DateTime.TryParse(str, out resultDate);
                            return resultDate;
                        };

                        DateTime dateComparisonTableValue = parseDateTime(GetDataValue(compTableRow["TABLE_NAME"].ToSafeString().ToUpper(), compTableRow["COLUMN_NAME"].ToSafeString().ToUpper()).ToSafeString());
                        DateTime dateComparisonCompValue = parseDateTime(GetDataValue(compValTableRow["TABLE_NAME"].ToSafeString().ToUpper(), compValTableRow["COLUMN_NAME"].ToSafeString().ToUpper()).ToSafeString());

                        result = dateComparisonTableValue.Subtract(dateComparisonCompValue).TotalMinutes.ToSafeString().Replace("-", "").GetDouble() == criteria.DiffValue.GetDouble();
                    }
                    break;

                // Every other operator is evaluated by ChartControllerHelper against the chart
                // service, using the PRID or PTID filter text.
                default:
                    result = ChartControllerHelper.GetQueryResultForDatahighlight(criteria, chartService, GetDataFilterExp(criteria.TableName, criteria.ColumnName));
                    break;
            }

            return result;
        }


        /// <summary>
        /// Uploads the selected chart and, only when the upload does not throw, opens the web
        /// portal for it through SingleSignOn.
        /// </summary>
        public void UploadAndSingleSignOn(PatientRecordsViewModel model)
        {

            // Raised before the checks so that UploadChart rethrows a failure instead of going on;
            // every path below clears it again.
            uploadSSOflag = true;
            #region context
            Chart selectedChart = null;
            // Requires a selected chart and fewer than two checked charts, so at most the selected
            // chart itself is uploaded.
            if (this.patientRecordModel != null && this.patientRecordModel.SelectedChart != null && this.patientRecordModel.Charts.Count(c => c.IsChecked) < 2)
            {
                selectedChart = this.patientRecordModel.SelectedChart;
                // The selected chart is checked because UploadChart only uploads checked charts.
                this.patientRecordModel.Charts.Where(c => c.ChartId == selectedChart.ChartId).FirstOrDefault().IsChecked = true;
                try
                {
                    // A failure rethrown by UploadChart skips SingleSignOn and is written to the
                    // communication log. If UploadChart returns normally, sign-on proceeds and
                    // depends on communication.NewPrid.
                    UploadChart(this.patientRecordModel);
                    this.patientRecordModel.Charts.Where(c => c.ChartId == selectedChart.ChartId).FirstOrDefault().IsChecked = false;
                    SingleSignOn(selectedChart);
                }
                catch (Exception exception)
                {
                    FileLogger logger = new FileLogger();
                    logger.LogCommunicationError(exception);
                }
                finally
                {
                    uploadSSOflag = false;
                }
            }
            else
            {
                // Clears the flag, explains the one-chart rule and resets select-all so any
                // checked charts are cleared.
                uploadSSOflag = false;
                messageBoxService.ShowOk("Information", MessageDeclarations.UploadandSSO, CustomDialogIcon.Information);
                if (this.patientRecordModel != null)
                {
                    this.patientRecordModel.IsSelected = false;
                }
            }
            #endregion

        }




        /// <summary>
        /// Launches the portal for the id held in communication.NewPrid; nothing happens unless
        /// that value is positive.
        /// </summary>
        public void SingleSignOn(Chart selectedChart)
        {
            #region context
            String APIprid = communication.NewPrid.ToString();
            if (communication.NewPrid > 0)
            {

                // Builds the sign-on payload from the current service id, a page path formed from
                // a configured URL plus the id, a fresh token and the encryption key from app
                // settings.
                string serviceID = ApplicationController.GetCurrentServiceID().ToSafeString();
                string path = ConfigurationManager.AppSettings.Get("Page9URL") + APIprid;
                string sEncryptionKey = ConfigurationManager.AppSettings.Get("SSo_EncriptionKey");
                string sType = "S";
                string URLPrefix = "11";
                string token = GenerateToken();

                // Plain query string with the user name in lower case, the token, the session
                // type, the service id and the page path; it is encrypted as a whole.
                string InfoToEncrypt = "username=" + FenveVoContext.Current.CurrentUser.UserName.ToLower() + "&token=" + token + "&stype=" + sType.ToUpper() + "&sid=" + serviceID + "&path=" + path;


                string URLEncryptedToken = Encrypt(InfoToEncrypt, sEncryptionKey);
                // Base64 may contain '+' and '/', which are percent-encoded here so they survive
                // in the URL query; '=' padding is left as is.
                URLEncryptedToken = URLEncryptedToken.Replace("+", "%2B");
                URLEncryptedToken = URLEncryptedToken.Replace("/", "%2F");

                // Process.Start with a URL opens it in the system's default handler: the base URL
                // chosen by webPath, the prefix, then "&P=" and the encrypted payload.
                Process.Start(new ProcessStartInfo(URLPath[webPath] + URLPrefix + "&P=" + URLEncryptedToken));
            }
            #endregion

        }

        /// <summary>
        /// Builds a POST request for a SOAP call to the configured security URL, accepting and
        /// sending XML.
        /// </summary>
        public static HttpWebRequest CreateWebRequest()
        {
            //Get username token API
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings.Get("ChartingPortalSecurityURL"));
            // WebHeaderCollection.Add(string) takes "name:value" text, so this adds a header named
            // SOAP whose value is Action.
            webRequest.Headers.Add("SOAP:Action");
            webRequest.ContentType = "text/xml; charset=\"utf-8\"";
            webRequest.Accept = "text/xml";
            webRequest.Method = "POST";
            return webRequest;
        }

        /// <summary>
        /// Sends a SOAP request with the configured API name, serial number and current user name,
        /// and returns the text of the first "data" element in the reply. Network or parse failures
        /// propagate to the caller.
        /// </summary>
        private string GenerateToken()
        {
            //Get username token API
            string APIName = ConfigurationManager.AppSettings.Get("APIName");
            string RemoteSerialNo = ConfigurationManager.AppSettings.Get("RemoteSerialNo");
            string UserName = FenveVoContext.Current.CurrentUser.UserName;
            string token = "";

            HttpWebRequest request = CreateWebRequest();
            XmlDocument soapEnvelopeXml = new XmlDocument();

            string inputXML = @"<s:Envelope xmlns:s=""http://schemas.xmlsoap.org/soap/envelope/"">
                <s:Body xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
                    <getLoginUsernameToken xmlns=""https://ws.charting-portal.example/API/1.0"">
                        <ApiName>{0}</ApiName>
                        <SerialNumber>{1}</SerialNumber>
                        <Username>{2}</Username>
                    </getLoginUsernameToken>
                </s:Body>
              </s:Envelope>";
            // The three values are placed into the envelope with string.Format before it is parsed
            // as XML.
            soapEnvelopeXml.LoadXml(string.Format(inputXML, APIName, RemoteSerialNo, UserName));

            // The envelope is written as the request body before GetResponse sends it.
            using (Stream stream = request.GetRequestStream())
            {
                soapEnvelopeXml.Save(stream);
            }

            using (WebResponse response = request.GetResponse())
            {
                using (StreamReader rd = new StreamReader(response.GetResponseStream()))
                {
                    string soapResult = rd.ReadToEnd();
                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, the reply is parsed without loading any external resources
                    // it refers to.
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(soapResult);
                    // Throws when the reply has no "data" element, because index 0 of an empty
                    // list is null.
                    token = xmldoc.GetElementsByTagName("data")[0].InnerText;

                }
            }
            return token;
        }

        /// <summary>
        /// DES-encrypts the UTF-8 bytes of the text and returns them as Base64. DES needs an 8-byte
        /// key, so the key string must encode to exactly 8 UTF-8 bytes. Any exception makes the
        /// method return that exception's message text instead of ciphertext.
        /// </summary>
        public String Encrypt(string stringToEncrypt, string SEncryptionKey)
        {
            try
            {
                // Overwrites the shared key field on each call, so the last key used stays in the
                // instance.
                key = System.Text.Encoding.UTF8.GetBytes(SEncryptionKey);
                System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(stringToEncrypt);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so the output
                // is always a whole number of 8-byte blocks: 20 input bytes become 24, which is 32
                // Base64 characters.
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateEncryptor(key, IV), System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Set by every Encrypt call from the key string passed in; empty until the first call.
        /// </summary>
        byte[] key = { };
        /// <summary>
        /// Initialization vector passed to CreateEncryptor on every Encrypt call.
        /// </summary>
        byte[] IV = { 0, 0, 0, 0, 0, 0, 0, 0 };
    }

}
