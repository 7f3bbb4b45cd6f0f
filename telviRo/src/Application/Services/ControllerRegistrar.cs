/*
 * Registers the application's controllers in a Funq container. RegisterDependencies calls a fixed
 * series of static helpers, and each helper only stores factory delegates, so nothing is
 * constructed here. A factory runs when a caller resolves its controller type with matching
 * argument types. At that point it resolves services and view models eagerly with Resolve, and it
 * gets sibling controllers through LazyResolve, which returns a delegate that builds them only
 * when invoked. Per-call data such as ChartDetails, TableRow or a parent IView travels through the
 * typed registration arguments, not through container state.
 */
using telviRo.Data.Gateways.Interfaces;
using telviRo.Application.Controllers;
using telviRo.Application.ViewModels;
using telviRo.Framework;
using Funq;
using telviRo.Framework.Services.Interfaces;
using telviRo.Framework.Messaging;
using telviRo.Framework.Data.SqlCE;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.Views.Adorners;
using telviRo.Domain;
using System.Collections.ObjectModel;
using telviRo.Application.Services;
using telviRo.Data.Repositories;
using System.Data;


namespace telviRo.Application.Services
{
    /// <summary>
    /// Holds no state of its own. Every helper is static and works only on the container handed to
    /// RegisterDependencies.
    /// </summary>
    public class ControllerRegistrar : IRegistrar
    {
        /// <summary>
        /// The call order does not decide resolution order, because Funq looks registrations up
        /// when Resolve runs, not when Register runs. A factory stored early, such as
        /// ApplicationController's reference to HomeController, can therefore name a controller
        /// registered by a later helper. Every type named in these factories still has to be
        /// registered on this container before the first resolve that reaches it.
        /// </summary>
        public void RegisterDependencies(Container container)
        {
            // ApplicationController resolves LoginController, AlternateLoginController and
            // ServiceSettingController eagerly. Those three are stored two calls later, which
            // works only because all of this happens before any resolve.
            RegisterApplicationController(container);
            RegisterMiscelleneousControllerDependencies(container);
            RegisterLoginController(container);
            RegisterHomeControllerDependencies(container);
            RegisterChartControllerDependencies(container);
            // Stores the three ChartController registrations. Funq keys each one by service type
            // plus argument types: none, DispatchDetails and ChartDetails. They therefore coexist,
            // and callers pick one through the argument type they resolve with.
            RegisterChartControllers(container);
            RegisterChartControllersPopupControllers(container);
            RegisterPmhxController(container);
            RegisterDispatchSectionControllers(container);
            RegisterProtocolCbDefaultControllers(container);
            RegisterSecondaryControllers(container);
            RegisterMedsIvControllers(container);
            RegisterPatientsDetailsRelatedControllers(container);
            RegisterLabsEnzymeControllers(container);
        }

        /// <summary>
        /// Factories for the popups opened from an open chart. Most are keyed on ChartDetails, so a
        /// caller resolves them with the chart it is working on.
        /// </summary>
        private static void RegisterChartControllersPopupControllers(Container container)
        {
            // ToolboxController receives VitalController as a delegate keyed on ChartDetails. It
            // supplies chart details itself when it needs vitals, and no VitalController exists
            // until then. The chartDetails argument given to this factory goes straight to the
            // first constructor parameter.
            container.Register<ToolboxController, ChartDetails>((c, chartDetails) => new ToolboxController(chartDetails, c.Resolve<ILookupService>(), c.Resolve<ToolboxViewModel>(), c.Resolve<IToolboxService>(), c.Resolve<IMessageBoxService>(), c.LazyResolve<VitalController, ChartDetails>(), c.Resolve<IMessenger>(), c.Resolve<IMetadataProvider>(), c.Resolve<IChartService>(), c.Resolve<IPatientInformationService>()));  
            // The key is (ChartDetails, IView), in that order. A caller must resolve with those
            // two types in the same order, or Funq finds no registration. The parent window is
            // passed through unchanged as the constructor's fourth argument.
            container.Register<ActivityLogController, ChartDetails, IView>((c, chartDetails, parentWindow) => new ActivityLogController(c.LazyResolve<VitalController, ChartDetails>(),  c.Resolve<IActivityLogService>(), chartDetails, parentWindow, c.Resolve<IMessenger>(), c.Resolve<IMessageBoxService>()));
            // VitalController gets six popup controllers lazily, with different argument shapes.
            // StandardLayout and IabpMaintenance take a TableRow. Pain quality, pain scale and
            // pediatric trauma score take a TableRow[]. Sedation takes ChartDetails. Each shape
            // must match its registration exactly. For example, the TableRow[] key for
            // PainScaleController matches the registration below, while a single TableRow would
            // find none.
            container.Register<VitalController, ChartDetails>((c, chartDetails) => new VitalController(c.Resolve<VitalsViewModel>(),c.LazyResolve<StandardLayoutController, TableRow>() , c.Resolve<IMessageBoxService>(), c.Resolve<IVitalService>(), c.Resolve<ILookupService>(), c.Resolve<IStandardLayoutService>(), c.LazyResolve<PainQualityController, TableRow[]>(), c.LazyResolve<PainScaleController, TableRow[]>(),c.LazyResolve<PediatricTraumaScoreController, TableRow[]>(), c.LazyResolve<IabpMaintenanceController, TableRow>(), chartDetails, c.Resolve<AuditController>(), c.LazyResolve<SedationController, ChartDetails>()));
            // Keyed on (ChartDetails, TableRow). The row, named prmain, is the fifth constructor
            // argument. AuditController is resolved eagerly, so it is built or fetched whenever a
            // TimesController is.
            container.Register<TimesController, ChartDetails, TableRow>((c, chartDetails, prmain) => new TimesController(c.Resolve<TimesViewModel>(), c.Resolve<IMessageBoxService>(), chartDetails, c.Resolve<IChartService>(), prmain, c.Resolve<AuditController>(), c.Resolve<IMessenger>()));
            // Takes no arguments, so both Resolve<PrintPreviewController>() and
            // LazyResolve<PrintPreviewController>() reach this entry.
            container.Register<PrintPreviewController>(c => new PrintPreviewController(c.Resolve<PrintPreviewViewModel>()));
            // Unlike most controllers here, NotepadController gets its view model as a delegate.
            // The view model is created only when the controller invokes it.
            container.Register<NotepadController, ChartDetails>((c, chartDetails) => new NotepadController(c.LazyResolve<NotepadViewModel>(), c.Resolve<INotepadService>(), chartDetails, c.Resolve<ILookupService>()));
            // All three EKG view models are resolved eagerly, so constructing EKGImportController
            // also produces them. Funq's reuse settings decide whether they are fresh instances.
            container.Register<EKGImportController, ChartDetails>((c, chartDetails) => new EKGImportController(c.Resolve<EkgCasesViewModel>(), c.Resolve<EkgEventViewModel>(), c.Resolve<EkgReportsViewModel>(), c.Resolve<IMessageBoxService>(), c.Resolve<IActivityLogService>(), chartDetails, c.Resolve<AuditController>()));        
        }

