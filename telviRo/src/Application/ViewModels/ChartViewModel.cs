/*
 * Backs a chart window: it holds the sub-view models, commands and status flags the view binds to,
 * and works out which pages are visible and how strongly the chart is flagged as incomplete.
 * Validation rules and extra properties are registered as computed properties on the shared
 * Properties store, and UpdateHighlightProperties later reads those values back to set each page's
 * and the chart's highlight level of 0, 1 or 2. Page visibility is derived from the same table
 * rows, with page-level flags set before group-level ones. When the EKG monitor is ready, window
 * activation, minimizing and hiding start or stop listening for imports on this chart's PRID, and
 * import events drive the EKG progress properties until OnClosing detaches them. Printing, default
 * values and multi-select row saving go through the injected IChartService.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Controllers;
using telviRo.Application.Views.Interfaces;
using System.Windows.Forms;
using System.Collections;
using System.Windows;
using telviRo.Framework.Extensions;
using telviRo.Wrappers;
using System.Windows.Threading;
using System.Threading;
using evteZaEKGInterface;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Members that need the window's size, dispatcher or activation events reach it by casting
    /// View to Window.
    /// </summary>
    public class ChartViewModel : BaseViewModel<IChartView>
    {
        private ExtremitiesViewModel extremitiesView;
        private ChartPageViewModel model;
        private PatientChartLabsEnzymesViewModel patientChartLabsEnzymesView;
        private PatientChartLabsCoagulationViewModel patientChartLabsCoagulationView;
        private ProtocolControlViewModel protocolModel;
        private PatientChartMedsIVViewModel patientChartMedsIVView;
        private bool isToggleButtonForExpandCollapse;
        private IMessageBoxService messageBoxService;
        private ObservableCollection<PageGroup> pageGroups;
        private bool isContainingProtocol;
        private object currentView;
        private ActivityLogViewModel activityLogView;
        private NonPdfSignatureViewModel nonPdfSignatureView;
        private PdfSignatureViewModel pdfSignatureView;
        private SignatureViewModel signatureView;
        private PatientInformationViewModel patientInformationView;
        private PMHXMedsAllergyViewModel pMHXMedsAllergyView;
        private InjuryAssessmentViewModel injuryAssessmentView;
        private BillingInformationViewModel billingInformationView;
        private AutomatedCollisionViewModel automatedCollisionView;
        private FollowupViewModel followupView;
        private CCSCHPIViewModel ccschpiView;
        private SceneViewModel sceneView;
        private AcnUsedViewModel acnUsedView;
        private OtherPatientInfoViewModel otherPatientInfoView;
        private CrewViewModel crewView;
        private FluidsViewModel fluidsView;
        private ReferringReceivingViewModel referringReceivingView;
        private AssociatedPatientsViewModel associatedPatientsView;
        private DrainsTubesViewModel drainsTubesView;
        private ObstetricsViewModel obstetricsView;
        private SkinViewModel skinView;
        private string pageHeader;
        private bool isEnablePreviousPageNavigationButton;
        private bool isEnableNextPageNavigationButton;
        private bool isPageGroupChanged;
        private RecurringState protocolState;
        private string protocolStateAsString;
        private Chart selectedChart;
        private int isHighlight;
        private CBDefaultViewModel defaultCBView;
        private IChartService chartService;
        private bool isShowMainMenuTabHeader;
        private bool isIdle;
        private bool isUpdateCodeTable;
        private bool isShowChartUploadProgressBar;
        private bool isChartUploaded;
        private string isChartContent;
        private bool isChartUploadedByAdmin;
        private bool isShowYellow;
        private bool isShowRed;
        private bool isShowUpGreen;
        private bool isShowUpYellow;
        private bool isShowUpRed;
        private bool isShowPartialUploadProgress;
        private bool isShowGreen;
        private bool isFullChart;
        private bool isTemplateButtonVisible;
        private bool isTemplateHasFiles;
        private ObservableCollection<Chart> chartsCollections;
        private List<string> invokedPropertyNames;
        private bool isPartialUploadAllowed;
        private string statusMessage;
        private int progressValue;
        /// <summary>
        /// These are the reference design size: ScaleWidth and ScaleHeight divide the window's
        /// actual size by them, so a 1280×960 window gives 1.25 for both.
        /// </summary>
        private const double RequiredWidth = 1024.0;
        private const double RequiredHeight = 768.0;
        private TemplateListModel tenplateModel;
        private CBDefaultViewModel cbeModel;
        private LookupValue selectedTemplate;
        /// <summary>
        /// Because it is static, one lock is shared by every ChartViewModel, and it guards only
        /// reading and replacing the InvokedPropertyNames list reference, not changes made to the
        /// list's contents.
        /// </summary>
        private static readonly object InVokePropertyLock = new object();
        private bool isSignatureChecked;
        private bool isActivityChecked;
        /// <summary>
        /// Static re-entrancy counter for CanInvokeHighlight, shared by all instances and changed
        /// only through Interlocked.
        /// </summary>
        private static int invokeHighlightCounter = 0;
        /// <summary>
        /// Starts as a no-op, so Current_NeedToSelectCase can invoke it even before an owner
        /// assigns a real handler.
        /// </summary>
        public System.Action InvokeEkgCommand = () => { };
        /// <summary>
        /// Datapoint columns checked for page "4.3" in SetPageVisibilityPageLabel; that page is
        /// shown when at least one of them holds 1.
        /// </summary>
        private List<string> puplis_sensory_hidefields = new List<string> { "DP_PUPIL_SIZELIST", "DP_PUPIL_PICKLIST", "DP_PUPIL_COMMENTS", "DP_MOTOR_PICKLIST", "DP_MOTOR_COMMENTS", "DP_SENSORY_PICKLIST", "DP_SENSORY_COMMENTS" };
        private bool isImportDetected;
        private int isDownloadingCasePercentage;
        private List<EkgCaseModel> ekgCases;
        private string ekgProgessText;
        private bool isShowEkgProgressBar;
        private bool isUploadEnabled;

        /// <summary>
        /// Label text for the patient action; SetPageVisibility switches it between "No Patient"
        /// and "Add Patient" depending on whether PR_MAIN has a PTID.
        /// </summary>
        private string noPatient = "No Patient";

        private string noMessage = "No Message";
        private string fullChartText = string.Empty;

        #region Action's

        /// <summary>
        /// Each callback defaults to a no-op, so this class can call it whether or not the owner
        /// wired it; OnClosingModel, for example, runs on every OnClosing.
        /// </summary>
        internal System.Action UpdateCurrentViewForChartInCaseOfModeChange = () => { };
        internal System.Action OnClosingModel = () => { };
        internal System.Action<List<string>, TableRow> OnChangeHighlightProperty = (properties, updatedRow) => { };
        internal System.Action<List<string>, TableRow> OnPR_MAINUpdate = (properties, updatedRow) => { };
        internal System.Action<string, TableRow> UpdateDispatchTableColumnsData = (tableName, tableRow) => { };
        internal System.Action<decimal, decimal> UpdateParentPrid = (oldParentPrid, newParentPrid) => { };
        public System.Action UpdateProtocolLayoutOnResize = () => { };

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the services and creates empty collections so bindings and the highlight and
        /// default-value loops never start on null. IsPartialUploadAllowed is copied once from the
        /// global context, so later changes to the context flag are not picked up. EKG window and
        /// import handlers are attached only when the monitor is ready, and OnClosing removes the
        /// import handlers under the same check.
        /// </summary>
        public ChartViewModel(IChartView view, IChartService chartService, IMessageBoxService messageBoxService)
            : base(view)
        {
            this.chartService = chartService;
            this.messageBoxService = messageBoxService;
            this.pageGroups = new ObservableCollection<PageGroup>();
            this.model = new ChartPageViewModel();
            ChartsCollections = new ObservableCollection<Chart>();
            Templates = new ObservableCollection<LookupValue>();
            InvokedPropertyNames = new List<string>();
            EkgCases = new List<EkgCaseModel>();
            this.IsPartialUploadAllowed = FenveVoContext.Current.IsPartialUploadAllowed;
            this.ExtraProperties = new List<ExtraProperty>();
            this.DefaultValueColumns = new List<DefaultValueColumn>();

            // The window events decide when this chart listens for imports, while the import
            // events below only update the progress properties.
            if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
            {
                (this.View as Window).Activated += ChartViewModel_Activated;
                (this.View as Window).Deactivated += ChartViewModel_Deactivated;
                (this.View as Window).StateChanged += ChartViewModel_StateChanged;
                EKGMonitorImport.Current.ImportDetected += Current_ImportDetected;
                EKGMonitorImport.Current.DownloadingCase += Current_DownloadingCase;
                EKGMonitorImport.Current.DownloadingCaseProgress += Current_DownloadingCaseProgress;
                EKGMonitorImport.Current.DownloadingCaseComplete += Current_DownloadingCaseComplete;
                EKGMonitorImport.Current.ProcessingCase += Current_ProcessingCase;
                EKGMonitorImport.Current.ProcessingCaseProgress += Current_ProcessingCaseProgress;
                EKGMonitorImport.Current.ProcessingCaseComplete += Current_ProcessingCaseComplete;
                EKGMonitorImport.Current.NeedToSelectCase += Current_NeedToSelectCase;
            }
        }

        /// <summary>
        /// Minimizing stops listening only when the monitor is currently bound to this chart's
        /// PRID, so listening owned by another chart is left alone.
        /// </summary>
        private void ChartViewModel_StateChanged(object sender, EventArgs e)
        {
            if ((sender as Window).WindowState == WindowState.Minimized)
                if (FenveVoContext.Current.IsEKGMonitorReadyToUse && EKGMonitorImport.Current.CurrentPrid == this.ChartDetails.PRID)
                    EKGMonitorImport.Current.StopListeningForImport();
        }

        /// <summary>
        /// An import detection clears any progress display; the download and processing phases then
        /// each report a start, percentages and a completion, and a request to choose a case may
        /// follow.
        /// </summary>
        private void Current_ImportDetected()
        {
            IsImportDetected = true;
            EkgProgessText = string.Empty;
            IsShowEkgProgressBar = false;
        }

        /// <summary>
        /// Download start resets the percentage to 0; the same IsDownloadingCasePercentage property
        /// is reused for the processing phase.
        /// </summary>
        private void Current_DownloadingCase()
        {
            this.IsImportDetected = false;
            IsDownloadingCaseStarted = true;
            EkgProgessText = "Downloading ";
            IsShowEkgProgressBar = true;
            this.IsDownloadingCasePercentage = 0;
        }

        /// <summary>
        /// Text and bar visibility are set again on every progress tick, so the bar shows even if
        /// no start event preceded it.
        /// </summary>
        private void Current_DownloadingCaseProgress(int percent)
        {
            EkgProgessText = "Downloading ";
            IsShowEkgProgressBar = true;
            this.IsDownloadingCasePercentage = percent;
        }

        /// <summary>
        /// Completion pins the percentage at 100 and hides the bar; IsDownloadingCaseComplete is
        /// set here and is not cleared anywhere in this class.
        /// </summary>
        private void Current_DownloadingCaseComplete()
        {
            this.IsDownloadingCasePercentage = 100;
            IsDownloadingCaseComplete = true;
            EkgProgessText = string.Empty;
            IsShowEkgProgressBar = false;
        }

        /// <summary>
        /// Processing restarts the shared bar from 0, so after a download ends at 100 the display
        /// goes back to 0 with the text "Processing ".
        /// </summary>
        private void Current_ProcessingCase()
        {
            IsProcessingCaseStarted = true;
            EkgProgessText = "Processing ";
            IsShowEkgProgressBar = true;
            this.IsDownloadingCasePercentage = 0;
        }

        private void Current_ProcessingCaseProgress(int percent)
        {
            EkgProgessText = "Processing ";
            IsShowEkgProgressBar = true;
            this.IsDownloadingCasePercentage = percent;
        }

        private void Current_ProcessingCaseComplete()
        { 
            this.IsDownloadingCasePercentage = 100;
            IsProcessingCaseComplete = true;
            EkgProgessText = string.Empty;
            IsShowEkgProgressBar = false;
        }

        /// <summary>
        /// Blocks the thread that raised the event for two seconds and empties EkgCases. It then
        /// runs InvokeEkgCommand synchronously on the window's dispatcher at Render priority, so
        /// the command executes on the UI thread and this handler returns only after it finishes.
        /// </summary>
        private void Current_NeedToSelectCase()
        {
            IsNeedToSelectCase = true;
            Thread.Sleep(2000);
            EkgCases = new List<EkgCaseModel>();
            (this.View as Window).Dispatcher.Invoke(DispatcherPriority.Render, new System.Action(() =>
                {
                    InvokeEkgCommand();
                }));
        }

        /// <summary>
        /// Handles the Deactivated event of the ChartWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ChartViewModel_Deactivated(object sender, EventArgs e)
        {
            // Listening stops only when focus moves to a window whose Name is not "ChartWindow";
            // when a chart window gains focus, its own Activated handler rebinds the monitor to
            // that chart's PRID.
            try
            {
                if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
                    if (!FenveVoContext.Current.ActiveWindow.Name.Equals("ChartWindow"))
                    {
                        EKGMonitorImport.Current.StopListeningForImport();
                        this.IsShowEkgProgressBar = false;
                    }
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException raised while checking the active window still ends
                // with listening stopped.
                EKGMonitorImport.Current.StopListeningForImport();
            }
        }

        /// <summary>
        /// Handles the Activated event of the ChartWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ChartViewModel_Activated(object sender, EventArgs e)
        {
            // Starts listening for this chart's PRID unless the monitor is already bound to it, so
            // re-activating the same window does not restart the listener.
            try
            {
                if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
                    if (EKGMonitorImport.Current.CurrentPrid != this.ChartDetails.PRID)
                        EKGMonitorImport.Current.ListenForImport((int)this.ChartDetails.PRID);
            }
            catch (MonitorListenException ex)
            {
                // A failure to listen is logged and shown as an information box instead of being
                // propagated to the window event.
                new Framework.FileLogger().LogApplicationError(ex);
                messageBoxService.ShowOk("EKG Import", ex.Message, CustomDialogIcon.Information);
            }
        }

        #endregion Constructor

        #region Properties Region

        /// <summary>
        /// Gets the actual height.
        /// </summary>
        public double ActualHeight
        {
            // Returns 0 when the view is not a Window, which makes both scale factors 0 as well.
            get { var window = this.View as Window; return window != null ? window.ActualHeight : 0; }
        }

        /// <summary>
        /// Gets the actual width.
        /// </summary>
        public double ActualWidth
        {
            get { var window = this.View as Window; return window != null ? window.ActualWidth : 0; }
        }

        /// <summary>
        /// Gets the height of the scale.
        /// </summary>
        /// <value>
        /// The height of the scale.
        /// </value>
        public double ScaleHeight
        {
            // For example, an ActualHeight of 384 gives 384 / 768 = 0.5.
            get { return ActualHeight / ChartViewModel.RequiredHeight; }
        }

        /// <summary>
        /// Gets the width of the scale.
        /// </summary>
        /// <value>
        /// The width of the scale.
        /// </value>
        public double ScaleWidth
        {
            get { return ActualWidth / ChartViewModel.RequiredWidth; }
        }
        /// <summary>
        /// Gets or sets the page group which will be currently displayed.
        /// </summary>
        /// <value>
        /// The current page group.
        /// </value>
        public string CurrentPageGroup { get; set; }

        /// <summary>
        /// Most setters below raise PropertyChanged with a hard-coded name string, so renaming a
        /// property also means changing that string.
        /// </summary>
        public string StatusMessage
        {
            get { return statusMessage; }
            set { statusMessage = value; RaisePropertyChanged("StatusMessage"); }
        }

        public int ProgressValue
        {
            get { return progressValue; }
            set { progressValue = value; RaisePropertyChanged("ProgressValue"); }
        }

        /// <summary>
        /// Setting IsIdle raises no change notification, so bindings see a new value only when they
        /// read it again.
        /// </summary>
        public bool IsIdle
        {
            get { return isIdle; }
            set { isIdle = value; }
        }

        public bool IsPartialUploadAllowed
        {
            get { return isPartialUploadAllowed; }
            set { isPartialUploadAllowed = value; RaisePropertyChanged("IsPartialUploadAllowed"); }
        }

        public bool IsShowPartialUploadProgess
        {
            get { return isShowPartialUploadProgress; }
            set { isShowPartialUploadProgress = value; RaisePropertyChanged("IsShowPartialUploadProgess"); }
        }

        public bool IsShowMainMenuTabHeader
        {
            get { return isShowMainMenuTabHeader; }
            set { isShowMainMenuTabHeader = value; RaisePropertyChanged("IsShowMainMenuTabHeader"); }
        }

        public bool IsStopRaiseExpanderEvent { get; set; }

        public bool IsContainingProtocol
        {
            get { return this.isContainingProtocol; }

            set { this.isContainingProtocol = value; RaisePropertyChanged("IsContainingProtocol"); }
        }
        /// <summary>
        /// Gets or sets the invoked property names.
        /// </summary>
        /// <value>
        /// The invoked property names.
        /// </value>
        internal List<string> InvokedPropertyNames
        {
            get { lock (InVokePropertyLock) { return this.invokedPropertyNames; } }
            set { lock (InVokePropertyLock) { this.invokedPropertyNames = value; } }
        }

        /// <summary>
        /// The three IsShowUp flags are independent of the IsShowGreen, IsShowYellow and IsShowRed
        /// trio; ConnectivityStatusMonitor never touches them.
        /// </summary>
        public bool IsShowUpGreen
        {
            get { return isShowUpGreen; }
            set
            {
                isShowUpGreen = value;
                RaisePropertyChanged("IsShowUpGreen");
            }
        }

        public bool IsShowUpRed
        {
            get { return isShowUpRed; }
            set
            {
                isShowUpRed = value;
                RaisePropertyChanged("IsShowUpRed");
            }
        }

        public bool IsShowUpYellow
        {
            get { return isShowUpYellow; }
            set
            {
                isShowUpYellow = value;
                RaisePropertyChanged("IsShowUpYellow");
            }
        }

        /// <summary>
        /// ConnectivityStatusMonitor sets IsShowGreen, IsShowYellow and IsShowRed together, so that
        /// exactly one of them is true after each check.
        /// </summary>
        public bool IsShowYellow
        {
            get { return isShowYellow; }
            set
            {
                isShowYellow = value;
                RaisePropertyChanged("IsShowYellow");
            }
        }

        public bool IsShowRed
        {
            get { return isShowRed; }
            set
            {
                isShowRed = value;
                RaisePropertyChanged("IsShowRed");
            }
        }

        public bool IsShowGreen
        {
            get { return isShowGreen; }
            set
            {
                isShowGreen = value;
                RaisePropertyChanged("IsShowGreen");
            }
        }

        public string PageHeader
        {
            get { return pageHeader; }
            set { pageHeader = value; RaisePropertyChanged("PageHeader"); }
        }

        public bool IsEnablePreviousPageNavigationButton
        {
            get { return isEnablePreviousPageNavigationButton; }
            set { isEnablePreviousPageNavigationButton = value; RaisePropertyChanged("IsEnablePreviousPageNavigationButton"); }
        }

        /// <summary>
        /// Like IsIdle, IsPageGroupChanged raises no change notification.
        /// </summary>
        public bool IsPageGroupChanged
        {
            get { return isPageGroupChanged; }
            set { isPageGroupChanged = value; }
        }

        public bool IsEnableNextPageNavigationButton
        {
            get { return isEnableNextPageNavigationButton; }
            set { isEnableNextPageNavigationButton = value; RaisePropertyChanged("IsEnableNextPageNavigationButton"); }
        }

        /// <summary>
        /// Gets or sets the page groups.
        /// </summary>
        /// <value>
        /// The page groups.
        /// </value>
        public ObservableCollection<PageGroup> PageGroups { get { return pageGroups; } set { pageGroups = value; RaisePropertyChanged("PageGroups"); } }

        /// <summary>
        /// Gets or sets the full chart page groups.
        /// </summary>
        /// <value>
        /// The full chart page groups.
        /// </value>
        public ObservableCollection<PageGroup> FullChartPageGroups { get; set; }

        /// <summary>
        /// Gets or sets the template page groups.
        /// </summary>
        /// <value>
        /// The template page groups.
        /// </value>
        public ObservableCollection<PageGroup> TemplatePageGroups { get; set; }
        /// <summary>
        /// Gets or sets the current view.
        /// </summary>
        /// <value>
        /// The current view.
        /// </value>
        public object CurrentView
        {
            get { return currentView; }
            set { currentView = value; RaisePropertyChanged("CurrentView"); }
        }

        /// <summary>
        /// Gets or sets the activity log view.
        /// </summary>
        /// <value>
        /// The activity log view.
        /// </value>
        public ActivityLogViewModel ActivityLogView
        {
            get { return this.activityLogView; }
            set { this.activityLogView = value; RaisePropertyChanged("ActivityLogView"); }
        }

        /// <summary>
        /// Gets or sets the non PDF signature view.
        /// </summary>
        /// <value>
        /// The non PDF signature view.
        /// </value>
        public NonPdfSignatureViewModel NonPdfSignatureView
        {
            get { return nonPdfSignatureView; }
            set { nonPdfSignatureView = value; RaisePropertyChanged("NonPdfSignatureView"); }
        }

        /// <summary>
        /// Gets or sets the PDF signature view.
        /// </summary>
        /// <value>
        /// The PDF signature view.
        /// </value>
        public PdfSignatureViewModel PdfSignatureView
        {
            get { return pdfSignatureView; }
            set { pdfSignatureView = value; RaisePropertyChanged("PdfSignatureView"); }
        }

        /// <summary>
        /// Gets or sets the signature view.
        /// </summary>
        /// <value>
        /// The signature view.
        /// </value>
        public SignatureViewModel SignatureView
        {
            get { return signatureView; }
            set { signatureView = value; RaisePropertyChanged("SignatureView"); }
        }

        /// <summary>
        /// Gets or sets the patient information view.
        /// </summary>
        /// <value>
        /// The patient information view.
        /// </value>
        public PatientInformationViewModel PatientInformationView
        {
            get { return patientInformationView; }
            set { patientInformationView = value; RaisePropertyChanged("PatientInformationView"); }
        }

        /// <summary>
        /// Gets or sets the PMH x medication allergy view.
        /// </summary>
        /// <value>
        /// The PMH x medication allergy view.
        /// </value>
        public PMHXMedsAllergyViewModel PMHXMedsAllergyView
        {
            get { return pMHXMedsAllergyView; }
            set { pMHXMedsAllergyView = value; RaisePropertyChanged("PMHXMedsAllergyView"); }
        }

        /// <summary>
        /// Gets or sets the injury assessment view.
        /// </summary>
        /// <value>
        /// The injury assessment view.
        /// </value>
        public InjuryAssessmentViewModel InjuryAssessmentView
        {
            get { return injuryAssessmentView; }
            set { injuryAssessmentView = value; RaisePropertyChanged("InjuryAssessmentView"); }
        }

        /// <summary>
        /// Gets or sets the billing information view.
        /// </summary>
        /// <value>
        /// The billing information view.
        /// </value>
        public BillingInformationViewModel BillingInformationView
        {
            get { return billingInformationView; }
            set { billingInformationView = value; RaisePropertyChanged("BillingInformationView"); }
        }

        /// <summary>
        /// Gets or sets the automated collision view.
        /// </summary>
        /// <value>
        /// The automated collision view.
        /// </value>
        public AutomatedCollisionViewModel AutomatedCollisionView
        {
            get { return automatedCollisionView; }
            set { automatedCollisionView = value; RaisePropertyChanged("AutomatedCollisionView"); }
        }

        /// <summary>
        /// Gets or sets the follow up view.
        /// </summary>
        /// <value>
        /// The follow up view.
        /// </value>
        public FollowupViewModel FollowupView
        {
            get { return followupView; }
            set { followupView = value; RaisePropertyChanged("FollowupView"); }
        }

        /// <summary>
        /// Gets or sets the CCSCHPI view.
        /// </summary>
        /// <value>
        /// The CCSCHPI view.
        /// </value>
        public CCSCHPIViewModel CCSCHPIView
        {
            get { return ccschpiView; }
            set { ccschpiView = value; RaisePropertyChanged("CCSCHPIView"); }
        }

        /// <summary>
        /// Gets or sets the scene view.
        /// </summary>
        /// <value>
        /// The scene view.
        /// </value>
        public SceneViewModel SceneView
        {
            get { return sceneView; }
            set { sceneView = value; RaisePropertyChanged("SceneView"); }
        }

        /// <summary>
        /// Gets or sets the acn used view.
        /// </summary>
        /// <value>
        /// The acn used view.
        /// </value>
        public AcnUsedViewModel AcnUsedView
        {
            get { return acnUsedView; }
            set { acnUsedView = value; RaisePropertyChanged("AcnUsedView"); }
        }

        /// <summary>
        /// Gets or sets the other patient information view.
        /// </summary>
        /// <value>
        /// The other patient information view.
        /// </value>
        public OtherPatientInfoViewModel OtherPatientInfoView
        {
            get { return otherPatientInfoView; }
            set { otherPatientInfoView = value; RaisePropertyChanged("OtherPatientInfoView"); }
        }

        /// <summary>
        /// Gets or sets the crew view.
        /// </summary>
        /// <value>
        /// The crew view.
        /// </value>
        public CrewViewModel CrewView
        {
            get { return crewView; }
            set { crewView = value; RaisePropertyChanged("CrewView"); }
        }

        /// <summary>
        /// Gets or sets the fluids view.
        /// </summary>
        /// <value>
        /// The fluids view.
        /// </value>
        public FluidsViewModel FluidsView
        {
            get { return fluidsView; }
            set { fluidsView = value; RaisePropertyChanged("FluidsView"); }
        }

        /// <summary>
        /// Gets or sets the referring receiving view.
        /// </summary>
        /// <value>
        /// The referring receiving view.
        /// </value>
        public ReferringReceivingViewModel ReferringReceivingView
        {
            get { return referringReceivingView; }
            set { referringReceivingView = value; RaisePropertyChanged("ReferringReceivingView"); }
        }
        /// <summary>
        /// Gets or sets the associated patients view.
        /// </summary>
        /// <value>
        /// The associated patients view.
        /// </value>
        public AssociatedPatientsViewModel AssociatedPatientsView
        {
            get { return associatedPatientsView; }
            set { associatedPatientsView = value; RaisePropertyChanged("AssociatedPatientsView"); }
        }

        /// <summary>
        /// Gets or sets the drains tubes view.
        /// </summary>
        /// <value>
        /// The drains tubes view.
        /// </value>
        public DrainsTubesViewModel DrainsTubesView
        {
            get { return drainsTubesView; }
            set { drainsTubesView = value; RaisePropertyChanged("DrainsTubesView"); }
        }
        /// <summary>
        /// Gets or sets the obstetrics view.
        /// </summary>
        /// <value>
        /// The obstetrics view.
        /// </value>
        public ObstetricsViewModel ObstetricsView
        {
            get { return obstetricsView; }
            set { obstetricsView = value; RaisePropertyChanged("ObstetricsView"); }
        }
        /// <summary>
        /// Gets or sets the skin view.
        /// </summary>
        /// <value>
        /// The skin view.
        /// </value>
        public SkinViewModel SkinView
        {
            get { return skinView; }
            set { skinView = value; RaisePropertyChanged("SkinView"); }
        }

        /// <summary>
        /// Gets or sets the extremities view.
        /// </summary>
        /// <value>
        /// The extremities view.
        /// </value>
        public ExtremitiesViewModel ExtremitiesView
        {
            get { return extremitiesView; }
            set { extremitiesView = value; RaisePropertyChanged("ExtremitiesView"); }
        }

        /// <summary>
        /// Gets or sets the patient chart labs enzymes view.
        /// </summary>
        /// <value>
        /// The patient chart labs enzymes view.
        /// </value>
        public PatientChartLabsEnzymesViewModel PatientChartLabsEnzymesView
        {
            get { return this.patientChartLabsEnzymesView; }
            set { this.patientChartLabsEnzymesView = value; RaisePropertyChanged("PatientChartLabsEnzymesView"); }
        }

        /// <summary>
        /// Gets or sets the patient chart labs coagulation view.
        /// </summary>
        /// <value>
        /// The patient chart labs coagulation view.
        /// </value>
        public PatientChartLabsCoagulationViewModel PatientChartLabsCoagulationView
        {
            get { return this.patientChartLabsCoagulationView; }
            set { this.patientChartLabsCoagulationView = value; RaisePropertyChanged("PatientChartLabsCoagulationView"); }
        }

        /// <summary>
        /// Gets or sets the patient chart medication iv view.
        /// </summary>
        /// <value>
        /// The patient chart medication iv view.
        /// </value>
        public PatientChartMedsIVViewModel PatientChartMedsIVView
        {
            get { return this.patientChartMedsIVView; }
            set { this.patientChartMedsIVView = value; RaisePropertyChanged("PatientChartMedsIVView"); }
        }

        public CBDefaultViewModel CBDefaultViewModel
        {
            get { return this.defaultCBView; }
            set { defaultCBView = value; RaisePropertyChanged("CBDefaultViewModel"); }
        }

        /// <summary>
        /// Gets or sets the tenplate model.
        /// </summary>
        /// <value>
        /// The tenplate model.
        /// </value>
        public TemplateListModel TemplateModel
        {
            get { return this.tenplateModel; }
            set { this.tenplateModel = value; RaisePropertyChanged("TemplateModel"); }
        }

        public ICommand ShowDataValidationSummary { get; set; }

        public ICommand UploadChartCommand { get; set; }

        /// <summary>
        /// Gets or sets the upload partial chart command.
        /// </summary>
        /// <value>
        /// The upload partial chart command.
        /// </value>
        public ICommand UploadPartialChartCommand { get; set; }

        /// <summary>
        /// Gets or sets the print chart command.
        /// </summary>
        /// <value>
        /// The print chart command.
        /// </value>
        public ICommand PrintChartCommand { get; set; }

        public ICommand ShowToolboxCommand { get; set; }

        public ICommand ShowDocumentsCommand { get; set; }

        public ICommand NoPatientCommand { get; set; }
        public ICommand NoMessageCommand { get; set; }
        /// <summary>
        /// Gets or sets the new chart command.
        /// </summary>
        /// <value>
        /// The new chart command.
        /// </value>
        public ICommand NewChartCommand { get; set; }

        public ICommand ShowVitalCommand { get; set; }

        /// <summary>
        /// Gets or sets the select full chart command.
        /// </summary>
        /// <value>
        /// The select full chart command.
        /// </value>
        public ICommand SelectFullChartCommand { get; set; }

        /// <summary>
        /// Gets or sets the select template command.
        /// </summary>
        /// <value>
        /// The select template command.
        /// </value>
        public ICommand SelectTemplateCommand { get; set; }

        /// <summary>
        /// Gets or sets the change section command.
        /// </summary>
        /// <value>
        /// The change section command.
        /// </value>
        public ICommand ChangeSectionCommand { get; set; }

        public ICommand ShowActivityLogViewCommand { get; set; }

        public ICommand ShowSignatureViewCommand { get; set; }

        public ICommand ShowTimesViewCommand { get; set; }

        public ICommand ShowVitalsActivityCommand { get; set; }

        public ICommand ShowQuickActionsCommand { get; set; }

        public ICommand ShowKeyboardCommand { get; set; }

        public ICommand ShowNotepadCommand { get; set; }

        public ICommand ShowAttachmentsCommand { get; set; }

        public ICommand ShowPreviousPageCommand { get; set; }

        public ICommand ShowNextPageCommand { get; set; }

        public ICommand ShowProtocol { get; set; }
        public ICommand ShowCBDefault { get; set; }

        /// <summary>
        /// Gets or sets the on page group selection.
        /// </summary>
        /// <value>
        /// The on page group selection.
        /// </value>
        public Action<PageGroup> OnPageGroupSelection { get; set; }

        /// <summary>
        /// Gets or sets the tab click command.
        /// </summary>
        /// <value>
        /// The tab click command.
        /// </value>
        public ICommand TabClickCommand { get; set; }

        /// <summary>
        /// Gets or sets the template click command.
        /// </summary>
        /// <value>
        /// The template click command.
        /// </value>
        public ICommand TemplateClickCommand { get; set; }

        public ICommand ExpandCollapseCommand { get; set; }

        public ICommand ShowERMessage { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public ChartPageViewModel Model
        {
            get { return model; }
            set { model = value; RaisePropertyChanged("Model"); }
        }

        /// <summary>
        /// Gets or sets the protocol model.
        /// </summary>
        /// <value>
        /// The protocol model.
        /// </value>
        public ProtocolControlViewModel ProtocolModel
        {
            get { return this.protocolModel; }

            set { this.protocolModel = value; RaisePropertyChanged("ProtocolModel"); }
        }

        public RecurringState ProtocolState
        {
            get { return this.protocolState; }

            // The string form is updated before ProtocolState is raised, so handlers of that
            // notification already see the matching ProtocolStateAsString.
            set { this.protocolState = value; this.ProtocolStateAsString = this.protocolState.ToSafeString(); RaisePropertyChanged("ProtocolState"); }
        }

        public string ProtocolStateAsString
        {
            get
            {
                return this.protocolStateAsString;
            }

            set
            {
                this.protocolStateAsString = value;
                RaisePropertyChanged("ProtocolStateAsString");
            }
        }

        public string NoPatientContent
        {
            get
            {
                return this.noPatient;
            }

            set
            {
                this.noPatient = value;
                RaisePropertyChanged("NoPatientContent");
            }
        }

        public string NoMessage
        {
            get
            {
                return this.noMessage;
            }

            set
            {
                this.noMessage = value;
                RaisePropertyChanged("NoMessage");
            }
        }

        /// <summary>
        /// Gets or sets the charts collections.
        /// </summary>
        /// <value>
        /// The charts collections.
        /// </value>
        public ObservableCollection<Chart> ChartsCollections
        {
            get
            {
                return this.chartsCollections;
            }

            set
            {
                this.chartsCollections = value;
                RaisePropertyChanged("ChartsCollections");
            }
        }

        /// <summary>
        /// Gets or sets the selected chart.
        /// </summary>
        /// <value>
        /// The selected chart.
        /// </value>
        public Chart SelectedChart
        {
            get
            {
                return this.selectedChart;
            }
            // Raising before FocusChart lets bindings see the user's pick. FocusChart may then
            // activate the chosen chart's window and assign OwnChartItem back through this setter;
            // that second pass stops because the selection then matches the own chart.
            set
            {
                this.selectedChart = value;
                RaisePropertyChanged("SelectedChart");
                this.FocusChart();
            }
        }

        /// <summary>
        /// The chart this window belongs to; FocusChart always returns the selection to it.
        /// </summary>
        public Chart OwnChartItem { get; set; }

        /// <summary>
        /// While set, FocusChart does nothing, so the selection can change without switching
        /// windows.
        /// </summary>
        public bool IsStopListener { get; set; }

        public CBDefaultViewModel CBModel
        {
            get { return this.cbeModel; }
            set { this.cbeModel = value; RaisePropertyChanged("CBModel"); }
        }

        /// <summary>
        /// Holds the highest highlight level among visible pages: 0 for none, 1 from a rule with
        /// ActionOnFail "W", 2 from "R". PrintChart asks for confirmation at 2, and OnClosing
        /// stores the value in ChartsPrintUploadStatus.
        /// </summary>
        public int IsHighlight
        {
            get { return this.isHighlight; }
            set { isHighlight = value; RaisePropertyChanged("IsHighlight"); }
        }

        public bool IsToggleButtonForExpandCollapse
        {
            get
            {
                return this.isToggleButtonForExpandCollapse;
            }

            set { this.isToggleButtonForExpandCollapse = value; RaisePropertyChanged("IsToggleButtonForExpandCollapse"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is full chart selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is full chart selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsFullChart
        {
            get { return this.isFullChart; }
            set { this.isFullChart = value; RaisePropertyChanged("IsFullChart"); }
        }
        public LookupValue SelectedTemplate
        {
            get { return this.selectedTemplate; }
            set
            {
                this.selectedTemplate = value;
                RaisePropertyChanged("SelectedTemplate");
                // The field is written directly and IsTemplateButtonVisible is raised by hand, so
                // the template button is visible exactly when a template is selected.
                this.isTemplateButtonVisible = this.SelectedTemplate != null ? true : false;
                RaisePropertyChanged("IsTemplateButtonVisible");
            }
        }

        public ObservableCollection<LookupValue> Templates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is template button visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is template button visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemplateButtonVisible
        {
            get { return this.isTemplateButtonVisible; }
            set { this.isTemplateButtonVisible = value; RaisePropertyChanged("IsTemplateButtonVisible"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is template has files.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is template has files; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemplateHasFiles
        {
            get { return this.isTemplateHasFiles; }
            set { this.isTemplateHasFiles = value; RaisePropertyChanged("IsTemplateHasFiles"); }
        }

        public string FullChartText
        {
            get
            {
                return this.fullChartText;
            }

            set
            {
                this.fullChartText = value;
                RaisePropertyChanged("FullChartText");
            }
        }

        /// <summary>
        /// Gets or sets another popup window from chart.
        /// </summary>
        /// <value>
        /// Another popup window from chart.
        /// </value>
        public object AnotherPopupWindowFromChart { get; set; }

        /// <summary>
        /// Gets or sets the data validation rules.
        /// </summary>
        /// <value>
        /// The data validation rules.
        /// </value>
        public IEnumerable<DataValidationRuleModel> DataValidationRules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new chart.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new chart; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewChart { get; set; }

        /// <summary>
        /// Gets or sets the chart details.
        /// </summary>
        /// <value>
        /// The chart details.
        /// </value>
        public ChartDetails ChartDetails { get; set; }

        /// <summary>
        /// Both lists start empty in the constructor; AddExtraPropertyForValidation and
        /// SetDefaultValuesInThread iterate them.
        /// </summary>
        public IEnumerable<ExtraProperty> ExtraProperties { get; set; }

        public IEnumerable<DefaultValueColumn> DefaultValueColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is signature checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is signature checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsSignatureChecked
        {
            get { return this.isSignatureChecked; }
            set { this.isSignatureChecked = value; RaisePropertyChanged("IsSignatureChecked"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is activity checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is activity checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsActivityChecked
        {
            get { return this.isActivityChecked; }
            set { this.isActivityChecked = value; RaisePropertyChanged("IsActivityChecked"); }
        }

        /// <summary>
        /// Gets or sets the EKG command.
        /// </summary>
        /// <value>The EKG command.</value>
        public RelayCommand<object> EkgCommand { get; set; }
        public RelayCommand<object> UpdateCadCommand { get; set; }

        public bool IsImportDetected
        {
            get { return this.isImportDetected; }
            set { this.isImportDetected = value; RaisePropertyChanged("IsImportDetected"); }
        }

        /// <summary>
        /// Serves both the download and the processing phase: it is reset to 0 at each phase start
        /// and set to 100 at each completion.
        /// </summary>
        public int IsDownloadingCasePercentage
        {
            get { return this.isDownloadingCasePercentage; }
            set { this.isDownloadingCasePercentage = value; RaisePropertyChanged("IsDownloadingCasePercentage"); }
        }

        public List<EkgCaseModel> EkgCases
        {
            get { return this.ekgCases; }
            set
            {
                this.ekgCases = value;
                RaisePropertyChanged("EkgCases");
            }
        }

        public string EkgProgessText
        {
            get { return this.ekgProgessText; }
            set { this.ekgProgessText = value; RaisePropertyChanged("EkgProgessText"); }
        }

        public bool IsShowEkgProgressBar
        {
            get { return this.isShowEkgProgressBar; }
            set { this.isShowEkgProgressBar = value; RaisePropertyChanged("IsShowEkgProgressBar"); }
        }

        /// <summary>
        /// Inverse of IsShowEkgProgressBar, read from the same field.
        /// </summary>
        public bool IsNotShowEkgProgressBar
        {
            get { return !this.isShowEkgProgressBar; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is show chart upload progress bar.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is show chart upload progress bar; otherwise, <c>false</c>.
        /// </value>
        public bool IsShowChartUploadProgressBar
        {
            get { return this.isShowChartUploadProgressBar; }
            set { this.isShowChartUploadProgressBar = value; RaisePropertyChanged("IsShowChartUploadProgressBar"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is chart uploaded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is chart uploaded; otherwise, <c>false</c>.
        /// </value>
        public bool IsChartUploaded
        {
            get { return isChartUploaded; }
            set { this.isChartUploaded = value; RaisePropertyChanged("IsChartUploaded"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is chart uploaded by admin.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is chart uploaded by admin; otherwise, <c>false</c>.
        /// </value>
        public bool IsChartUploadedByAdmin
        {
            get { return isChartUploadedByAdmin; }
            set { this.isChartUploadedByAdmin = value; RaisePropertyChanged("IsChartUploadedByAdmin"); }
        }

        /// <summary>
        /// Gets or sets the chart content.
        /// </summary>
        /// <value>The chart content.</value>
        public string IsChartContent
        {
            get { return this.isChartContent; }
            set { this.isChartContent = value; RaisePropertyChanged("IsChartContent"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the code table is updated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the code table is updated; otherwise, <c>false</c>.
        /// </value>
        public bool UpdateCodeTable
        {
            get { return isUpdateCodeTable; }
            set { isUpdateCodeTable = value; RaisePropertyChanged("UpdateCodeTable"); }
        }

        /// <summary>
        /// These EKG step flags are set to true by the import handlers and are never reset within
        /// this class.
        /// </summary>
        public bool IsDownloadingCaseStarted { get; set; }

        public bool IsDownloadingCaseComplete { get; set; }

        public bool IsProcessingCaseStarted { get; set; }

        public int IsProcessingCasePercentage { get; set; }

        public bool IsProcessingCaseComplete { get; set; }

        public bool IsNeedToSelectCase { get; set; }

        public List<EKGCase> EKGInterfaceCases { get; set; }

        public List<EKGEvent> EKGInterfaceEvents { get; set; }

        public List<EKGReport> EKGInterfaceReports { get; set; }

        public EKGCase SelectedEKGInterfaceCase { get; set; }

        public EKGEvent SelectedEKGInterfaceEvent { get; set; }

        public EKGReport SelectedEKGInterfaceReport { get; set; }

        public LookupValue LastQuickSelection { get; set; }
        #endregion Properties Region
        /// <summary>
        /// Saves this chart's last highlight level into ChartsPrintUploadStatus, keyed by the
        /// integer form of the value registered for this view model. It then removes that
        /// registration, so FocusChart and PrintChart no longer find this view model. The EKG
        /// listener is stopped only if it is bound to this PRID, and every import handler attached
        /// in the constructor is removed from EKGMonitorImport.Current.
        /// </summary>
        protected override bool OnClosing()
        {
            if (FenveVoContext.Current.ChartViewModels.ContainsKey(this))
            {
                FenveVoContext.Current.ChartsPrintUploadStatus[Convert.ToInt32(FenveVoContext.Current.ChartViewModels[this])] = this.IsHighlight;

                FenveVoContext.Current.ChartViewModels.Remove(this);
            }
            this.OnClosingModel();
            if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
            {
                if (EKGMonitorImport.Current.CurrentPrid == this.ChartDetails.PRID)
                    EKGMonitorImport.Current.StopListeningForImport();
                EKGMonitorImport.Current.ImportDetected -= Current_ImportDetected;
                EKGMonitorImport.Current.DownloadingCase -= Current_DownloadingCase;
                EKGMonitorImport.Current.DownloadingCaseProgress -= Current_DownloadingCaseProgress;
                EKGMonitorImport.Current.DownloadingCaseComplete -= Current_DownloadingCaseComplete;
                EKGMonitorImport.Current.ProcessingCase -= Current_ProcessingCase;
                EKGMonitorImport.Current.ProcessingCaseProgress -= Current_ProcessingCaseProgress;
                EKGMonitorImport.Current.ProcessingCaseComplete -= Current_ProcessingCaseComplete;
                EKGMonitorImport.Current.NeedToSelectCase -= Current_NeedToSelectCase;
            }
            return true;
        }

        /// <summary>
        /// Focuses the chart.
        /// </summary>
        private void FocusChart()
        {
            // Nothing happens while IsStopListener is set or before OwnChartItem is known.
            if (this.IsStopListener || this.OwnChartItem == null)
                return;

            // When a different chart is chosen, the view model whose registered value matches that
            // chart id is looked up. With no match, FirstOrDefault returns a default pair whose
            // null key makes selectedChartView null, so no window is activated.
            if (this.SelectedChart != null && !this.SelectedChart.ChartId.Compare(this.OwnChartItem.ChartId))
            {
                var selectedChartView = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(this.SelectedChart.ChartId)).FirstOrDefault().Key as ChartViewModel;
                if (selectedChartView != null)
                {
                    selectedChartView.ActivateWindow();
                }

                // Resets this window's selection to its own chart, so each chart window's picker
                // keeps showing that window's chart after switching to another.
                this.SelectedChart = this.OwnChartItem;
            }
        }

        /// <summary>
        /// Can invoke highlight.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        /// <returns>Whether we can invoke highlight or not</returns>
        internal bool CanInvokeHighlight(object sender, System.ComponentModel.PropertyChangedEventArgs args, List<string> properties)
        {
            // Decides whether a property change on a table row should trigger a highlight refresh,
            // and gathers into properties the ids of validation rules and the names of extra
            // properties that read the changed column. Only the outermost call does this work: a
            // call arriving while another is in progress, on any thread or re-entrantly, gets 2
            // from the increment and returns false. The finally block decrements on every call, so
            // the counter returns to 0.
            try
            {
                if (Interlocked.Increment(ref invokeHighlightCounter) == 1)
                {
                    // A null list is replaced only locally, so names gathered in that case are not
                    // visible to the caller.
                    if (properties == null)
                        properties = new List<string>();
                    var finalResult = true;
                    var tableName = (sender as TableRow).TableName;
                    // Changes to PRID or PTID, or a missing PageGroups, still gather names but
                    // make the result false.
                    if (args == null
                      || args.PropertyName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase)
                      || args.PropertyName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase)
                      || this.PageGroups == null)
                        finalResult = false;

                    // A rule is collected when the changed column is its action-required field or
                    // one of its criteria fields; the Contains checks keep each rule id only once.
                    FenveVoContext.Current.ValidationRules.ForEach(r =>
                    {
                        if (r.ActionRequiredField.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)
                          && r.ActionRequiredField.ColumnName.Equals(args.PropertyName, StringComparison.InvariantCultureIgnoreCase) && !properties.Contains(r.RuleId))
                            properties.Add(r.RuleId);

                        else if (r.RulesCriteriaFields.Where(c => c.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase) && c.ColumnName.Equals(args.PropertyName, StringComparison.InvariantCultureIgnoreCase)).Count() > 0 && !properties.Contains(r.RuleId))
                            properties.Add(r.RuleId);
                    });

                    ExtraProperties.ForEach(p =>
                    {
                        if (p.CriteriaColumns.Where(c => c.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase) && c.ColumnName.Equals(args.PropertyName, StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                            properties.Add(p.Name);
                    });

                    // For example, a change to a column that no rule or extra property reads
                    // leaves properties empty and returns false.
                    return finalResult && properties.Count > 0;
                }
            }
            finally
            {
                Interlocked.Decrement(ref invokeHighlightCounter);
            }

            return false;
        }
        #region Chart Methods

        /// <summary>
        /// Gets or sets a value indicating whether this instance is chart uploading.
        /// </summary>
        /// <value><c>true</c> if this instance is chart uploading; otherwise, <c>false</c>.</value>
        public bool IsChartUploading
        {
            // Backed by isUploadEnabled; PrintChart sets it on the other open charts while
            // printing.
            get { return isUploadEnabled; }
            set { isUploadEnabled = value; RaisePropertyChanged("IsChartUploading"); }
        }

        /// <summary>
        /// Shows the hide.
        /// </summary>
        /// <param name="isShow">if set to <c>true</c> [is show].</param>
        internal void ShowHide(bool isShow)
        {
            // Calls from a non-UI thread are marshalled synchronously onto the window's
            // dispatcher. Both branches do the same thing: show the view, or hide it and stop EKG
            // listening when the monitor is bound to this PRID, as minimizing does.
            if (this.IsInvokeRequired)
            {
                (this.View as Window).Dispatcher.Invoke(DispatcherPriority.Render, new System.Action(() =>
                {
                    if (isShow)
                    {
                        this.View.Show();
                    }
                    else
                    {
                        this.View.Hide();
                        if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
                            if (EKGMonitorImport.Current.CurrentPrid == this.ChartDetails.PRID)
                                EKGMonitorImport.Current.StopListeningForImport();
                    }
                }));
            }
            else
            {
                if (isShow)
                {
                    this.View.Show();
                }
                else
                {
                    this.View.Hide();
                    if (FenveVoContext.Current.IsEKGMonitorReadyToUse)
                        if (EKGMonitorImport.Current.CurrentPrid == this.ChartDetails.PRID)
                            EKGMonitorImport.Current.StopListeningForImport();
                }
            }
        }
        #endregion Chart Methods

        #region Highlight methods

        /// <summary>
        /// Registers the validation rule properties first, then one computed property for each
        /// extra property not yet registered; names are compared ignoring case and registered
        /// upper-cased. The getter passed for each property evaluates its criteria columns against
        /// the tables captured by the lambda.
        /// </summary>
        public void AddExtraPropertyForValidation(Dictionary<string, TableRow> tables, System.Collections.ObjectModel.Collection<Page> pageList)
        {
            AddDataHighlightPropertiesInModel(tables);
            // Folds the criteria columns left to right: the first counted column sets the result,
            // and each column then joins it with AND or OR according to its own
            // CriteriaTypeWithOther. For example, columns true(AND), false(OR), true(AND) give
            // true, then true||false = true, then true&&true = true.
            Func<ExtraProperty, IEnumerable<CriteriaColumn>, bool> isVisible = (p, cr) =>
              {
                  bool finalResult = false;
                  int i = 0;
                  cr.ForEach(c =>
                      {
                          c.Output = false;
                          // A column whose table is absent sets the running result to false and is
                          // skipped without advancing i, so if it comes first, the next column
                          // still starts the fold afresh.
                          if (!tables.ContainsKey(c.TableName))
                          {
                              finalResult = false;
                              return;
                          }
                          // The ordinary comparison runs first; the AGE special conditions below
                          // then replace its output.
                          c.Output = GetExtraProprtyValidationOutput(c, tables);

                          // AGE with YEAR converts the entered age to years through GetAgeInYear
                          // and compares it with the integer part of the criteria value. An age of
                          // 0 years, an unrecognised age type or an operator other than ">" or "<"
                          // yields false. For example, age 18 with type "m" is 1.5 years, so "> 1"
                          // holds and "> 2" does not.
                          if (!string.IsNullOrEmpty(c.SpecialCondition) && c.SpecialCondition.Equals("AGE", StringComparison.InvariantCultureIgnoreCase) && c.SpecialParameter.Equals("YEAR", StringComparison.InvariantCultureIgnoreCase))
                          {
                              c.Output = false;
                              var output = GetAgeInYear(tables);
                              if (output > decimal.Zero)
                              {
                                  switch (c.ComparisonOperator)
                                  {
                                      case ">": c.Output = output > (int)c.CriteriaValue.GetDecimal(); break;
                                      case "<": c.Output = output < (int)c.CriteriaValue.GetDecimal(); break;
                                      default: break;
                                  }
                              }
                          }
                          else if (!string.IsNullOrEmpty(c.SpecialCondition) && c.SpecialCondition.Equals("AGE", StringComparison.InvariantCultureIgnoreCase) && c.SpecialParameter.Equals("HOURS", StringComparison.InvariantCultureIgnoreCase))
                          {
                              c.Output = false;
                              // The HOURS condition reads the entered age as it is, so the age
                              // in hours is compared with the criteria value. Only ">=" with an
                              // age unit of "h" can produce true.
                              var output = tables.ContainsKey(TableStringDeclarations.PT_MAIN) ? tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].SafeConvert<decimal>() : decimal.Zero;
                              // For example, age 30 with type "h" against a criteria value of 24
                              // gives true, while the same age with type "d" gives false.
                              if (output >= decimal.Zero && c.ComparisonOperator.Equals(">=") && tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString() == "h")
                              {
                                  c.Output = output >= (int)c.CriteriaValue.GetDecimal();
                              }
                          }
                          if (i == 0)
                              finalResult = c.Output;

                          i++;
                          if (c.CriteriaTypeWithOther.Equals("AND", StringComparison.InvariantCultureIgnoreCase))
                              finalResult = finalResult && c.Output;
                          else
                              finalResult = finalResult || c.Output;
                      });
                  // After a true fold, a property tied to a table column stays true only while
                  // that column is empty and every criteria column's RelatedPageId names a page in
                  // pageList. Without such a column, or when its table is absent, the fold result
                  // stands as it is.
                  if (!string.IsNullOrEmpty(p.PropertyTableName) && !string.IsNullOrEmpty(p.PropertyColumnName) && tables.ContainsKey(p.PropertyTableName) & finalResult)
                      finalResult = string.IsNullOrEmpty(tables[p.PropertyTableName][p.PropertyColumnName].ToSafeString()) && p.CriteriaColumns.All(c => pageList.Where(pg => pg.PageId.Equals(c.RelatedPageId)).Count() > 0);

                  return finalResult;
              };

            // lock (Properties) serialises this registration with
            // AddDataHighlightPropertiesInModel, which locks the same object.
            ExtraProperties.ForEach(c =>
            {
                lock (Properties)
                {
                    if (!string.IsNullOrEmpty(c.Name) && this.Properties.Properties.Where(p => p.Name.Equals(c.Name, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
                        Properties.Property(c.Name.ToUpper(), () => isVisible(c, c.CriteriaColumns), d => { });
                }
            });
        }

        /// <summary>
        /// Converts PT_MAIN AGE to years according to AGE_TYPE: "h" divides by 8760, "d" by 365 and
        /// "m" by 12, while "y" keeps the value. Any other type, or no PT_MAIN row, returns 0. For
        /// example, 730 with "d" gives 2, and 17520 with "h" also gives 2.
        /// </summary>
        private decimal GetAgeInYear(System.Collections.Generic.Dictionary<string, Data.Repositories.TableRow> tables)
        {
            decimal output = default(decimal);
            if (tables.ContainsKey(TableStringDeclarations.PT_MAIN))
            {
                decimal age = tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].SafeConvert<decimal>();
                var ageType = tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE_TYPE].ToSafeString();
                if (ageType == "h")
                {
                    output = age / 8760;
                }
                else if (ageType == "d")
                {
                    output = age / 365;
                }
                else if (ageType == "m")
                {
                    output = age / 12;
                }
                else if (ageType == "y")
                {
                    output = age * 1;
                }
            }
            return output;
        }

        /// <summary>
        /// Compares the row's column with the criteria value. The four ordering operators compare
        /// as decimals, while "=" and "!=" compare trimmed strings ignoring case, so " abc" equals
        /// "ABC". Any other operator leaves Output unchanged, and AddExtraPropertyForValidation has
        /// just set it to false.
        /// </summary>
        private static bool GetExtraProprtyValidationOutput(CriteriaColumn c, Dictionary<string, TableRow> tables)
        {
            if (c.ComparisonOperator.Equals(">"))
                c.Output = tables[c.TableName][c.ColumnName].GetDecimal() > c.CriteriaValue.GetDecimal();

            else if (c.ComparisonOperator.Equals("<"))
                c.Output = tables[c.TableName][c.ColumnName].GetDecimal() < c.CriteriaValue.GetDecimal();

            else if (c.ComparisonOperator.Equals(">="))
                c.Output = tables[c.TableName][c.ColumnName].GetDecimal() >= c.CriteriaValue.GetDecimal();

            else if (c.ComparisonOperator.Equals("<="))
                c.Output = tables[c.TableName][c.ColumnName].GetDecimal() <= c.CriteriaValue.GetDecimal();

            else if (c.ComparisonOperator.Equals("="))
                c.Output = tables[c.TableName][c.ColumnName].ToSafeString().Trim().Equals(c.CriteriaValue.ToSafeString().Trim(), StringComparison.InvariantCultureIgnoreCase);

            else if (c.ComparisonOperator.Equals("!="))
                c.Output = !tables[c.TableName][c.ColumnName].ToSafeString().Trim().Equals(c.CriteriaValue.ToSafeString().Trim(), StringComparison.InvariantCultureIgnoreCase);

            return c.Output;
        }

        /// <summary>
        /// Adds the data highlight properties in model.
        /// </summary>
        /// <param name="tables">The tables.</param>
        private void AddDataHighlightPropertiesInModel(Dictionary<string, TableRow> tables)
        {
            // A rule fires only when all its criteria fields hold and its action-required field
            // does not; it then returns 2 for ActionOnFail "R", 1 for "W" and 0 otherwise. For
            // example, with criteria met and the required field still failing its criterion, an
            // "R" rule gives 2; once that field meets its criterion, the rule gives 0.
            Func<DataValidationRuleModel, int> isHighlight = (ruleModel) =>
              {
                  bool finalResult = true;
                  ruleModel.RulesCriteriaFields.ForEach(r =>
                  {
                      r.Result = false;
                      // A criteria table missing from tables is tolerated only if
                      // ApplicationController.isViewExistInMDT accepts its name; otherwise the
                      // rule cannot fire.
                      if (!tables.ContainsKey(r.TableName) && !ApplicationController.isViewExistInMDT(r.TableName))
                      {
                          finalResult = false;
                          return;
                      }

                      // The call is made before the AND, so every criterion is still evaluated
                      // after one has failed.
                      finalResult = GetCriteriaResult(r, tables, this.chartService, this.ChartDetails) && finalResult;
                  });

                  if (finalResult && GetCriteriaResult(ruleModel.ActionRequiredField, tables, this.chartService, this.ChartDetails))
                      finalResult = false;

                  if (finalResult && ruleModel.ActionOnFail == "R")
                      return 2;
                  else if (finalResult && ruleModel.ActionOnFail == "W")
                      return 1;
                  return 0;
              };

            // Registers one int property per validation rule, named by the upper-cased RuleId and
            // skipped when a property of that name already exists, so calling this again adds only
            // new rules; null rules are ignored.
            lock (Properties)
            {
                FenveVoContext.Current.ValidationRules.ForEach(v =>
                {
                    if (v != null && this.Properties.Properties.Where(p => p.Name.Equals(v.RuleId, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
                        Properties.Property(v.RuleId.ToUpper(), () => isHighlight(v), d => { });
                });
            }
        }

        /// <summary>
        /// Gets the criteria result.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <param name="tables">The tables.</param>
        /// <returns></returns>
        private static bool GetCriteriaResult(DataValidationCriteria criteria, Dictionary<string, TableRow> tables, IChartService chartService, ChartDetails chartdetails)
        {
            // Wraps ChartControllerHelper.GetCriteriaResult, passing it this chart's service and
            // details, because the method is static.
            return ChartControllerHelper.GetCriteriaResult(criteria, tables, chartService, chartdetails);
        }

        /// <summary>
        /// Updates the highlight properties.
        /// </summary>
        internal void UpdateHighlightProperties(string strPagedisplayname, string currentPageGroup, Dictionary<string, TableRow> tables)
        {
            // Recomputes the highlight from scratch: it resets to 0, each visible page takes the
            // highest value among its listed rule properties, and the chart takes the highest page
            // value. For example, a page listing "R1,R2" where R1 reads 1 and R2 reads 2 gets 2.
            this.IsHighlight = 0;
            string allPropertiesForPage = string.Empty;
            this.PageGroups.SelectMany(pg => pg.Pages).ForEach(p =>
            {
                // Collects the highlight lists of all pages, hidden ones included, for the
                // fallback below.
                allPropertiesForPage = string.IsNullOrEmpty(allPropertiesForPage) ? p.HighlightProperties : allPropertiesForPage + "," + p.HighlightProperties;
                if (p.IsVisible && p.IsVisibleByConfiguration)
                {
                    // Names not registered in Properties are ignored, and a page with no
                    // registered names gets 0 from FirstOrDefault.
                    p.IsHighlight = p.HighlightProperties.Split(',').Where(s => this.Properties.Properties.FirstOrDefault(d => d.Name.Equals(s, StringComparison.InvariantCultureIgnoreCase)) != null).
                                                     Select(s => this.Properties.GetValue<int>(s.ToUpper())).OrderByDescending(f => f).FirstOrDefault();
                    // On dynamic pages, a positive level is kept only if some control carrying a
                    // raised property is itself visible.
                    if (p.IsHighlight > 0 && p.IsDynamic)
                        this.GetHighlightValueBasedOnVisibility(p, tables);

                    IsHighlight = IsHighlight > p.IsHighlight ? IsHighlight : p.IsHighlight;
                }
            });

            // When no visible page is flagged, this falls back to the highest value among
            // properties that have "DATAHIGHLIGHT" as one underscore-separated part of their name
            // and that no page lists, hidden pages included.
            if (IsHighlight == 0)
            {
                IsHighlight = this.Properties.Properties.Where(p => p.Name.Split('_').Contains("DATAHIGHLIGHT") && !allPropertiesForPage.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Contains(p.Name)).Select(s => this.Properties.GetValue<int>(s.Name.ToUpper())).OrderByDescending(f => f).FirstOrDefault();
            }
            // Each group then updates its own status, given the current page group name.
            PageGroups.ForEach(pg => pg.SetHighlightStatus(currentPageGroup));
        }

        /// <summary>
        /// Gets the highlight value based on visibility.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <param name="tables">The tables.</param>
        private void GetHighlightValueBasedOnVisibility(Page p, Dictionary<string, TableRow> tables)
        {
            // Finds every dynamic control whose HighlightPropertyPath contains any of the page's
            // names as a substring. The page level drops to 0 when none of those controls is
            // visible with a raised property.
            IEnumerable<DynamicControlData> dynamicControl = p.HighlightProperties.Split(',').SelectMany(s => FenveVoContext.Current.AllDynamicControls.Where(d => d.HighlightPropertyPath.Contains(s))).Distinct();
            p.IsHighlight = GetHighlightForControls(dynamicControl, tables) ? p.IsHighlight : 0;
        }

        /// <summary>
        /// Returns true if at least one control has a positive property on its path and passes all
        /// three visibility paths. A control that fails any path is skipped, and a null sequence
        /// gives false.
        /// </summary>
        internal bool GetHighlightForControls(IEnumerable<DynamicControlData> dynamicControl, Dictionary<string, TableRow> tables)
        {
            bool status = false;
            if (dynamicControl != null)
                dynamicControl.ForEach(d =>
                {
                    if (!string.IsNullOrEmpty(d.HighlightPropertyPath))
                    {
                        // Paths are stored with a "Properties." prefix, which is removed before
                        // the int value is read.
                        if (d.HighlightPropertyPath.Split(',').Where(s => this.Properties.GetValue<int>(s.Replace("Properties.", "")) > 0).Count() > 0)
                        {
                            if (!GetVisibleValue(d.VisibleCollapsedPath, tables) || !GetVisibleValue(d.VisibleCollapsedPropertyPath, tables) || !GetVisibleValue(d.SectionVisibilityPath, tables))
                            {
                                return;
                            }
                            status = true;
                        }
                    }
                });
            return status;
        }

        /// <summary>
        /// An empty path counts as visible. A two-part path "X.Name" reads the bool property Name
        /// if it is registered and otherwise stays true; a three-part path "X.Table.Column" reads
        /// that table column as a bool; any other shape stays true.
        /// </summary>
        private bool GetVisibleValue(string path, Dictionary<string, TableRow> tables)
        {
            bool output = true;
            if (!string.IsNullOrEmpty(path))
            {
                if (path.Split('.').Count() == 2 && this.Properties.Properties.Where(p => p.Name.Equals(path.Split('.')[1], StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                {
                    output = this.Properties.GetValue<bool>(path.Split('.')[1]);
                }
                else if (path.Split('.').Count() == 3)
                {
                    var tableName = path.Split('.')[1];
                    var columnName = path.Split('.')[2];
                    output = tables[tableName][columnName].SafeConvert<bool>();
                }
            }
            return output;
        }


        #endregion Highlight methods

        #region Default value methods

        /// <summary>
        /// Sets the default values in thread.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="tableDictionary">The table dictionary.</param>
        internal void SetDefaultValuesInThread(Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<DynamicTableDefinition>> tableDictionary)
        {
            // Every row has IsStopRaiseChange set for the whole pass, and the flag is cleared only
            // after all columns have been written.
            tables.ForEach(t => t.Value.IsStopRaiseChange = true);
            this.DefaultValueColumns.ForEach(c =>
            {
                // The column configuration and table presence are always checked; when the chart
                // is not a full chart only the emptiness check is bypassed.
                if (!string.IsNullOrEmpty(c.TableName) && !string.IsNullOrEmpty(c.ColumnName) && tables.ContainsKey(c.TableName) && (string.IsNullOrEmpty(tables[c.TableName][c.ColumnName].ToSafeString()) || !this.IsFullChart))
                {
                    // Charts opened from CAD copy only from PR_DEFAULTS. The target becomes null
                    // when the dependent value equals DependBlankConditionalValue, ignoring case,
                    // and otherwise takes that value; other dependent tables are ignored here.
                    if (this.ChartDetails.IsOpenedFromCad)
                    {
                        if (tables.ContainsKey(c.DependTableName) && c.DependTableName.Equals(TableStringDeclarations.PR_DEFAULTS, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (tables[c.DependTableName][c.DependColumnName].ToSafeString().Equals(c.DependBlankConditionalValue, StringComparison.InvariantCultureIgnoreCase))
                            {
                                tables[c.TableName][c.ColumnName] = null;
                            }
                            else
                                tables[c.TableName][c.ColumnName] = tables[c.DependTableName][c.DependColumnName];
                        }
                    }
                    else
                    {
                        if (!c.IsDependTableColumn)
                        {
                            // Append and Prepend join the current value and the default with ';'
                            // when the current value already contains one, and with a space
                            // otherwise. For example, current "A;B" with default "C" and Append
                            // gives "A;B;C"; current "A" with Prepend gives "C A".
                            string formedString = tables[c.TableName][c.ColumnName].ToSafeString();
                            char charToSet = ' ';
                            if (formedString.Contains(';'))
                                charToSet = ';';

                            // The composed text is written back into the column definition's
                            // DefaultValue as well as into the row.
                            if (c.DefaultValueStyle == StringDeclarations.Append.ToUpper())
                                c.DefaultValue = string.Format("{0}{1}{2}", formedString, charToSet, c.DefaultValue);

                            if (c.DefaultValueStyle == StringDeclarations.Prepend.ToUpper())
                                c.DefaultValue = string.Format("{0}{1}{2}", c.DefaultValue, charToSet, formedString);

                            // SPEC_EQUIP is stored comma-separated, so "A;B;C" becomes "A,B,C".
                            if (c.ColumnName == "SPEC_EQUIP")
                                c.DefaultValue = c.DefaultValue.ToSafeString().Replace(";", ",");

                            tables[c.TableName][c.ColumnName] = c.DefaultValue;
                            // HasDefaultValue marks each row that received a default in this
                            // branch.
                            tables[c.TableName].HasDefaultValue = true;
                        }
                        else
                        {
                            // Outside CAD, dependent columns accept any dependent table present in
                            // tables, with the same blank rule as the CAD branch.
                            if (tables.ContainsKey(c.DependTableName))
                            {
                                if (tables[c.DependTableName][c.DependColumnName].ToSafeString().Equals(c.DependBlankConditionalValue, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    tables[c.TableName][c.ColumnName] = null;
                                }
                                else
                                    tables[c.TableName][c.ColumnName] = tables[c.DependTableName][c.DependColumnName];
                            }
                        }
                    }
                }
            });
            tables.ForEach(t => t.Value.IsStopRaiseChange = false);
        }

        #endregion Default value methods

        #region Dynamic table and controls methods
        /// <summary>
        /// Turns the ";"-separated stored values into the ";"-joined display text of the lookup.
        /// Values that have no lookup entry are dropped, so "1;9" with only 1 in the lookup gives
        /// just the display of 1. When AliasName is absent from tables, the table is skipped.
        /// </summary>
        internal static void FillSelectedText(DynamicTableDefinition table, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups)
        {
            string selectedText = string.Empty;
            if (tables.ContainsKey(table.AliasName))
                selectedText = tables[table.AliasName][table.ValueProperty].ToSafeString().
                            Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).Select(v =>
                  {
                      // Each stored value is trimmed before lookup, so "1; 2" matches the entries
                      // for 1 and 2.
                      var selectedItem = lookups[table.Lookup].Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(v));
                      if (selectedItem != null)
                          return selectedItem.Display;
                      return string.Empty;
                  }).Where(d => !string.IsNullOrEmpty(d)).Join(";");
            if (tables.ContainsKey(table.AliasName))
                tables[table.AliasName][table.TextProperty] = selectedText;
        }

        /// <summary>
        /// Fills the selected text for multi selected.
        /// </summary>
        /// <param name="tableDictionary">The table dictionary.</param>
        /// <param name="tables">The tables.</param>
        /// <param name="multiSelectedValues">The multi selected values.</param>
        internal void FillSelectedTextForMultiSelected(Dictionary<string, ObservableCollection<DynamicTableDefinition>> tableDictionary, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, Dictionary<string, DataTable> multiSelectedValues)
        {
            // Loads only tables that are present in tables, flagged HasMultipleRowsForCriteria and
            // not cached yet. GetDataTable must run before FillSelectedText because it writes the
            // ";"-joined values that FillSelectedText reads. The cache key is the alias or table
            // name, while both calls address the row through AliasName.
            tableDictionary.Values.SelectMany(v => v).AsParallel().ForEach(table =>
            {
                string tableName = string.IsNullOrEmpty(table.AliasName) ? table.TableName : table.AliasName;
                if (tables.ContainsKey(tableName) && table.HasMultipleRowsForCriteria && !multiSelectedValues.ContainsKey(tableName))
                {
                    multiSelectedValues.Add(tableName, GetDataTable(table, tables));
                    FillSelectedText(table, tables, lookups);
                }
            });
        }

        /// <summary>
        /// Saves the data table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="selectedValues">The selected values.</param>
        /// <param name="oldSelectedValues">The old selected values.</param>
        /// <param name="identityColumn">The identity column.</param>
        /// <param name="tables">The tables.</param>
        /// <returns></returns>
        internal DataTable SaveDataTable(DynamicTableDefinition table, string selectedValues, DataTable oldSelectedValues, string identityColumn, Dictionary<string, TableRow> tables, string columnToBeUpdatedWithIdentity = null)
        {
            // Synchronises stored rows with a ";"-separated selection by difference: rows whose
            // Field is not in the new list are deleted, new values missing from the old rows are
            // inserted, and unchanged values are left alone. For example, old rows 1 and 2 with
            // "2;3" delete 1 and insert 3. The aliased TableRow serves as a scratch record, with
            // identity, criteria and Field set on it before each service call.
            var newValues = selectedValues.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var criteria = this.GetCriteria(table);
            oldSelectedValues.Rows.Cast<DataRow>().ForEach(r =>
            {
                // A row is deleted only when r[identityColumn] is not null.
                if (newValues.Where(n => n == r[table.Field].ToSafeString()).Count() == 0 && r[identityColumn] != null)
                {
                    tables[table.AliasName][identityColumn] = r[identityColumn];
                    criteria.ForEach(col => tables[table.AliasName][col.Key] = col.Value);
                    tables[table.AliasName][table.Field] = r[table.Field];
                    this.chartService.DeleteRow(tables[table.AliasName], table.TableName);
                }
            });

            newValues.ForEach(v =>
            {
                if (oldSelectedValues.Rows.Cast<DataRow>().Where(r => r[table.Field].ToSafeString() == v).Count() == 0)
                {
                    // The identity left over from a deletion is cleared so it does not carry into
                    // the insert.
                    tables[table.AliasName][identityColumn] = null;
                    criteria.ForEach(col => tables[table.AliasName][col.Key] = col.Value);
                    tables[table.AliasName][table.Field] = v;
                    // PR_EXAM rows get the current time as ASSESS_DT when none is set.
                    if (table.AliasName.Equals(TableStringDeclarations.PR_EXAM, StringComparison.InvariantCultureIgnoreCase) && string.IsNullOrEmpty(tables[table.AliasName][ColumnStringDeclarations.ASSESS_DT].ToSafeString()))
                        tables[table.AliasName][ColumnStringDeclarations.ASSESS_DT] = DateTime.Now;

                    // When columnToBeUpdatedWithIdentity is given, SaveTableRow is used instead of
                    // InsertRow and receives the identity column and that column name.
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                        this.chartService.InsertRow(tables[table.AliasName], table.TableName);
                    else
                        this.chartService.SaveTableRow(tables[table.AliasName], table.TableName, identityColumn, columnToBeUpdatedWithIdentity);
                }
            });
            // Returns the rows re-read with the same criteria, so the caller gets the state after
            // these changes.
            return this.chartService.GetDataTable(table.TableName, criteria);
        }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="tables">The tables.</param>
        /// <returns></returns>
        internal DataTable GetDataTable(DynamicTableDefinition table, Dictionary<string, TableRow> tables)
        {
            // Loads the rows matching this chart's criteria and writes their Field values into
            // ValueProperty, each followed by ';', so rows 1 and 2 give "1;2;". Returns null when
            // the alias is not in tables.
            DataTable datatable = null;
            if (tables.ContainsKey(table.AliasName) && datatable == null)
            {
                datatable = this.chartService.GetDataTable(table.TableName, this.GetCriteria(table));
                string selectedValues = string.Empty;
                datatable.Rows.Cast<DataRow>().ForEach(r => selectedValues += r[table.Field].ToSafeString() + ";");
                tables[table.AliasName][table.ValueProperty] = selectedValues;
            }

            return datatable;
        }

        /// <summary>
        /// Gets the criteria.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns></returns>
        private Dictionary<string, object> GetCriteria(DynamicTableDefinition table)
        {
            // The criteria come from FenveVoContext, using this chart's PRID as text.
            return FenveVoContext.GetCriteriaForDynamicRows(table, this.ChartDetails.PRID.ToString());
        }

        #endregion Dynamic table and controls methods

        #region Visibility methods

        /// <summary>
        /// Sets the state of the page visibility.
        /// </summary>
        /// <param name="ViewModel">The view model.</param>
        /// <param name="tables">The tables.</param>
        internal void SetPageVisibility(ChartViewModel ViewModel, Dictionary<string, TableRow> tables)
        {
            // A property missing from the store counts as visible, so only registered properties
            // can hide a page.
            Func<string, bool> isVisible = property =>
            {
                if (ViewModel.Properties.Properties.Where(p => p.Name.Equals(property, StringComparison.InvariantCultureIgnoreCase)).Count() <= 0)
                    return true;
                return ViewModel.Properties.GetValue<bool>(property);
            };

            // Page flags are set first because the group rule below hides a group when all its
            // pages are hidden by configuration.
            this.SetPageVisibilityPageLabel(isVisible, ViewModel, tables);

            ViewModel.PageGroups.ForEach(g =>
            {
                // Groups "7" and "8" follow DP_PG6: 0 hides, 1 shows, and 2 defers to SERVICES
                // PR_PG6 with the same 0 and 1 meaning; any other value leaves the group's
                // previous IsVisible. Group "9" does the same with DP_PG7 and PR_PG7.
                if (g.Pages.Where(p => !p.IsVisibleByConfiguration).Count() == g.Pages.Count)
                    g.IsVisible = false;
                else if (g.PageGroupId.Equals("7") || g.PageGroupId.Equals("8"))
                {
                    if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PG6"].SafeConvert<int>() == 0)
                        g.IsVisible = false;
                    else if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PG6"].SafeConvert<int>() == 1)
                        g.IsVisible = true;
                    else if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PG6"].SafeConvert<int>() == 2)
                    {
                        if (tables[TableStringDeclarations.SERVICES]["PR_PG6"].SafeConvert<int>() == 0)
                            g.IsVisible = false;
                        else if (tables[TableStringDeclarations.SERVICES]["PR_PG6"].SafeConvert<int>() == 1)
                            g.IsVisible = true;
                    }
                }
                else if (g.PageGroupId.Equals("9"))
                {
                    if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PG7"].SafeConvert<int>() == 0)
                        g.IsVisible = false;
                    else if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PG7"].SafeConvert<int>() == 1)
                        g.IsVisible = true;
                    else if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PG7"].SafeConvert<int>() == 2)
                    {
                        if (tables[TableStringDeclarations.SERVICES]["PR_PG7"].SafeConvert<int>() == 0)
                            g.IsVisible = false;
                        else if (tables[TableStringDeclarations.SERVICES]["PR_PG7"].SafeConvert<int>() == 1)
                            g.IsVisible = true;
                    }
                }
                else
                    g.IsVisible = true;

                // To set Visible property of all the page in the page group, irrespactive if the page is visible or not
                g.Pages.ForEach(page => page.IsVisible = g.IsVisible);
            });

            // The patient action reads "Add Patient" when PR_MAIN has no PTID (0) and "No Patient"
            // otherwise.
            if (tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID].SafeConvert<int>() == 0)
                ViewModel.NoPatientContent = "Add Patient";
            else
                ViewModel.NoPatientContent = "No Patient";
        }

        /// <summary>
        /// Each page is reset to visible, then at most one rule of the if/else chain applies,
        /// chosen by PageId; pages matching none use their VisibleCollapsedPropertyPath. A page id
        /// that appears twice reaches the later branch only when the earlier condition fails: "3.3"
        /// is hidden when the category has SHOW_CARDIAC 0, and otherwise falls through to the
        /// branch that enables it on DP_CARDIACARREST.
        /// </summary>
        private void SetPageVisibilityPageLabel(Func<string, bool> isVisible, ChartViewModel viewModel, Dictionary<string, TableRow> tables)
        {
            viewModel.PageGroups.SelectMany(pg => pg.Pages).ForEach(p =>
            {
                p.IsVisibleByConfiguration = true;
                // The category is the PRCategory row whose ID matches PR_MAIN CATEGORY; with no
                // match, pages "3.3", "3.4" and "3.5" fall through to the later rules.
                var selectedCategory = FenveVoContext.Current.PRCategory.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.ID].ToSafeString() == tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY].ToSafeString());
                if (p.PageId.Equals("3.3") && selectedCategory != null && selectedCategory["SHOW_CARDIAC"].GetDecimal() == decimal.Zero)
                    p.IsVisibleByConfiguration = false;
                else if (p.PageId.Equals("3.4") && selectedCategory != null && selectedCategory["SHOW_MVI"].GetDecimal() == decimal.Zero)
                    p.IsVisibleByConfiguration = false;
                else if (p.PageId.Equals("3.5") && selectedCategory != null && selectedCategory["SHOW_INJDETAILS"].GetDecimal() == decimal.Zero)
                    p.IsVisibleByConfiguration = false;
                else if (p.PageId.Equals("5.2") && ((tables[TableStringDeclarations.TB_DATAPOINTS]["DP_HIDE_FIELDS_BY_STAFF"].ToSafeString().Trim().Equals("1") && (!tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim().Equals("3") && !tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim().Equals("4"))) || tables[TableStringDeclarations.TB_DATAPOINTS]["DP_VENT"].ToSafeString().Trim().Equals("0")))
                {
                    // Page "5.2" is hidden when staff hiding is "1" and UNIT_STAFF is neither "3"
                    // nor "4", or when DP_VENT is "0".
                    p.IsVisibleByConfiguration = false;
                }
                else if (p.PageId.Equals("5.4") && tables[TableStringDeclarations.TB_DATAPOINTS]["DP_HIDE_FIELDS_BY_STAFF"].ToSafeString().Trim().Equals("1"))
                {
                    // Page "5.4" is checked here only while DP_HIDE_FIELDS_BY_STAFF is "1";
                    // otherwise it falls to the property-path rule at the end.
                    if (!tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim().Equals("3") && !tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim().Equals("4"))
                        p.IsVisibleByConfiguration = false;
                }
                else if (p.PageId.Equals("6.2"))
                {
                    // Page "6.2" uses the same staff rule, compared as integers, and is shown
                    // explicitly otherwise.
                    if ((tables[TableStringDeclarations.TB_DATAPOINTS]["DP_HIDE_FIELDS_BY_STAFF"].SafeConvert<int>() == 1 && tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].SafeConvert<int>() != 3 && tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].SafeConvert<int>() != 4))
                        p.IsVisibleByConfiguration = false;
                    else
                        p.IsVisibleByConfiguration = true;
                }
                else if (p.PageId.Equals("6.3"))
                {
                    // Page "6.3" is shown only for a patient with SEX "F" and DP_PREGNANT 1;
                    // without ChartDetails it keeps the visible reset.
                    if (this.ChartDetails != null)
                    {
                        if (tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString().Equals("F", StringComparison.InvariantCultureIgnoreCase) && tables[TableStringDeclarations.TB_DATAPOINTS]["DP_PREGNANT"].SafeConvert<decimal>() == decimal.One)
                            p.IsVisibleByConfiguration = true;
                        else
                            p.IsVisibleByConfiguration = false;
                    }
                }
                else if (p.PageId.Equals("2.4"))
                {
                    // Page "2.4" is enabled only when PT_MAIN PTID is above 0, and shown only when
                    // SERVICES PR_BILLING is 1.
                    p.IsEnabled = tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal() > decimal.Zero;
                    if (tables[TableStringDeclarations.SERVICES]["PR_BILLING"].SafeConvert<decimal>() == decimal.One)
                        p.IsVisibleByConfiguration = true;
                    else
                        p.IsVisibleByConfiguration = false;
                }
                else if (p.PageId.Equals("4.3"))
                {
                    // Page "4.3" is shown when any column listed in puplis_sensory_hidefields
                    // holds 1.
                    if (this.puplis_sensory_hidefields.Where(s => tables[TableStringDeclarations.TB_DATAPOINTS][s].GetDecimal() == decimal.One).Count() > 0)
                        p.IsVisibleByConfiguration = true;
                    else
                        p.IsVisibleByConfiguration = false;
                }
                else if (p.PageId.Equals("5.5"))
                {
                    // Page "5.5" is shown when DP_ARTLINE or DP_SWAN is 1.
                    if (tables[TableStringDeclarations.TB_DATAPOINTS]["DP_ARTLINE"].GetDecimal() == decimal.One || tables[TableStringDeclarations.TB_DATAPOINTS]["DP_SWAN"].GetDecimal() == decimal.One)
                        p.IsVisibleByConfiguration = true;
                    else
                        p.IsVisibleByConfiguration = false;
                }
                else if (p.PageId.Equals("2.2") || p.PageId.Equals("2.3") || p.PageId.Equals("2.4") || p.PageId.Equals("1.6") || p.PageId.Equal("2.5", StringComparison.InvariantCultureIgnoreCase))
                {
                    // These pages stay visible but are enabled only when PT_MAIN PTID is above 0.
                    p.IsEnabled = tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal() > decimal.Zero;
                }
                else if (p.PageId.Equals("3.13"))
                {
                    if (this.ChartDetails != null)
                    {
                        // Page "3.13" reads the PR_MVI row for this PRID through the chart service
                        // on every call, and is enabled only when IS_ACN is 1.
                        var prMVIRow = this.chartService.GetTableRow(TableStringDeclarations.PR_MVI, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.ChartDetails.PRID } });
                        p.IsEnabled = prMVIRow["IS_ACN"].SafeConvert<decimal>() == decimal.One ? true : false;
                    }
                }
                else if (p.PageId.Equals("3.3"))
                {
                    // Page "3.3" reaches this branch only when the category rule above did not
                    // hide it.
                    p.IsEnabled = tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CARDIACARREST].SafeConvert<int>() > 0;
                }
                else
                {
                    // Other pages use their VisibleCollapsedPropertyPath, upper-cased and stripped
                    // of the "PROPERTIES." prefix; an empty path leaves them visible.
                    var propertyPath = p.VisibleCollapsedPropertyPath.ToUpper().Replace("PROPERTIES.", "");
                    if (!string.IsNullOrEmpty(propertyPath))
                    {
                        p.IsVisibleByConfiguration = isVisible(propertyPath);
                    }
                }
                // This check runs after the chain: with no PTID, pages "4.2" and "6.1" are always
                // hidden.
                if (tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal() == decimal.Zero)
                    if (p.PageId.Equals("4.2") || p.PageId.Equals("6.1"))
                        p.IsVisibleByConfiguration = false;
            });
        }

        #endregion Visibility methods

        /// <summary>
        /// Clears CV_TEMP when it is out of range for its unit, with bounds included: Celsius must
        /// lie within 0 to 50 and Fahrenheit within 32 to 131. For example, 55 with "C" and 140
        /// with "F" are cleared, while 37 with "C" and 98.6 with "F" are kept. Any other unit
        /// leaves the value as it is.
        /// </summary>
        internal static void SetValidTemprature(Dictionary<string, TableRow> tables, ChartViewModel ViewModel)
        {
            // IsStopRaiseChange is set on the PR_NABC row around the check, while the clearing
            // itself goes through ViewModel.Tables.
            tables[TableStringDeclarations.PR_NABC].IsStopRaiseChange = true;
            decimal cvTemp = tables[TableStringDeclarations.PR_NABC][ColumnStringDeclarations.CV_TEMP].GetDecimal();
            if (tables[TableStringDeclarations.PR_NABC][ColumnStringDeclarations.CV_TEMP_DEGREES].ToSafeString().Equals("C", StringComparison.InvariantCultureIgnoreCase) && (cvTemp < decimal.Zero || cvTemp > 50))
            {
                ViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NABC).SetValue<string>(ColumnStringDeclarations.CV_TEMP, null);
            }

            if (tables[TableStringDeclarations.PR_NABC][ColumnStringDeclarations.CV_TEMP_DEGREES].ToSafeString().Equals("F", StringComparison.InvariantCultureIgnoreCase) && (cvTemp < 32 || cvTemp > 131))
            {
                ViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NABC).SetValue<string>(ColumnStringDeclarations.CV_TEMP, null);
            }

            tables[TableStringDeclarations.PR_NABC].IsStopRaiseChange = false;
        }

        /// <summary>
        /// Asks for confirmation before printing a chart whose IsHighlight is 2, and otherwise
        /// prints directly. During printing, the global IsChartUploading flag is set and every
        /// other registered chart window is hidden and marked as uploading. The chart service
        /// connection is closed for the print preview dialog and reopened afterwards, also when an
        /// exception occurs, in which case its message is shown instead of being rethrown.
        /// </summary>
        internal void PrintChart(Communications communications, AuditController auditController, ChartViewModel viewModel, IChartService iChartService, PrintPreviewController printPreviewController,
            IMessageBoxService messageBoxService)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                auditController.AddChartAuditLog("User clicked on Print button");
                if (viewModel.IsHighlight != 2 || (viewModel.IsHighlight == 2
                              && messageBoxService.ShowYesNo(StringDeclarations.Information, "Chart #" + this.ChartDetails.ChartId + " is incomplete. \nDo you want to continue?", CustomDialogIcon.Information) == CustomDialogResult.Yes))
                {
                    FenveVoContext.Current.IsChartUploading = true;
                    FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach(m =>
                    {
                        // Charts are told apart by comparing the value registered for each view
                        // model with this chart's PRID.
                        if (FenveVoContext.Current.ChartViewModels[m].GetDecimal() != this.ChartDetails.PRID)
                        {
                            m.ShowHide(false);
                            m.IsChartUploading = true;
                        }
                    });

                    Exception exception = null;
                    iChartService.CloseConnection();
                    // The patient's first and last names from PT_MAIN are joined with a space and
                    // passed to the preview as one string.
                    string fname = ((DynamicModelBase)Tables["PT_MAIN"])["FNAME"].ToSafeString();
                    string lname = ((DynamicModelBase)Tables["PT_MAIN"])["LNAME"].ToSafeString();
                    printPreviewController.ShowDialog(iChartService, (int)ChartDetails.PRID, viewModel.View, exception, messageBoxService, null, fname + " " + lname, "");
                    if (exception != null)
                        throw exception;
                    iChartService.OpenConnection();
                }
            }
            catch (Exception ex)
            {
                iChartService.OpenConnection();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                messageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
                return;
            }
            finally
            {
                // The cursor and the global upload flag are reset on every exit path, including
                // the return from the catch block.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                FenveVoContext.Current.IsChartUploading = false;
            }
        }

        /// <summary>
        /// Sets exactly one of the three status flags: green when the network is up and the EMS
        /// connection is alive, yellow when the network is up but EMS is not, and red when there is
        /// no network. A null view model is ignored.
        /// </summary>
        internal static void ConnectivityStatusMonitor(INetworkStatusService networkStatusService, Communications communications, ChartViewModel viewModel)
        {
            if (viewModel != null)
            {
                if (networkStatusService.IsNetConnectionAvailable)
                {
                    if (communications.IsEmsConnectionAlive)
                    {
                        viewModel.IsShowGreen = true;
                        viewModel.IsShowYellow = false;
                        viewModel.IsShowRed = false;
                    }
                    else
                    {
                        viewModel.IsShowYellow = true;
                        viewModel.IsShowGreen = false;
                        viewModel.IsShowRed = false;
                    }
                }
                else
                {
                    viewModel.IsShowGreen = false;
                    viewModel.IsShowYellow = false;
                    viewModel.IsShowRed = true;
                }
            }
        }
    }
}
