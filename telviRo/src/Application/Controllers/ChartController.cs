using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Threading;
using System.Windows;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Dynamic;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Presentation;
using telviRo.Wrappers;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Services;
using System.Drawing.Imaging;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Represents Chart Controller class.This class contains the entire functionality required for the Chart View to perform.
    /// </summary>
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        #region Fields

        /// <summary>
        /// Field holds reference to the datatable which is used to check whether a PrID has More than one record in a prior meds.
        /// </summary>
        private DataTable chkPRIDInPR_PRIOR_MEDS;

        private Exception uploadChartException;

        /// <summary>
        /// Field represents the service which contains code that deals with operations that retrieves and updates the patient details.
        /// </summary>
        private IPatientInformationService patientInformationService;

        /// <summary>
        /// Field represents the collection of the crew members.
        /// </summary>
        private ObservableCollection<Crew> chartCrewList;

        /// <summary>
        /// Field represents the instance of 'DataValidationSummaryController'. 
        /// </summary>
        private Func<DataValidationSummaryController> lazyLoadDataValidationSummaryController;

        /// <summary>
        /// Field represents the instance of 'VitalController'.
        /// </summary>
        private Func<ChartDetails, VitalController> lazyLoadVitalController;

        /// <summary>
        /// Field holds an instance of 'VitalController'.
        /// </summary>
        private VitalController vitalController;

        /// <summary>
        /// Field represents the instance of 'TimesController'.
        /// </summary>
        private Func<ChartDetails, TableRow, TimesController> lazyLoadTimesController;

        /// <summary>
        /// Field holds an instance of 'TimesController'.
        /// </summary>
        private TimesController timesController;

        /// <summary>
        /// Field represents the instance of 'EkgImportAttachmentController'.
        /// </summary>
        private Func<ChartDetails, EkgImportAttachmentController> lazyEkgImportAttachmentController;

        /// <summary>
        /// Field holds an instance of 'EkgImportAttachmentController'.
        /// </summary>
        private EkgImportAttachmentController ekgImportAttachmentController;

        /// <summary>
        /// Field represents the functions of notepad controller.
        /// </summary>
        private Func<ChartDetails, NotepadController> lazyLoadNotepadController;

        /// <summary>
        /// Field represents the instance of 'Notepad controller' on which notepad functions can be invoked.
        /// </summary>
        private NotepadController notepadController;

        /// <summary>
        /// Field represents the instance of 'ActivityLogController'. 
        /// </summary>
        private Func<ChartDetails, IView, ActivityLogController> lazyActivityLogController;

        /// <summary>
        /// Field holds an instance of 'ActivityLogController'.
        /// </summary>
        private ActivityLogController activityLogController;

        /// <summary>
        /// Lazy load function for signature included for upload.
        /// </summary>
        private Func<ChartDetails, SignatureController> lazySignatureController;

        /// <summary>
        /// Field holds an instance of 'SignatureController'.
        /// </summary>
        private SignatureController signatureController;

        /// <summary>
        /// Field represents the instance of 'ChartViewModel'. 
        /// </summary>
        private Func<ChartViewModel> lazyLoadChartViewModel;

        /// <summary>
        /// Field represents the instance of 'PatientInformationController'.
        /// </summary>
        private Func<ChartDetails, IView, PatientInformationController> lazyPatientInformationController;

        /// <summary>
        /// Field represents the instance of 'PatientInformationController'.
        /// </summary>
        private PatientInformationController patientInformationController;

        /// <summary>
        /// Field represents the instance of 'InjuryAssessmentController'.
        /// </summary>
        private Func<ChartDetails, IView, InjuryAssessmentController> lazyInjuryAssessmentController;

        /// <summary>
        /// Field represents the instance of 'InjuryAssessmentController'.
        /// </summary>
        private InjuryAssessmentController injuryAssessmentController;

        /// <summary>
        /// Field represents the instance of 'DrainsTubesController'.
        /// </summary>
        private Func<ChartDetails, DrainsTubesController> lazyDrainsTubesController;

        /// <summary>
        /// Field represents the instance of 'DrainsTubesController'.
        /// </summary>
        private DrainsTubesController drainsTubesController;

        /// <summary>
        /// Field represents the instance of 'ObstetricsController'.
        /// </summary>
        private Func<ChartDetails, ObstetricsController> lazyObstetricsController;

        /// <summary>
        /// Field represents the instance of 'ObstetricsController'.
        /// </summary>
        private ObstetricsController obstetricsController;

        /// <summary>
        /// Field represents the instance of 'OtherPatientInfoController'.
        /// </summary>
        private Func<ChartDetails, IView, OtherPatientInfoController> lazyOtherPatientInfoController;

        /// <summary>
        /// Field represents the instance of 'OtherPatientInfoController'.
        /// </summary>
        private OtherPatientInfoController otherPatientInfoController;

        /// <summary>
        /// Field represents the instance of 'BillingInformationController'.
        /// </summary>
        private Func<IView, BillingInformationController> lazyBillingInformationController;

        /// <summary>
        /// Field represents the instance of 'AutomatedCollisionController'.
        /// </summary>
        private Func<IView, AutomatedCollisionController> lazyAutomatedCollisionController;

        /// <summary>
        /// Field represents the instance of 'FollowupController'.
        /// </summary>
        private Func<IView, FollowupController> lazyFollowupController;

        /// <summary>
        /// Field represents the instance of 'SceneController'.
        /// </summary>
        private Func<IView, SceneController> lazySceneController;

        /// <summary>
        /// Field represents the instance of 'CCSCHPIController'.
        /// </summary>
        private Func<IView, CCSCHPIController> lazyCCSCHPIController;

        /// <summary>
        /// Field represents the instance of 'AcnUsedController'.
        /// </summary>
        private Func<IView, AcnUsedController> lazyAcnUsedController;

        /// <summary>
        /// Field represents the instance of 'BillingInformationController'.
        /// </summary>
        private BillingInformationController billingInformationController;

        /// <summary>
        /// Field represents the instance of 'AutomatedCollisionController'.
        /// </summary>
        private AutomatedCollisionController automatedCollisionController;

        /// <summary>
        /// Field represents the instance of 'FollowupController'.
        /// </summary>
        private FollowupController followupController;

        /// <summary>
        /// Field represents the instance of 'SceneController'.
        /// </summary>
        private SceneController sceneController;

        /// <summary>
        /// Field represents the instance of 'CCSCHPIController'.
        /// </summary>
        private CCSCHPIController ccschpiController;

        /// <summary>
        /// Field represents the instance of 'AcnUsedController'.
        /// </summary>
        private AcnUsedController acnUsedController;

        /// <summary>
        /// Field represents the instance of 'SkinController'.
        /// </summary>
        private SkinController skinController;

        /// <summary>
        /// Field represents the instance of 'ExtremitiesController'.
        /// </summary>
        private ExtremitiesController extremitiesController;

        /// <summary>
        /// Field represents the instance of 'NeuroController'.
        /// </summary>
        private NeuroController neuroController;

        /// <summary>
        /// Field represents the instance of 'DispatchChartController'.
        /// </summary>
        private DispatchChartController dispatchChartController;

        /// <summary>
        /// Field represents the instance of 'ComplaintHistoryController'.
        /// </summary>
        private ComplaintHistoryController complaintHistoryController;

        /// <summary>
        /// Field represents the instance of 'PMHXMedsAllergyController'.
        /// </summary>
        private Func<ChartDetails, IView, PMHXMedsAllergyController> lazyPMHXMedsAllergyController;

        /// <summary>
        /// Field represents the instance of 'PMHXMedsAllergyController'.
        /// </summary>
        private PMHXMedsAllergyController pmhxMedsAllergyController;

        /// <summary>
        /// Field represents the instance of 'PatientChartLabsController'.
        /// </summary>
        private Func<ChartDetails, IView, PatientChartLabsController> lazyPatientChartLabsController;

        /// <summary>
        /// Field represents the instance of 'PatientChartLabsController'.
        /// </summary>
        private PatientChartLabsController patientChartLabsController;

        /// <summary>
        /// Field represents the instance of 'AssociatedPatientsController'.
        /// </summary>
        private Func<AssociatedPatientsController> lazyAssociatedPatientController;

        /// <summary>
        /// Field represents the instance of 'AssociatedPatientsController'.
        /// </summary>
        private AssociatedPatientsController associatedPatientController;

        /// <summary>
        /// Field represents the instance of 'ReferringReceivingController'.
        /// </summary>
        private Func<ChartDetails, IView, ReferringReceivingController> lazyReferringReceivingController;

        /// <summary>
        /// Field represents the instance of 'ReferringReceivingController'.
        /// </summary>
        private ReferringReceivingController refrecController;

        /// <summary>
        /// Field represents the instance of 'CrewController'.
        /// </summary>
        private Func<ChartDetails, CrewController> lazyCrewController;

        /// <summary>
        /// Field represents the instance of 'CrewController'.
        /// </summary>
        private CrewController crewController;

        /// <summary>
        /// Field represents the instance of 'FluidsController'.
        /// </summary>
        private Func<ChartDetails, FluidsController> lazyFluidsController;

        /// <summary>
        /// Field represents the instance of 'FluidsController'.
        /// </summary>
        private FluidsController fluidsController;

        /// <summary>
        /// Field represents the instance of 'PatientChartMedsIVController'.
        /// </summary>
        private Func<ChartDetails, IView, PatientChartMedsIVController> lazyLoadPatientChartMedsIVController;

        /// <summary>
        /// Field represents the instance of 'PatientChartMedsIVController'.
        /// </summary>
        private PatientChartMedsIVController patientChartMedsIVController;

        /// <summary>
        /// Field represents the instance of 'ToolboxController'.
        /// </summary>
        private Func<ChartDetails, ToolboxController> lazyToolboxController;

        /// <summary>
        /// Field represents the instance of 'ToolboxController'.
        /// </summary>
        private ToolboxController toolboxController;

        /// <summary>
        /// Field represents the functions of 'QuickActionController'.
        /// </summary>
        private Func<ChartDetails, QuickActionController> lazyLoadQuickActionController;

        /// <summary>
        /// Field represents the instance of 'QuickActionController'.
        /// </summary>
        private QuickActionController quickActionController;

        /// <summary>
        /// Field represents the instance of 'MessageBoxService'.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Field represents the instance of 'ConfigurationService'.
        /// </summary>
        private IConfigurationService configurationService;

        /// <summary>
        /// Field represents the instance of 'ProtocolController'.
        /// </summary>
        private Func<ChartDetails, IView, ProtocolController> lazyLoadProtocolController;

        /// <summary>
        /// Field represents the instance of 'ProtocolController'.
        /// </summary>
        private ProtocolController protocolController;

        /// <summary>
        /// Field represents the instance of 'CBDefaultController'.
        /// </summary>
        private Func<ChartDetails, string, CBDefaultController> lazyLoadCBDefaultController;

        /// <summary>
        /// Field represents the instance of 'CBDefaultController'.
        /// </summary>
        private CBDefaultController defaultCBEController;

        /// <summary>
        /// Field represents the instance of messenger.
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// Field holds the instance of 'EKGImportController' object.
        /// </summary>
        private Func<ChartDetails, EKGImportController> lazyLoadEKGController;

        /// <summary>
        /// Field holds the instance of 'EKGImportController' object.
        /// </summary>
        private EKGImportController ekgController;

        /// <summary>
        /// Field to check the page name to appear in the chart titlebar
        /// </summary>
        private Page pgDisplayName;

        private Timer timer;
        private Timer dispatchValuesUpdateTimer;

        private Func<ChartController> lazyLoadChartControllerForNewChart;

        /// <summary>
        /// field which hold the instance of network status service.
        /// </summary>
        private INetworkStatusService networkStatusService;

        private TemplateListModel templateModel;

        private Func<DocumentViewController> lazyLoadDocumentViewController;

        private Func<PrintPreviewController> lazyLoadPrintPreviewController;

        private DocumentViewController documentViewController;

        /// <summary>
        /// field which holds the instance of AuditController.
        /// </summary>
        private AuditController audit;

        /// <summary>
        /// Set only when this controller created a new chart.
        /// </summary>
        private bool newChartAutoMaximized = false;

        /// <summary>
        /// field which holds the instance of communications for network and upload status event.
        /// </summary>
        private Communications communication;

        private UnitSettingsController unitSettingController;

        private Func<ChartUploadStatusController> lazyLoadChartUploadStatusController;

        /// <summary>
        /// Holds the value of Look up service instance.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// Holds the value of crew service instance.
        /// </summary>
        private ICrewService crewService;

        /// <summary>
        /// Controller instance.
        /// </summary>
        private Func<ERMobileChatController> lazyLoadERMobileChatController;

        /// <summary>
        /// Field to check the Chart ID while saving chart.
        /// </summary>
        private int chartId;

        /// <summary>
        /// Field holds the Patient ID.
        /// </summary>
        private int Id;

        private int index;

        /// <summary>
        /// Current page.
        /// </summary>
        private Page currentPage;

        /// <summary>
        /// All PRAssess select data for the current patient and chart. This is refreshed when
        /// the table is changed in some other way (e.g. namely in the TimesController).
        /// </summary>
        private DataTable allPrAssessSelectData;

        /// <summary>
        /// Holds dispatch-related column names, kept in order.
        /// </summary>
        private Queue<string> dispatchRelatedColumns = new Queue<string>();

        private string pageGroups = string.Empty;

        /// <summary>
        /// Returns null for a zero or missing value, otherwise the value itself.
        /// </summary>
        private Func<decimal?, object> GetValidValue = decimalValue => decimalValue == 0 ? null : (object)decimalValue;

        private string dbName = string.Empty;

        private string currentPageGroup = string.Empty;

        /// <summary>
        /// DataTables for multi-selected values, keyed by name.
        /// </summary>
        private Dictionary<string, DataTable> multiSelectedValues = new Dictionary<string, DataTable>();

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Builds the controller for one chart. A PRID of zero creates and saves a new run record;
        /// any other PRID opens the existing one. Some child controllers are built here, the rest
        /// are kept as factories and built later.
        /// </summary>
        private ChartController(ChartDetails details, Func<ChartViewModel> loadChartViewModel, Func<ChartDetails, IView, ActivityLogController> lazyActivityLogController, Func<ChartDetails, VitalController> lazyLoadVitalController, Func<ChartDetails, IView, PatientInformationController> lazyPatientInformationController, Func<ChartDetails, IView, OtherPatientInfoController> lazyOtherPatientInfoController, Func<ChartDetails, IView, PatientChartLabsController> lazyPatientChartLabsController, Func<ChartDetails, IView, PMHXMedsAllergyController> lazyPMHXMedsAllergyController, Func<ChartDetails, IView, InjuryAssessmentController> lazyInjuryAssessmentController, Func<ChartDetails, DrainsTubesController> lazyDrainsTubesController, Func<ChartDetails, ObstetricsController> lazyObstetricsController, Func<ChartDetails, SkinController> lazySkinController, Func<ChartDetails, ExtremitiesController> lazyExtremitiesController, Func<ChartDetails, NotepadController> lazyNotepadController, Func<NeuroController> lazyNeuroController, Func<ComplaintHistoryController> lazyComplaintHistoryController, Func<DispatchChartController> lazyDispatchChartController, Func<AssociatedPatientsController> lazyAssociatedPatientController, Func<ChartDetails, IView, ReferringReceivingController> lazyReferringReceivingController, Func<ChartDetails, CrewController> lazyCrewController, Func<ChartDetails, FluidsController> lazyFluidsController, Func<IView, BillingInformationController> lazyBillingInformationController, Func<ChartDetails, ToolboxController> lazyToolboxController, Func<ChartDetails, QuickActionController> lazyLoadQuickActionController, Func<ChartDetails, IView, ProtocolController> lazyLoadProtocolController, Func<ChartDetails, string, CBDefaultController> lazyLoadCBDefaultController, Func<ChartDetails, EkgImportAttachmentController> lazyEkgImportAttachmentController, Func<ChartDetails, SignatureController> lazySignatureController, Func<ChartController> loadChartControllerForNewChart, Func<ChartDetails, ChartController> lazyChartControllerChartDetails, Func<ChartDetails, IView, PatientChartMedsIVController> lazyLoadPatientChartMedsIVController, Func<ChartDetails, TableRow, TimesController> lazyLoadTimesController, Func<DocumentViewController> lazyLoadDocumentViewController, Func<PrintPreviewController> lazyLoadPrintPreviewController, Func<ChartUploadStatusController> lazyLoadChartUploadStatusController, Func<DataValidationSummaryController> lazyLoadDataValidationSummaryController, Func<ChartDetails, EKGImportController> lazyLoadEKGController, Func<IView, AutomatedCollisionController> lazyAutomatedCollisionController, Func<IView, AcnUsedController> lazyAcnUsedController, Func<IView, CCSCHPIController> lazyCCSCHPIController, Func<IView, SceneController> lazySceneController, Func<IView, FollowupController> lazyFollowupController, AuditController audit, IConfigurationService configurationService, IMessageBoxService messageBoxService, IChartService chartService, IActivityLogService activityLogService, IQuickActionService quickActionService, INetworkStatusService networkStatusService, IMessenger messenger, IMetadataProvider metadataProvider, ILookupService lookupService, ICrewService crewService, UnitSettingsController unitSettingController, IPatientInformationService patientInformationService, Func<ERMobileChatController> lazyLoadERMobileChatController)
        {
            this.unitSettingController = unitSettingController;
            ChartDetails = details;
            this.lazyLoadEKGController = lazyLoadEKGController;
            lazyLoadChartViewModel = loadChartViewModel;
            this.lazyActivityLogController = lazyActivityLogController;
            this.lazyLoadVitalController = lazyLoadVitalController;
            this.lazyPMHXMedsAllergyController = lazyPMHXMedsAllergyController;
            this.lazyOtherPatientInfoController = lazyOtherPatientInfoController;
            this.lazyPatientChartLabsController = lazyPatientChartLabsController;
            this.lazyPatientInformationController = lazyPatientInformationController;
            this.lazyInjuryAssessmentController = lazyInjuryAssessmentController;
            this.lazyDrainsTubesController = lazyDrainsTubesController;
            this.lazyObstetricsController = lazyObstetricsController;
            this.lazyBillingInformationController = lazyBillingInformationController;
            this.lazyAutomatedCollisionController = lazyAutomatedCollisionController;
            this.lazyAcnUsedController = lazyAcnUsedController;
            this.lazyCCSCHPIController = lazyCCSCHPIController;
            this.lazySceneController = lazySceneController;
            this.lazyFollowupController = lazyFollowupController;
            // These controllers are created right away, while most others are kept as factories
            // and built when they are needed.
            skinController = lazySkinController(ChartDetails);
            extremitiesController = lazyExtremitiesController(ChartDetails);
            lazyLoadNotepadController = lazyNotepadController;
            neuroController = lazyNeuroController();
            complaintHistoryController = lazyComplaintHistoryController();
            dispatchChartController = lazyDispatchChartController();
            this.lazyReferringReceivingController = lazyReferringReceivingController;
            this.lazyCrewController = lazyCrewController;
            this.lazyToolboxController = lazyToolboxController;
            this.lazyFluidsController = lazyFluidsController;
            this.lazyLoadQuickActionController = lazyLoadQuickActionController;
            this.lazyLoadProtocolController = lazyLoadProtocolController;
            this.lazyLoadCBDefaultController = lazyLoadCBDefaultController;
            this.lazyEkgImportAttachmentController = lazyEkgImportAttachmentController;
            this.lazyLoadDataValidationSummaryController = lazyLoadDataValidationSummaryController;
            lazyLoadChartControllerForNewChart = loadChartControllerForNewChart;
            this.lazyLoadPatientChartMedsIVController = lazyLoadPatientChartMedsIVController;
            this.lazyLoadTimesController = lazyLoadTimesController;
            this.lazyLoadDocumentViewController = lazyLoadDocumentViewController;
            this.lazyLoadPrintPreviewController = lazyLoadPrintPreviewController;
            this.lazyLoadChartUploadStatusController = lazyLoadChartUploadStatusController;
            this.configurationService = configurationService;
            this.messageBoxService = messageBoxService;
            ChartService = chartService;
            CrewService = crewService;
            ActivityLogService = activityLogService;
            QuickActionService = quickActionService;
            this.patientInformationService = patientInformationService;
            this.lazyLoadERMobileChatController = lazyLoadERMobileChatController;
            this.lookupService = lookupService;
            this.messenger = messenger;
            this.crewService = crewService;
            this.lazyAssociatedPatientController = lazyAssociatedPatientController;
            this.lazySignatureController = lazySignatureController;

            // All four handlers are registered for the object message type, so this controller
            // receives those messages for as long as the messenger keeps it registered.
            this.messenger.Register<object>(this, UpdateChartTitle);
            this.messenger.Register<object>(this, GetAllOpenChartDetails);
            this.messenger.Register<object>(this, SetPageVisibility);
            this.messenger.Register<object>(this, UpdateIcon);

            this.networkStatusService = networkStatusService;
            // The controller stays subscribed to the network service and the shared Communications
            // instance after construction. It therefore reacts to connection and upload events for
            // its whole lifetime.
            this.networkStatusService.InternetConnectionStatusEvent += networkStatusService_InternetConnectionStatusEvent;
            this.audit = audit;

            // Communications is a shared instance, so every open chart attaches its own handlers
            // to the same events.
            communication = Communications.GetInstanceOfEmsCommunication;
            communication.EmsConnectionOpened += communicationEmsConnectionOpened;
            communication.EmsConnectionLost += communicationEmsConnectionLost;
            communication.ChartUploadStatusEvent += communicationChartUploadStatusEvent;

            // The queue is created again here although the field initializer already creates one,
            // so it always starts empty.
            dispatchRelatedColumns = new Queue<string>();

            decimal prid = ChartDetails.PRID;
            // Patient, run and reference rows are loaded before the new/existing branch, because
            // both paths read from them. SERVICES, PR_DEFAULTS and the other reference tables are
            // read with no filter.
            Tables[TableStringDeclarations.PT_MAIN] = ChartService.GetEditablePatientDetails(ChartDetails.PTID);
            Tables[TableStringDeclarations.PR_MAIN] = ChartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prid } });
            Tables[TableStringDeclarations.SERVICES] = ChartService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            Tables[TableStringDeclarations.PR_DEFAULTS] = ChartService.GetTableRow(TableStringDeclarations.PR_DEFAULTS, new Dictionary<string, object>());
            Tables[TableStringDeclarations.TB_DATAPOINTS] = ChartService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object>());
            Tables[TableStringDeclarations.CMDFAC] = ChartService.GetTableRow(TableStringDeclarations.CMDFAC, new Dictionary<string, object>());
            Tables[TableStringDeclarations.REGION] = ChartService.GetTableRow(TableStringDeclarations.REGION, new Dictionary<string, object>());
            Tables[TableStringDeclarations.PR_TEMPLATE_APPLIED] = ChartService.GetTableRow(TableStringDeclarations.PR_TEMPLATE_APPLIED, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prid } });

            // A zero PRID means no run record exists yet. Everything in this branch builds that
            // record from service defaults and saves it, so that a PRID exists before any child
            // rows are written.
            if (prid == decimal.Zero)
            {
                newChartAutoMaximized = true;

                // When the chart belongs to a related patient, the patient row is saved first so
                // that it gets its own PTID. The run record is then linked to that PTID and the
                // patient row is reloaded from the database.
                if (ChartDetails.RelatedPatientPRID > decimal.Zero)
                {
                    // This save assigns the PTID that the next lines copy into PR_MAIN and
                    // ChartDetails.
                    ChartService.SavePatientDetails(Tables[TableStringDeclarations.PT_MAIN], ColumnStringDeclarations.SQL_PT_MAIN_ID, TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID);
                    Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal();
                    ChartDetails.PTID = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal();
                    // The row is reloaded by the new PTID so that later edits and saves work on
                    // the stored row.
                    Tables[TableStringDeclarations.PT_MAIN] = ChartService.GetTableRow(TableStringDeclarations.PT_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PTID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] } });
                    // Each new related-patient row starts with weight type "k" and the service's
                    // default citizenship.
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.WEIGHT_TYPE] = "k";
                    Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.CITIZENSHIP] = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CITIZEN_DEFAULT];
                    SaveTableRowThread(Tables[TableStringDeclarations.PT_MAIN]);
                }

                // Links the run record to the patient row on both paths, so PR_MAIN always carries
                // the PTID before it is first saved.
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal();
                SetUnitShiftBaseUnitType();
                // Creation audit values and fixed starting values for a new record: source 4,
                // exposure version 2, lock level 0 with level "S".
                Tables[TableStringDeclarations.PR_MAIN]["CREATED_WHEN"] = DateTime.Now;
                Tables[TableStringDeclarations.PR_MAIN]["CREATED_BY"] = FenveVoContext.Current.CurrentUser.UserId;
                Tables[TableStringDeclarations.PR_MAIN]["SOURCE"] = 4;
                // Copies the service's PR_LPM and PR_ODOM values into the new record.
                Tables[TableStringDeclarations.PR_MAIN]["LPM_LPM"] = Tables[TableStringDeclarations.SERVICES]["PR_LPM"];
                Tables[TableStringDeclarations.PR_MAIN]["LPM_ODOM"] = Tables[TableStringDeclarations.SERVICES]["PR_ODOM"];
                Tables[TableStringDeclarations.PR_MAIN]["EXPOSURE_VERSION"] = 2;
                Tables[TableStringDeclarations.PR_MAIN]["LOCKLEVEL"] = 0;
                Tables[TableStringDeclarations.PR_MAIN]["LOCKLEVEL_LEVEL"] = "S";

                // The seconds are removed from the dispatch time, so 14:32:47 is stored as
                // 14:32:00. Sub-second parts are left as they are.
                DateTime dispatchTime = DateTime.Now;
                dispatchTime = dispatchTime.AddSeconds(-dispatchTime.Second);
                Tables[TableStringDeclarations.PR_MAIN]["DT_DISP"] = dispatchTime;

                // Citizenship comes from the service default. It is converted to int for
                // ChartDetails, while the raw value stays in the row.
                ChartDetails.CitizenOf = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.CITIZEN_DEFAULT].SafeConvert<int>();
                Tables[TableStringDeclarations.PR_MAIN]["SERVICE_ID"] = Tables[TableStringDeclarations.SERVICES]["SERVICE_ID"];
                Tables[TableStringDeclarations.PR_MAIN]["CMDFAC_ID"] = Tables[TableStringDeclarations.CMDFAC]["CMDFAC_ID"];
                Tables[TableStringDeclarations.PR_MAIN]["REGION_ID"] = Tables[TableStringDeclarations.REGION]["REGION_ID"];
                // The default head, chest and neck findings are held in ChartDetails rather than
                // in PR_MAIN.
                ChartDetails.HeadFindings = Tables["PR_DEFAULTS"]["HEAD"].SafeConvert<string>();
                ChartDetails.ChestFindings = Tables["PR_DEFAULTS"]["CHEST"].SafeConvert<string>();
                ChartDetails.NeckFindings = Tables["PR_DEFAULTS"]["NECK"].SafeConvert<string>();
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE] = Tables[TableStringDeclarations.SERVICES]["REFTYPE_DEFAULT"];
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE] = Tables[TableStringDeclarations.SERVICES]["RECTYPE_DEFAULT"];
                // A zero default receiving unit is stored as null, so a new record never points at
                // unit 0.
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_UNIT] = Tables[TableStringDeclarations.SERVICES]["RECUNIT_DEFAULT"].GetDecimal() == decimal.Zero ? null : Tables[TableStringDeclarations.SERVICES]["RECUNIT_DEFAULT"];

                // The response code is taken from the row flagged DEFAULTITEM = 1 in
                // TB_PRRESPONSE_CODES.
                TableRow defaultResponseCode = ChartService.GetTableRow("TB_PRRESPONSE_CODES", new Dictionary<string, object> { { "DEFAULTITEM", 1 } });
                Tables[TableStringDeclarations.PR_MAIN]["RESPONSE_CODE"] = defaultResponseCode.Value("ID");

                // This first save assigns the PRID. Every later step that is keyed by PRID (exam
                // findings, chart id, crew lookup) depends on it and must stay after it.
                ChartService.SavePatientDetails(Tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID);
                ChartDetails.PRID = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID].GetDecimal();
                ChartDetails.PTID = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal();

                // The exam-findings row for location 1 is fetched and then its keys are set
                // explicitly. That way a row that did not exist yet is saved with the correct PRID
                // and location.
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS] = ChartService.GetTableRow(TableStringDeclarations.PR_EXAM_FINDINGS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID }, { ColumnStringDeclarations.EXAM_LOCATION_ID, 1 } });
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS][ColumnStringDeclarations.PRID] = ChartDetails.PRID;
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS][ColumnStringDeclarations.EXAM_LOCATION_ID] = 1;
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS]["ASSESS_DT"] = DateTime.Now;
                SaveTableRowThread(Tables[TableStringDeclarations.PR_EXAM_FINDINGS]);

                // The chart id is the PRID cast to int. A PRID of 1052 gives the title "Chart
                // #1052 (New)".
                ChartDetails.ChartId = (int)ChartDetails.PRID;
                ChartDetails.ChartTitle = "Chart #" + ChartDetails.ChartId + " (New)";
                ChartDetails.Gender = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();

                // These calls run only for new charts, after PRID and PTID are known: dispatch
                // values, related-patient data, crew certification, and a message telling
                // PatientRecordController to refresh its records.
                DispatchInformationUpdate();
                FillRelativeInformation();
                SetCrewCertification();
                this.messenger.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
            }
            else
            {
                // Opening an existing chart only reads back the ids, title and gender. Nothing is
                // defaulted on this path.
                ChartDetails.PTID = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal();
                ChartDetails.ChartId = (int)ChartDetails.PRID;
                ChartDetails.ChartTitle = GetChartTitle(Tables[TableStringDeclarations.PT_MAIN]);
                ChartDetails.Gender = Tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.SEX].ToSafeString();
            }

            // This is set before the CAD block, which forces it to true. So a chart opened from
            // CAD counts as new even when its PRID was not zero.
            ChartDetails.IsNewChart = prid == decimal.Zero;

            if (ChartDetails.IsOpenedFromCad)
            {
                DateTime openedTime;
                // The current time is rounded down to the minute.
                openedTime = DateTime.Now;
                openedTime = openedTime.AddTicks(-(openedTime.Ticks % TimeSpan.TicksPerMinute));

                // The open time is used only when the record has no dispatch time, so an existing
                // or newly set DT_DISP is kept.
                if (Tables[TableStringDeclarations.PR_MAIN]["DT_DISP"] == null)
                {
                    Tables[TableStringDeclarations.PR_MAIN]["DT_DISP"] = openedTime;
                }

                // A CAD open repeats the findings and exam-findings setup even for an existing
                // PRID. The exam row is fetched by key first, so an existing row is updated rather
                // than duplicated.
                ChartDetails.HeadFindings = Tables["PR_DEFAULTS"]["HEAD"].SafeConvert<string>();
                ChartDetails.ChestFindings = Tables["PR_DEFAULTS"]["CHEST"].SafeConvert<string>();
                ChartDetails.NeckFindings = Tables["PR_DEFAULTS"]["NECK"].SafeConvert<string>();

                Tables[TableStringDeclarations.PR_EXAM_FINDINGS] = ChartService.GetTableRow(TableStringDeclarations.PR_EXAM_FINDINGS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID }, { ColumnStringDeclarations.EXAM_LOCATION_ID, 1 } });
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS][ColumnStringDeclarations.PRID] = ChartDetails.PRID;
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS][ColumnStringDeclarations.EXAM_LOCATION_ID] = 1;
                Tables[TableStringDeclarations.PR_EXAM_FINDINGS]["ASSESS_DT"] = DateTime.Now;
                SaveTableRowThread(Tables[TableStringDeclarations.PR_EXAM_FINDINGS]);

                // The crew slots come from the configured crew user ids. GetValidValue turns a
                // missing or zero id into null, so an empty slot is stored as null rather than 0.
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW1] = GetValidValue(this.configurationService.GetSetting(StringDeclarations.Crew1UserId).GetNullableDecimal());
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW2] = GetValidValue(this.configurationService.GetSetting(StringDeclarations.Crew2UserId).GetNullableDecimal());
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW3] = GetValidValue(this.configurationService.GetSetting(StringDeclarations.Crew3UserId).GetNullableDecimal());
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CREW4] = GetValidValue(this.configurationService.GetSetting(StringDeclarations.Crew4UserId).GetNullableDecimal());
                // Crew certification runs after the crew slots are filled, because it depends on
                // them.
                SetCrewCertification();
                ChartDetails.IsNewChart = true;
            }

            // Lookup settings and custom vitals are copied from the service tables on every open,
            // not only on create. An existing chart therefore picks up the current service values.
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.GRID_LOOKUP] = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_GRID_LOOKUP];
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.MD_LOOKUP] = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_MD_LOOKUP];
            Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VS_CUSTOMVITALS] = Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CUSTOMVITALS];

            // The mass-casualty value defaults only when it is null or empty, so a value already
            // recorded is never overwritten.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.MASS_CAS].ToSafeString()))
            {
                Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.MASS_CAS] = Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.MASSCAS_DEFAULT];
            }

            // The crew list is loaded by PRID, so it must come after a new record has been saved.
            GetCrew();
            // PR_MAIN is saved once more after all defaults, CAD changes and lookups have been
            // applied to it.
            SaveTableRowThread(Tables[TableStringDeclarations.PR_MAIN]);
            AddDefaultTable();
            // The audit controller is handed ChartDetails last, after PRID, PTID and chart id are
            // final.
            this.audit.ChartDetails = ChartDetails;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Reads the crew members stored for the current PRID into chartCrewList.
        /// </summary>
        private void GetCrew()
        {
            chartCrewList = crewService.GetCrew(ChartDetails.PRID);
        }

        #endregion Methods
    }
}