        /// <summary>
        /// Signature flows plus the vitals popups and chart side panels that VitalController,
        /// QuickActionController and the chart factories request lazily.
        /// </summary>
        private static void RegisterChartControllerDependencies(Container container)
        {
            // The four signature variants arrive as delegates that each take ChartDetails.
            // SignatureController chooses at run time which one to build, and the others are never
            // constructed.
            container.Register<SignatureController, ChartDetails>((c, chartDetails) => new SignatureController(chartDetails, c.Resolve<IChartService>(), c.LazyResolve<NonPdfSignatureController, ChartDetails>(), c.LazyResolve<PdfSignatureController, ChartDetails>(), c.LazyResolve<StandardSignatureController, ChartDetails>(), c.LazyResolve<BillingSignaturesController, ChartDetails>()));
            // Takes only the chart service and the chart details. This is the cheapest signature
            // controller to build and is reached only through StandardSignatureController's
            // delegate.
            container.Register<PatientSignatureController, ChartDetails>((c, chartDetails) => new PatientSignatureController(c.Resolve<IChartService>(), chartDetails));
            container.Register<AuthorizedRepresentativeSignatureController, ChartDetails>((c, chartDetails) => new AuthorizedRepresentativeSignatureController(chartDetails, c.Resolve<ILookupService>()));
            container.Register<CrewAndVisitingFacilitySignaturesController, ChartDetails>((c, chartDetails) => new CrewAndVisitingFacilitySignaturesController(c.Resolve<ICrewService>(), c.Resolve<IMessenger>(), chartDetails));
            container.Register<NonPdfSignatureController, ChartDetails>((c, chartDetails) => new NonPdfSignatureController(c.Resolve<IActivityLogService>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), chartDetails));
            container.Register<PdfSignatureController, ChartDetails>((c, chartDetails) => new PdfSignatureController(c.Resolve<IActivityLogService>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), chartDetails));
            // StandardSignatureController in turn reaches the patient, authorized representative
            // and crew/facility controllers through delegates. Opening a signature chain therefore
            // builds only the levels actually invoked.
            container.Register<StandardSignatureController, ChartDetails>((c, chartDetails) => new StandardSignatureController(c.LazyResolve<PatientSignatureController, ChartDetails>(), c.LazyResolve<AuthorizedRepresentativeSignatureController, ChartDetails>(), c.LazyResolve<CrewAndVisitingFacilitySignaturesController, ChartDetails>(), c.Resolve<IChartService>(), c.Resolve<IMessageBoxService>(), c.Resolve<IActivityLogService>(), chartDetails));
            // Billing signatures need no message box or activity log service, only lookups, the
            // chart service and the chart details.
            container.Register<BillingSignaturesController, ChartDetails>((c, chartDetails) => new BillingSignaturesController(c.Resolve<ILookupService>(), c.Resolve<IChartService>(), chartDetails));

            // The TableRow[] argument, named t, is passed as the last constructor argument.
            // PainScale and PediatricTraumaScore below follow the same pattern.
            container.Register<PainQualityController, TableRow[]>((c, t) => new PainQualityController(c.Resolve<PainQualityViewModel>(), c.Resolve<IVitalService>(), c.Resolve<ILookupService>(), t)); 
            container.Register<PainScaleController,TableRow[]>((c, t) => new PainScaleController(c.Resolve<PainScaleViewModel>(), c.Resolve<IVitalService>(), c.Resolve<ILookupService>(), t));            
            // Keyed on ChartDetails, which matches the LazyResolve<SedationController,
            // ChartDetails> call in the VitalController factory.
            container.Register<SedationController, ChartDetails>((c, chartDetails) => new SedationController(c.Resolve<SedationViewModel>(), c.Resolve<ISedationService>(), c.Resolve<ILookupService>(), chartDetails));
            // Keyed on a single TableRow, not an array, which matches what VitalController
            // requests for IABP maintenance.
            container.Register<IabpMaintenanceController, TableRow>((c, t) => new IabpMaintenanceController(c.Resolve<IabpMaintenanceViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), t));
            // Registered with the same ChartDetails key that the three ChartController factories
            // request lazily.
            container.Register<EkgImportAttachmentController, ChartDetails>((c, chartDetails) => new EkgImportAttachmentController(c.Resolve<EkgImportAttachmentViewModel>(), chartDetails, c.Resolve<IChartService>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>()));
            container.Register<PediatricTraumaScoreController, TableRow[]>((c, t) => new PediatricTraumaScoreController(c.Resolve<PediatricTraumaScoreViewModel>(), c.Resolve<ILookupService>(), t)); 
            // The service type is inferred from the lambda's return type. This gives a
            // parameterless registration with no dependencies, which matches
            // LazyResolve<NeuroController>() in the chart factories.
            container.Register(c => new NeuroController());
            container.Register(c => new ComplaintHistoryController());
            // QuickActionController and ChartController refer to each other. This factory takes
            // ChartController lazily by ChartDetails, and the chart factories take
            // QuickActionController lazily. If both sides resolved eagerly, constructing either
            // would start constructing the other without end. ChartViewModel is resolved eagerly
            // here, whereas the chart factories take it lazily.
            container.Register<QuickActionController, ChartDetails>((c, chartDetails) => new QuickActionController(c.Resolve<QuickActionViewModel>(), c.LazyResolve<QuickActionHistoryViewModel>(), c.LazyResolve<VitalController, ChartDetails>(), c.Resolve<AuditController>(), c.Resolve<ILookupService>(), c.Resolve<IQuickActionService>(), c.Resolve<IPatientInformationService>(), chartDetails, c.Resolve<IMessenger>(), c.LazyResolve<ChartController, ChartDetails>(), c.Resolve<IMessageBoxService>(), c.Resolve<ChartViewModel>()));
            container.Register<FluidsController, ChartDetails>((c, chartDetails) => new FluidsController(chartDetails, c.Resolve<IFluidsService>(), c.Resolve<ILookupService>()));
            // Parameterless and resolved eagerly by many factories in this class, including Vital,
            // Times, QuickAction, EKGImport, PatientRecord and every ChartController.
            container.Register<AuditController>(c => new AuditController(c.Resolve<IAuditService>()));
            container.Register<DataValidationSummaryController>(c => new DataValidationSummaryController(c.Resolve<DataValidationSummaryViewModel>()));
            // Resolved lazily by ApplicationController, PatientRecordController and all three
            // ChartController factories, so none of those builds the chat controller until it is
            // used.
            container.Register<ERMobileChatController>(c => new ERMobileChatController(c.Resolve<ERMobileChatViewModel>()));
        }

        
        /// <summary>
        /// Labs, enzymes and the immunization and physician popups of the other-patient-info
        /// screen.
        /// </summary>
        private static void RegisterLabsEnzymeControllers(Container container)
        {
            // Keyed on (OtherPatientInfoImmunization, TableRow). OtherPatientInfoController
            // requests exactly this pair lazily, and the row is the last constructor argument.
            container.Register<ImmunizationPopupController, OtherPatientInfoImmunization, TableRow>((c, patientDetails, ptmain) => new ImmunizationPopupController(c.Resolve<ImmunizationViewModel>(), c.Resolve<IOtherPatientInfoService>( ), c.Resolve<ILookupService>( ), patientDetails, c.Resolve<IMessageBoxService>( ), ptmain));
            container.Register<PhysicianPopupController, OtherPatientInfoPhysician, TableRow>((c, patientDetails, prPTMAIN) => new PhysicianPopupController(c.Resolve<PhysicianViewModel>( ), c.Resolve<IOtherPatientInfoService>( ), c.Resolve<ILookupService>( ), patientDetails, c.Resolve<IMessageBoxService>( ), prPTMAIN));
            // The ChartDetails argument is named patientChartLabs here. The enzymes popup comes as
            // a delegate keyed on TableRow, which the next registration supplies.
            container.Register<PatientChartLabsController, ChartDetails, IView>((c, patientChartLabs, parentWindow) => new PatientChartLabsController(patientChartLabs, c.Resolve<IMessageBoxService>( ), c.LazyResolve<PatientChartEnzymesPopupController, TableRow>(), parentWindow, c.Resolve<IStandardLayoutService>( )));
            // The popup resolves PatientChartLabViewModel, the same view model type that
            // StandardLayoutController resolves.
            container.Register<PatientChartEnzymesPopupController, TableRow>((c, t) => new PatientChartEnzymesPopupController(c.Resolve<PatientChartLabViewModel>( ), c.Resolve<IStandardLayoutService>( ), c.Resolve<IMessageBoxService>( ), t, c.Resolve<ILookupService>( )));
        }

        /// <summary>
        /// Patient detail screens, billing, collision, follow-up, scene and the small popups they
        /// open by TableRow.
        /// </summary>
        private static void RegisterPatientsDetailsRelatedControllers(Container container)
        {
            // Keyed on (PatientDetails, ChartDetails, IView). PatientInformationController asks
            // for this triple lazily. Email and phone popups come as TableRow delegates, and the
            // medication/allergy search comes as a two-collection delegate.
            container.Register<PatientDetailsController, PatientDetails, ChartDetails, IView>((c, patientDetails, chartDetails, parentWindow) => new PatientDetailsController(c.Resolve<PatientDetailsViewModel>(), c.Resolve<IPatientInformationService>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), c.Resolve<ISecondarySurveyService>(), patientDetails, chartDetails, c.Resolve<IMessenger>(), c.LazyResolve<EmailInformationController, TableRow>(), c.LazyResolve<PhoneInformationController, TableRow>(),c.LazyResolve<PMHXMedsAllergySearchController, ObservableCollection<object>, ObservableCollection<object>>(), parentWindow));
            // The ChartDetails argument is named otherpatientinfo. Both popups are delegates whose
            // argument pairs must match their registrations in RegisterLabsEnzymeControllers.
            container.Register<OtherPatientInfoController, ChartDetails, IView>((c, otherpatientinfo, parentWindow) => new OtherPatientInfoController(c.Resolve<IOtherPatientInfoService>( ), c.Resolve<ILookupService>(),
                                                                                    c.LazyResolve<ImmunizationPopupController, OtherPatientInfoImmunization, TableRow>(), c.LazyResolve<PhysicianPopupController, OtherPatientInfoPhysician, TableRow>(),
                                                                                    otherpatientinfo, c.Resolve<IMessageBoxService>(), parentWindow));

            // The neonatal view model comes in as an argument instead of through Resolve, so the
            // controller receives whatever instance the caller passes. The constructor takes it
            // first, ahead of the resolved PatientNeonatalApgarViewModel.
            container.Register<PatientNeonatalApgarController, PatientDetails, PatientNeonatalApgar, PatientNeonatalViewModel>((c, patientDetails, patientNeonatalAPGAR, patientNeonatalViewModel) => new PatientNeonatalApgarController(patientNeonatalViewModel,  c.Resolve<PatientNeonatalApgarViewModel>(), c.Resolve<IPatientInformationService>(), patientDetails, patientNeonatalAPGAR, c.Resolve<IMessageBoxService>()));
            // The APGAR delegate takes three arguments, (PatientDetails, PatientNeonatalApgar,
            // PatientNeonatalViewModel). The neonatal controller can therefore pass along its own
            // view model when it opens the popup.
            container.Register<PatientNeonatalController, PatientDetails, IView>((c, patientDetails, parentWindow) => new PatientNeonatalController(c.Resolve<PatientNeonatalViewModel>(), c.Resolve<IPatientInformationService>(), c.Resolve<ILookupService>(), patientDetails, parentWindow, c.Resolve<IMessageBoxService>(), c.LazyResolve<PatientNeonatalApgarController, PatientDetails, PatientNeonatalApgar, PatientNeonatalViewModel>()));

            // Keyed only on the parent IView. Billing details come as a delegate over
            // (BillingInformationViewModel, PatientBillingDetails), and NPP history as a delegate
            // over a System.Data DataTable.
            container.Register<BillingInformationController, IView>((c, parentWindow) => new BillingInformationController(c.Resolve<IBillingInformationService>(), c.Resolve<ILookupService>(), parentWindow, c.Resolve<IMessageBoxService>(), c.LazyResolve<PatientBillingDetailsController, BillingInformationViewModel, PatientBillingDetails>(),c.LazyResolve<NPPHistoryController, DataTable>()));
            // Uses SearchController, not PMHXMedsAllergySearchController, although both are
            // registered with the same two-collection argument shape. The service type in the key
            // keeps them apart.
            container.Register<AutomatedCollisionController, IView>((c, parentWindow) => new AutomatedCollisionController(c.Resolve<IAutomatedCollisionService>(), c.Resolve<ILookupService>(), parentWindow, c.Resolve<IMessageBoxService>(), c.LazyResolve<SearchController, ObservableCollection<object>, ObservableCollection<object>>(), c.Resolve<IMessenger>()));
            // Follow-up opens three kinds of popup through delegates: the medication/allergy
            // search and the external report and follow-up comment editors, the last two keyed on
            // TableRow.
            container.Register<FollowupController, IView>((c, parentWindow) => new FollowupController(c.Resolve<IFollowupService>(), c.Resolve<ILookupService>(), parentWindow, c.Resolve<IMessageBoxService>(), c.LazyResolve<PMHXMedsAllergySearchController, ObservableCollection<object>, ObservableCollection<object>>(), c.LazyResolve<ExternalReportController, TableRow>(), c.LazyResolve<FollowupCommentController, TableRow>(), c.Resolve<IMessenger>()));
            // Gets both the chart service and the CCSCHPI service eagerly. The other-complaint
            // editor comes as a TableRow delegate.
            container.Register<CCSCHPIController, IView>((c, parentWindow) => new CCSCHPIController(c.Resolve<IChartService>(), c.Resolve<ICCSCHPIService>(), c.Resolve<ILookupService>(), parentWindow, c.Resolve<IMessageBoxService>(), c.Resolve<IMessenger>(), c.LazyResolve<OtherComplaintController, TableRow>()));
            // Three ACN popups, for phone callback, delta force and seat location, all come as
            // TableRow delegates. They share IAcnUsedService with this controller through the
            // container.
            container.Register<AcnUsedController, IView>((c, parentWindow) => new AcnUsedController(c.Resolve<IAcnUsedService>(), c.Resolve<ILookupService>(), parentWindow, c.Resolve<IMessageBoxService>(), c.LazyResolve<SearchController, ObservableCollection<object>, ObservableCollection<object>>(), c.LazyResolve<AcnPhoneCallbackController, TableRow>(), c.LazyResolve<AcnDeltaForceController, TableRow>(), c.LazyResolve<AcnSeatLocationController, TableRow>(), c.Resolve<IMessenger>()));
           

            #region Not related to collision Or AHA 2015

            // The billing view model is a caller-supplied argument, not resolved, so the details
            // popup receives the instance its caller holds.
            container.Register<PatientBillingDetailsController, BillingInformationViewModel, PatientBillingDetails>((c, billingInformationViewModel, patientBillingDetails) => new PatientBillingDetailsController(billingInformationViewModel, c.Resolve<PatientBillingDetailsViewModel>(), patientBillingDetails, c.Resolve<IBillingInformationService>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>()));
            // Reaches both PatientDetailsController and PatientNeonatalController through
            // delegates. It holds the factories and builds a detail screen only when it opens one.
            container.Register<PatientInformationController, ChartDetails, IView>((c, chartDetails, parentWindow) => new PatientInformationController(chartDetails, c.Resolve<IPatientInformationService>(), c.LazyResolve<PatientDetailsController, PatientDetails, ChartDetails, IView>(), c.LazyResolve<PatientNeonatalController, PatientDetails, IView>(), c.Resolve<IMessageBoxService>(), parentWindow, c.Resolve<IMessenger>(), c.Resolve<IChartService>()));

            

            // The two collections are passed through unchanged, in order: lookupForSearch, then
            // lookupToSave.
            container.Register<SearchController, ObservableCollection<object>, ObservableCollection<object>>((c, lookupForSearch, lookupToSave) => new SearchController(c.Resolve<SearchViewModel>(), lookupForSearch, lookupToSave, c.Resolve<IMessageBoxService>()));
            // The lambda parameter named TableRow hides the type name inside the lambda body. It
            // is the row value, passed as the last constructor argument. The same naming recurs in
            // the registrations below.
            container.Register<AcnPhoneCallbackController, TableRow>((c, TableRow) => new AcnPhoneCallbackController(c.Resolve<AcnPhoneCallbackViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IAcnUsedService>(), c.Resolve<IMessageBoxService>(), TableRow));
            container.Register<EmailInformationController, TableRow>((c, TableRow) => new EmailInformationController(c.Resolve<EmailInformationViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), TableRow));
            container.Register<PhoneInformationController, TableRow>((c, TableRow) => new PhoneInformationController(c.Resolve<PhoneInformationViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), TableRow));
            container.Register<AcnDeltaForceController, TableRow>((c, TableRow) => new AcnDeltaForceController(c.Resolve<AcnDeltaForceViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IAcnUsedService>(), c.Resolve<IMessageBoxService>(), TableRow));
            // OtherEmsController opens the medication/allergy search lazily, with the same
            // two-collection key as the other users of that search.
            container.Register<OtherEmsController, TableRow>((c, TableRow) => new OtherEmsController(c.Resolve<OtherEmsViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxService>(), c.Resolve<ISceneService>(), c.LazyResolve<PMHXMedsAllergySearchController, ObservableCollection<object>, ObservableCollection<object>>(), TableRow));
            container.Register<ExternalReportController, TableRow>((c, TableRow) => new ExternalReportController(c.Resolve<ExternalReportViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IFollowupService>(), c.Resolve<IMessageBoxService>(), TableRow));
            container.Register<FollowupCommentController, TableRow>((c, TableRow) => new FollowupCommentController(c.Resolve<FollowupCommentViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IFollowupService>(), c.Resolve<IMessageBoxService>(), TableRow));
            // Keyed on the parent IView. The other-EMS editor comes as a TableRow delegate.
            container.Register<SceneController, IView>((c, parentWindow) => new SceneController(c.Resolve<IChartService>(), c.Resolve<ISceneService>(), c.Resolve<ILookupService>(), parentWindow, c.Resolve<IMessageBoxService>(), c.LazyResolve<OtherEmsController, TableRow>(), c.Resolve<IMessenger>()));
            container.Register<AcnSeatLocationController, TableRow>((c, TableRow) => new AcnSeatLocationController(c.Resolve<AcnSeatLocationViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IAcnUsedService>(), c.Resolve<IMessageBoxService>(), TableRow));
            // The parameter named DataTable hides the System.Data type name and carries the table
            // given by the billing controller's delegate.
            container.Register<NPPHistoryController, DataTable>((c, DataTable) => new NPPHistoryController(c.Resolve<NPPHistoryViewModel>(), DataTable));
            // Resolves OtherComplientViewModel, spelled as declared, and shares ICCSCHPIService
            // with CCSCHPIController.
            container.Register<OtherComplaintController, TableRow>((c, TableRow) => new OtherComplaintController(c.Resolve<OtherComplientViewModel>(), c.Resolve<ILookupService>(), c.Resolve<ICCSCHPIService>(), c.Resolve<IMessageBoxService>(), TableRow)); 

            #endregion

        }
        /// <summary>
        /// The meds/IV screen and its per-row editors, which all share IPatientChartMedsIVService.
        /// </summary>
        private static void RegisterMedsIvControllers(Container container)
        {
            // The PTA meds delegate is keyed (IView, ChartDetails, TableRow), an order unlike most
            // registrations here, which put ChartDetails first. The caller must invoke it in that
            // order.
            container.Register<PatientChartMedsIVController, ChartDetails, IView>((c, chartDetails, parentView) => new PatientChartMedsIVController(c.Resolve<PatientChartMedsIVViewModel>( ), chartDetails, c.Resolve<IMessageBoxService>( ), c.LazyResolve<PatientChartPtaIVController, TableRow>( ), c.LazyResolve<BloodProductAdminController, TableRow>( ), c.LazyResolve<PatientChartPtaMedsController, IView, ChartDetails, TableRow>( ), parentView, c.Resolve<IPatientChartMedsIVService>( )));
            // The TableRow argument is the row being edited, passed last.
            container.Register<PatientChartPtaIVController, TableRow>((c, TableRow) => new PatientChartPtaIVController(c.Resolve<PatientChartPtaIVViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IPatientChartMedsIVService>(), c.Resolve<IMessageBoxService>(), TableRow));
            container.Register<BloodProductAdminController, TableRow>((c, TableRow) => new BloodProductAdminController(c.Resolve<BloodProductAdminViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IPatientChartMedsIVService>(), c.Resolve<IMessageBoxService>(), TableRow));
            // The lambda receives (parentView, chartDetails, TableRow) in key order and reorders
            // them for the constructor: row, then parent view, and chartDetails last.
            container.Register<PatientChartPtaMedsController, IView, ChartDetails, TableRow>((c, parentView, chartDetails, TableRow) => new PatientChartPtaMedsController(c.Resolve<PatientChartPtaMedsViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IPatientChartMedsIVService>(), c.Resolve<IMessageBoxService>(), TableRow, parentView, c.LazyResolve<PMHXMedsAllergySearchController, ObservableCollection<object>, ObservableCollection<object>>(), chartDetails));
        }

        /// <summary>
        /// Protocol and CB default screens, both keyed on ChartDetails.
        /// </summary>
        private static void RegisterProtocolCbDefaultControllers(Container container)
        {
            // Resolves IMessageBoxServiceView rather than IMessageBoxService. VitalController and
            // DocumentViewController come as delegates, so protocol screens build them only on
            // demand.
            container.Register<ProtocolController, ChartDetails, IView>((c, chartDetails, parentView) => new ProtocolController(c.Resolve<ProtocolControlViewModel>(), chartDetails, c.Resolve<IProtocolService>(), c.Resolve<IMessageBoxServiceView>(), c.LazyResolve<VitalController, ChartDetails>(), c.LazyResolve<DocumentViewController>(), parentView, c.Resolve<IMessenger>(), c.Resolve<IConfigurationService>()));
            // Keyed on (ChartDetails, string). The string pageDisplayName is the second
            // constructor argument, so resolving it needs a chart and a page name.
            container.Register<CBDefaultController, ChartDetails, string>((c, chartDetails, pageDisplayName) => new CBDefaultController(c.Resolve<CBDefaultViewModel>(), pageDisplayName, c.Resolve<ICBDefaultService>(), chartDetails, c.Resolve<IMessenger>()));
        }

        

        /// <summary>
        /// Dispatch-side controllers, the crew controller and the two facility searches.
        /// </summary>
        private static void RegisterDispatchSectionControllers(Container container)
        {
            // Parameterless and needs only the messenger and the message box service.
            container.Register(c => new DispatchChartController(c.Resolve<IMessenger>(), c.Resolve<IMessageBoxService>()));
            // Takes both ChartController delegates. The DispatchDetails one leads to
            // ChartController.NewChart, and the ChartDetails one to ChartController.OpenChart. The
            // caller's argument type selects which factory runs.
            container.Register(c => new AssociatedPatientsController( c.Resolve<IAssociatedPatientsService>( ), c.LazyResolve<ChartController, DispatchDetails>( ), 
                c.LazyResolve<ChartController, ChartDetails>( ), c.Resolve<IMessageBoxService>( ), c.LazyResolve<PatientRelationshipViewModel>(), c.Resolve<IChartService>(), c.Resolve<ILookupService>(),c.Resolve<IMessenger>(), c.Resolve<IMetadataProvider>()));
            
            
            // Hospital and EMS search controllers come as parameterless delegates, registered at
            // the end of this helper.
            container.Register<ReferringReceivingController, ChartDetails, IView>((c, chartDetails, parentWindow) => new ReferringReceivingController(c.Resolve<IReferringReceivingService>( ), 
                c.LazyResolve<HospitalSearchController>(), c.LazyResolve<EMSSearchController>(), c.Resolve<ILookupService>(), chartDetails, c.Resolve<IChartService>(), parentWindow, c.Resolve<IMessenger>(), c.Resolve<IMessageBoxService>()));
            // Keyed on ChartDetails. Crew and user services are resolved eagerly, along with the
            // configuration service.
            container.Register<CrewController, ChartDetails>((c, chartDetails) => new CrewController(chartDetails, c.Resolve<IUserService>(), c.Resolve<ICrewService>(), c.Resolve<IMessageBoxService>(), c.Resolve<IConfigurationService>()));
            // HospitalSearchController and EMSSearchController both resolve
            // HospitalSearchViewModel and IMessageBoxServiceView.
            container.Register(c => new HospitalSearchController(c.Resolve<HospitalSearchViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxServiceView>()));  
            container.Register(c => new EMSSearchController(c.Resolve<HospitalSearchViewModel>(), c.Resolve<ILookupService>(), c.Resolve<IMessageBoxServiceView>())); 
        }

        /// <summary>
        /// Medication/allergy search and the PMHX screen that owns it.
        /// </summary>
        private static void RegisterPmhxController(Container container)
        {
            // This registration's two-collection key is the one requested by PatientDetails,
            // OtherEms, Followup, PtaMeds and PMHX controllers.
            container.Register<PMHXMedsAllergySearchController, ObservableCollection<object>, ObservableCollection<object>>((c, lookupForSearch, lookupToSave) => new PMHXMedsAllergySearchController(c.Resolve<PMHXMedsAllergySearchViewModel>(), lookupForSearch, lookupToSave, c.Resolve<IMessageBoxService>()));
            // Six arguments, in key order: the allergy service, the decimal prid, the selected
            // Meds record and three lookup collections for medication, dose unit and route. The
            // service arrives as an argument, so the caller's instance is used rather than a
            // container-resolved one.
            container.Register<MedicationSearchController, IPMHXMedsAllergyService, decimal, Meds, ObservableCollection<object>, ObservableCollection<object>, ObservableCollection<object>>((c, pMHXMedsAllergyService, prid, selectedMedicationRecord, lookupForMedicationSearch, lookupForDoseUnitSearch, lookupForRouteSearch) => new MedicationSearchController(c.Resolve<MedicationSearchViewModel>(), pMHXMedsAllergyService, prid, selectedMedicationRecord, lookupForMedicationSearch, lookupForDoseUnitSearch, lookupForRouteSearch, c.Resolve<IMessageBoxService>()));
            // Holds both search delegates. The medication search delegate must be invoked with all
            // six arguments, in the order of the registration above.
            container.Register<PMHXMedsAllergyController, ChartDetails, IView>((c, chartDetails, parentWindow) => new PMHXMedsAllergyController(chartDetails, parentWindow, c.Resolve<IMessageBoxService>(), c.Resolve<ILookupService>(), c.Resolve<IPMHXMedsAllergyService>(), c.Resolve<IPatientInformationService>(), c.LazyResolve<PMHXMedsAllergySearchController, ObservableCollection<object>, ObservableCollection<object>>(), c.LazyResolve<MedicationSearchController, IPMHXMedsAllergyService, decimal, Meds, ObservableCollection<object>, ObservableCollection<object>, ObservableCollection<object>>()));
            
        }    
        
        /// <summary>
        /// Secondary survey screens keyed on ChartDetails, and the standard layout popup.
        /// </summary>
        private static void RegisterSecondaryControllers(Container container)
        {
            // Drains/tubes, skin and extremities pass the service first and the chart second.
            // Obstetrics passes the chart first, so their constructor orders are not
            // interchangeable.
            container.Register<DrainsTubesController, ChartDetails>((c, chartDetails) => new DrainsTubesController(c.Resolve<ISecondarySurveyService>( ), chartDetails, c.Resolve<ILookupService>( )));
            container.Register<ObstetricsController, ChartDetails>((c, chartDetails) => new ObstetricsController(chartDetails, c.Resolve<ISecondarySurveyService>(), c.Resolve<ILookupService>()));
            container.Register<SkinController, ChartDetails>((c, chartDetails) => new SkinController(c.Resolve<ISecondarySurveyService>(), chartDetails, c.Resolve<ILookupService>()));
            container.Register<ExtremitiesController,  ChartDetails>((c, chartDetails) => new ExtremitiesController(c.Resolve<ISecondarySurveyService>( ), chartDetails, c.Resolve<ILookupService>()));
            // SecondarySurveyController comes as a ChartDetails delegate. Building injury
            // assessment does not build the survey controller.
            container.Register<InjuryAssessmentController, ChartDetails, IView>((c, chartDetails, parentWindow) => new InjuryAssessmentController(chartDetails, parentWindow, c.LazyResolve<SecondarySurveyController, ChartDetails>(), c.Resolve<ISecondarySurveyService>(), c.Resolve<IMessageBoxService>(), c.Resolve<IMessenger>()));
            // BodyPartSelectionViewModel is resolved lazily with an IAdorner argument. Its
            // registration therefore has to take one IAdorner.
            container.Register<SecondarySurveyController, ChartDetails>((c, chartDetails) => new SecondarySurveyController(chartDetails, c.Resolve<SecondarySurveyViewModel>(), c.LazyResolve<BodyPartSelectionViewModel, IAdorner>(), c.Resolve<ILookupService>(), c.Resolve<ISecondarySurveyService>(), c.Resolve<IMessenger>()));
            // Keyed on TableRow, as VitalController requests. It uses PatientChartLabViewModel,
            // the same view model type as the enzymes popup.
            container.Register<StandardLayoutController, TableRow>((c, t) => new StandardLayoutController(c.Resolve<PatientChartLabViewModel>(), c.Resolve<IStandardLayoutService>(), c.Resolve<IMessageBoxService>(), t, c.Resolve<ILookupService>()));
        }

        /// <summary>
        /// The three ChartController registrations pass the same dependency list, in the same
        /// order, and differ only in the entry method and the leading argument. Adding a dependency
        /// means editing all three lists and the matching NewChart/OpenChart parameters together.
        /// </summary>
        private static void RegisterChartControllers(Container container)
        {
            // The parameterless registration calls ChartController.NewChart without dispatch
            // details. Each chart gets delegates to ChartController itself, both parameterless and
            // ChartDetails-keyed. That self-reference works only because it is lazy.
            // AuditController, UnitSettingsController and the services are resolved eagerly at
            // chart construction.
            container.Register(c => 
                ChartController.NewChart(
                c.LazyResolve<ChartViewModel>(),
                c.LazyResolve<ActivityLogController, ChartDetails, IView>(),
                c.LazyResolve<VitalController, ChartDetails>(),
                c.LazyResolve<PatientInformationController, ChartDetails, IView>(),
                c.LazyResolve<OtherPatientInfoController, ChartDetails, IView>(),
                c.LazyResolve<PatientChartLabsController, ChartDetails, IView>(), 
                c.LazyResolve<PMHXMedsAllergyController, ChartDetails, IView>(), 
                c.LazyResolve<InjuryAssessmentController, ChartDetails, IView>(), 
                c.LazyResolve<DrainsTubesController, ChartDetails>(),
                c.LazyResolve<ObstetricsController, ChartDetails>(),
                c.LazyResolve<SkinController, ChartDetails>(),
                c.LazyResolve<ExtremitiesController,ChartDetails>(), 
                c.LazyResolve<NotepadController, ChartDetails>(),
                c.LazyResolve<NeuroController>(), 
                c.LazyResolve<ComplaintHistoryController>(), 
                c.LazyResolve<DispatchChartController>(),
                c.LazyResolve<AssociatedPatientsController>(),
                c.LazyResolve<ReferringReceivingController, ChartDetails, IView>(), 
                c.LazyResolve<CrewController, ChartDetails>(), 
                c.LazyResolve<FluidsController, ChartDetails>(), 
                c.LazyResolve<BillingInformationController, IView>(),
                c.LazyResolve<ToolboxController, ChartDetails>(), 
                c.LazyResolve<QuickActionController, ChartDetails>(),
                c.LazyResolve<ProtocolController, ChartDetails, IView>(), 
                c.LazyResolve<CBDefaultController, ChartDetails, string>(), 
                c.LazyResolve<EkgImportAttachmentController, ChartDetails>(),  
                c.LazyResolve<SignatureController, ChartDetails>(), 
                c.LazyResolve<ChartController>(), 
                c.LazyResolve<ChartController, ChartDetails>(),
                c.LazyResolve<PatientChartMedsIVController, ChartDetails, IView>(), 
                c.LazyResolve<TimesController, ChartDetails, TableRow>(), 
                c.LazyResolve<DocumentViewController>(), 
                c.LazyResolve<PrintPreviewController>(),
                c.LazyResolve<ChartUploadStatusController>(), 
                c.LazyResolve<DataValidationSummaryController>(), 
                c.LazyResolve<EKGImportController, ChartDetails>(), 
                c.LazyResolve<AutomatedCollisionController, IView>(),                 c.LazyResolve<AcnUsedController, IView>(), 
                c.LazyResolve<CCSCHPIController, IView>(), 
                c.LazyResolve<SceneController, IView>(),                 
                c.LazyResolve<FollowupController, IView>(), 
                c.Resolve<AuditController>(), 
                c.Resolve<IConfigurationService>(), 
                c.Resolve<IMessageBoxService>(), 
                c.Resolve<IChartService>(), 
                c.Resolve<IActivityLogService>(), 
                c.Resolve<IQuickActionService>(), 
                c.Resolve<INetworkStatusService>(), 
                c.Resolve<IMessenger>(), 
                c.Resolve<IMetadataProvider>(), 
                c.Resolve<ILookupService>(), 
                c.Resolve<ICrewService>(), 
                c.Resolve<UnitSettingsController>(), 
                c.Resolve<IPatientInformationService>(),
               c.LazyResolve<ERMobileChatController>()
                ));
            
            
            
            
            
            // Keyed on DispatchDetails. The value d is passed to NewChart ahead of the same
            // dependency list, so the new chart starts from the caller's dispatch data.
            container.Register<ChartController, DispatchDetails>((c,d) =>
                ChartController.NewChart(
                d,
                c.LazyResolve<ChartViewModel>(),
                c.LazyResolve<ActivityLogController, ChartDetails, IView>(),
                c.LazyResolve<VitalController, ChartDetails>(),
                c.LazyResolve<PatientInformationController, ChartDetails, IView>(),
                c.LazyResolve<OtherPatientInfoController, ChartDetails, IView>(),
                c.LazyResolve<PatientChartLabsController, ChartDetails, IView>(), 
                c.LazyResolve<PMHXMedsAllergyController, ChartDetails, IView>(), 
                c.LazyResolve<InjuryAssessmentController, ChartDetails, IView>(), 
                c.LazyResolve<DrainsTubesController, ChartDetails>(),
                c.LazyResolve<ObstetricsController, ChartDetails>(),
                c.LazyResolve<SkinController, ChartDetails>(),
                c.LazyResolve<ExtremitiesController,ChartDetails>(), 
                c.LazyResolve<NotepadController, ChartDetails>(),
                c.LazyResolve<NeuroController>(), 
                c.LazyResolve<ComplaintHistoryController>(), 
                c.LazyResolve<DispatchChartController>(),
                c.LazyResolve<AssociatedPatientsController>(),
                c.LazyResolve<ReferringReceivingController, ChartDetails, IView>(), 
                c.LazyResolve<CrewController, ChartDetails>(), 
                c.LazyResolve<FluidsController, ChartDetails>(), 
                c.LazyResolve<BillingInformationController, IView>(),
                c.LazyResolve<ToolboxController, ChartDetails>(), 
                c.LazyResolve<QuickActionController, ChartDetails>(),
                c.LazyResolve<ProtocolController, ChartDetails, IView>(), 
                c.LazyResolve<CBDefaultController, ChartDetails, string>(), 
                c.LazyResolve<EkgImportAttachmentController, ChartDetails>(),  
                c.LazyResolve<SignatureController, ChartDetails>(), 
                c.LazyResolve<ChartController>(), 
                c.LazyResolve<ChartController, ChartDetails>(),
                c.LazyResolve<PatientChartMedsIVController, ChartDetails, IView>(), 
                c.LazyResolve<TimesController, ChartDetails, TableRow>(), 
                c.LazyResolve<DocumentViewController>(), 
                c.LazyResolve<PrintPreviewController>(),
                c.LazyResolve<ChartUploadStatusController>(), 
                c.LazyResolve<DataValidationSummaryController>(), 
                c.LazyResolve<EKGImportController, ChartDetails>(), 
                c.LazyResolve<AutomatedCollisionController, IView>(), 
                c.LazyResolve<AcnUsedController, IView>(), 
                c.LazyResolve<CCSCHPIController, IView>(), 
                c.LazyResolve<SceneController, IView>(), 
                c.LazyResolve<FollowupController, IView>(),
                c.Resolve<AuditController>(), 
                c.Resolve<IConfigurationService>(), 
                c.Resolve<IMessageBoxService>(), 
                c.Resolve<IChartService>(), 
                c.Resolve<IActivityLogService>(), 
                c.Resolve<IQuickActionService>(), 
                c.Resolve<INetworkStatusService>(), 
                c.Resolve<IMessenger>(), 
                c.Resolve<IMetadataProvider>(), 
                c.Resolve<ILookupService>(), 
                c.Resolve<ICrewService>(), 
                c.Resolve<UnitSettingsController>(),
                c.Resolve<IPatientInformationService>(),
                c.LazyResolve<ERMobileChatController>()
                ));

            // Keyed on ChartDetails and built through ChartController.OpenChart instead of
            // NewChart. PatientRecord, Dispatch, Home, QuickAction and AssociatedPatients
            // controllers request this key lazily.
            container.Register<ChartController, ChartDetails>((c, d) => 
                ChartController.OpenChart(
                d,
                c.LazyResolve<ChartViewModel>(),
                c.LazyResolve<ActivityLogController, ChartDetails, IView>(),
                c.LazyResolve<VitalController, ChartDetails>(),
                c.LazyResolve<PatientInformationController, ChartDetails, IView>(),
                c.LazyResolve<OtherPatientInfoController, ChartDetails, IView>(),
                c.LazyResolve<PatientChartLabsController, ChartDetails, IView>(), 
                c.LazyResolve<PMHXMedsAllergyController, ChartDetails, IView>(), 
                c.LazyResolve<InjuryAssessmentController, ChartDetails, IView>(), 
                c.LazyResolve<DrainsTubesController, ChartDetails>(),
                c.LazyResolve<ObstetricsController, ChartDetails>(),
                c.LazyResolve<SkinController, ChartDetails>(),
                c.LazyResolve<ExtremitiesController,ChartDetails>(), 
                c.LazyResolve<NotepadController, ChartDetails>(),
                c.LazyResolve<NeuroController>(), 
                c.LazyResolve<ComplaintHistoryController>(), 
                c.LazyResolve<DispatchChartController>(),
                c.LazyResolve<AssociatedPatientsController>(),
                c.LazyResolve<ReferringReceivingController, ChartDetails, IView>(), 
                c.LazyResolve<CrewController, ChartDetails>(), 
                c.LazyResolve<FluidsController, ChartDetails>(), 
                c.LazyResolve<BillingInformationController, IView>(),
                c.LazyResolve<ToolboxController, ChartDetails>(), 
                c.LazyResolve<QuickActionController, ChartDetails>(),
                c.LazyResolve<ProtocolController, ChartDetails, IView>(), 
                c.LazyResolve<CBDefaultController, ChartDetails, string>(), 
                c.LazyResolve<EkgImportAttachmentController, ChartDetails>(),  
                c.LazyResolve<SignatureController, ChartDetails>(), 
                c.LazyResolve<ChartController>(), 
                c.LazyResolve<ChartController, ChartDetails>(),
                c.LazyResolve<PatientChartMedsIVController, ChartDetails, IView>(), 
                c.LazyResolve<TimesController, ChartDetails, TableRow>(), 
                c.LazyResolve<DocumentViewController>(), 
                c.LazyResolve<PrintPreviewController>(),
                c.LazyResolve<ChartUploadStatusController>(), 
                c.LazyResolve<DataValidationSummaryController>(), 
                c.LazyResolve<EKGImportController, ChartDetails>(), 
                c.LazyResolve<AutomatedCollisionController, IView>(), 
                c.LazyResolve<AcnUsedController, IView>(), 
                c.LazyResolve<CCSCHPIController, IView>(), 
                c.LazyResolve<SceneController, IView>(), 
                c.LazyResolve<FollowupController, IView>(),
                c.Resolve<AuditController>(), 
                c.Resolve<IConfigurationService>(), 
                c.Resolve<IMessageBoxService>(), 
                c.Resolve<IChartService>(), 
                c.Resolve<IActivityLogService>(), 
                c.Resolve<IQuickActionService>(), 
                c.Resolve<INetworkStatusService>(), 
                c.Resolve<IMessenger>(), 
                c.Resolve<IMetadataProvider>(), 
                c.Resolve<ILookupService>(), 
                c.Resolve<ICrewService>(), 
                c.Resolve<UnitSettingsController>(),
                c.Resolve<IPatientInformationService>(),
                c.LazyResolve<ERMobileChatController>()));
             
        }

        /// <summary>
        /// Splash and upload-status controllers, both parameterless.
        /// </summary>
        private static void RegisterMiscelleneousControllerDependencies(Container container)
        {
            // SplashController resolves the allergy service eagerly. ApplicationController holds
            // it only as a delegate, so that service is not needed until the splash is built.
            container.Register(c => new SplashController(c.Resolve<SplashViewModel>(), c.Resolve<IMessenger>(), c.Resolve<IPMHXMedsAllergyService>()));
            // Requested lazily by every ChartController factory and by PatientRecordController.
            container.Register(c => new ChartUploadStatusController(c.Resolve<ChartUploadStatusViewModel>( ), c.Resolve<IMessenger>( ), c.Resolve<IMessageBoxService>( )));
        }

        /// <summary>
        /// The root registration, which ties login, settings, home and data store services
        /// together.
        /// </summary>
        private static void RegisterApplicationController(Container container)
        {
            // Login, alternate login and service settings are resolved eagerly. LoginController's
            // own factory takes ApplicationController lazily, so that cycle stays deferred.
            // HomeController, SplashController and ERMobileChatController come as delegates, so
            // constructing ApplicationController does not build the home screen tree.
            container.Register(c => new ApplicationController(
                    c.Resolve<LoginController>(), 
                    c.Resolve<AlternateLoginController>(),
                    c.Resolve<ServiceSettingController>(),
                    c.LazyResolve<HomeController>(),
                    c.Resolve<IMessageBoxService>(),
                    c.Resolve<IMessenger>(),
                    c.Resolve<IApplicationService>(),
                    c.Resolve<IDataStoreService>(),
                    c.Resolve<INetworkStatusService>(),
                    c.Resolve<IConfigurationService>(),
                    c.LazyResolve<SplashController>(),
                    c.Resolve<IMetadataProvider>(),
                    c.Resolve<IDatabase>(),
                    c.Resolve<ILookupGateway>(), c.LazyResolve<ERMobileChatController>()
                ));
        }

        /// <summary>
        /// Login-related controllers, each parameterless.
        /// </summary>
        private static void RegisterLoginController(Container container)
        {
            // LoginViewModel and ApplicationController both come as delegates.
            // ApplicationController resolves this controller eagerly, so an eager Resolve here
            // would recurse without end.
            container.Register<LoginController>(c => new LoginController(
                             c.LazyResolve<LoginViewModel>(),
                             c.Resolve<IUserService>(),
                             c.Resolve<IAuthenticationService>(),
                             c.Resolve<IAuthorizationService>(),
                             c.Resolve<IMessageBoxService>(),
                             c.LazyResolve<ApplicationController>(),
                             c.Resolve<IChartService>()));

            // Only the view model delegate and the message box service are needed.
            container.Register<AlternateLoginController>(c => new AlternateLoginController(
                             c.LazyResolve<AlternateLoginViewModel>(),
                             c.Resolve<IMessageBoxService>()));

            // Resolved eagerly by ApplicationController and lazily by AdminController.
            container.Register<ServiceSettingController>(c => new ServiceSettingController(
                             c.LazyResolve<ServiceSettingViewModel>(),
                             c.Resolve<IMessageBoxService>()));
        }

        /// <summary>
        /// The home screen and the controllers it holds, with the home registration last.
        /// </summary>
        private static void RegisterHomeControllerDependencies(Container container)
        {
            // Charts are opened through a ChartDetails delegate, and upload status, print preview
            // and chat through parameterless delegates.
            container.Register(c => new PatientRecordController(c.LazyResolve<ChartController, ChartDetails>(), c.Resolve<IChartService>(), c.Resolve<IMessageBoxService>(), 
                                                                c.Resolve<IMessenger>(),  c.Resolve<IMetadataProvider>(), c.Resolve<AuditController>(), c.LazyResolve<ChartUploadStatusController>(), c.LazyResolve<PrintPreviewController>(),
                                                                c.LazyResolve<ERMobileChatController>()));
            // Resolved eagerly by DispatchController, HomeController and every ChartController
            // factory.
            container.Register(c => new UnitSettingsController(c.Resolve<IUserService>(), c.Resolve<IUnitSettingService>(), c.Resolve<IConfigurationService>()));
            // DispatchController opens charts through the ChartDetails delegate and resolves
            // UnitSettingsController eagerly.
            container.Register(c => new DispatchController(c.Resolve<IDispatchService>(), c.Resolve<IMessageBoxService>(), c.Resolve<IChartService>(), c.LazyResolve<ChartController, ChartDetails>(), c.Resolve<IUnitSettingService>( ), c.Resolve<IConfigurationService>( ), c.Resolve<UnitSettingsController>( ), c.Resolve<IMessenger>( )));
            // Unlike the other controllers here, SupportController takes IConfigurationService as
            // a delegate, so the configuration service is resolved only when it is invoked.
            container.Register(c => new SupportController(c.Resolve<ISupportService>(), c.Resolve<IMessageBoxService>(),c.LazyResolve<IConfigurationService>()));
            // The service settings controller is a delegate here, although ApplicationController
            // resolves the same type eagerly.
            container.Register(c => new AdminController(c.LazyResolve<ServiceSettingController>(), c.Resolve<IConfigurationService>(), c.Resolve<IDataStoreService>(), c.Resolve<IMessageBoxService>()));
            container.Register(c => new DocumentViewController(c.Resolve<DocumentViewModel>(),c.Resolve<IMessageBoxService>(),c.Resolve<IDocumentViewerService>()));
            // Resolving HomeController eagerly resolves UnitSettings, Dispatch, Support, Admin and
            // PatientRecord controllers, along with their own eager dependencies. It holds all
            // three ChartController delegates: parameterless, DispatchDetails and ChartDetails.
            container.Register(c => new HomeController(
                    c.Resolve<HomeViewModel>(),
                    c.Resolve<UnitSettingsController>(),
                    c.Resolve<DispatchController>(),
                    c.Resolve<SupportController>(),
                    c.Resolve<AdminController>(),
                    c.Resolve<PatientRecordController>(),
                    c.LazyResolve<DocumentViewController>(),
                    c.Resolve<IApplicationService>(),
                    c.LazyResolve<ChartController>(),
                    c.LazyResolve<ChartController,DispatchDetails>(),
                    c.LazyResolve<ChartController, ChartDetails>(),
                    c.Resolve<INetworkStatusService>( ),
                    c.Resolve<IDispatchService>( ),
                    c.Resolve<IMessageBoxService>( ),
                    c.Resolve<IMessenger>( ),
                    c.Resolve<IUserService>( )
                ));
        }

    }
}
