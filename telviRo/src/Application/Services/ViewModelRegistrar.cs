/*
 * Registers factories for the application's view models and their views in a Funq container, so
 * each view model can later be resolved with its view interface injected. RegisterDependencies is
 * the single entry point: it calls RegisterViewModels, then RegisterViews, then registers further
 * view models inline. Each factory is a lambda that Funq runs only at resolve time, so a view
 * model may be registered before the view it needs, as long as everything is registered before the
 * first Resolve. View models are registered under their concrete class, views under their
 * interface.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Application.Views;
using telviRo.Application.Views.Adorners;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using Funq;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Holds information about which objects to register and resolve from the Funq Container.
    /// </summary>
    /// <remarks>
    /// See <see cref="IRegistrar"/>
    /// </remarks>
    public class ViewModelRegistrar : IRegistrar
    {
        #region IRegistrar Members

        /// <summary>
        /// Must run before any view model is resolved. PainQualityViewModel,
        /// PatientChartLabViewModel and PainScaleViewModel are registered both here and in
        /// RegisterViewModels with identical factories, so whichever registration the container
        /// keeps builds the same object graph.
        /// </summary>
        public void RegisterDependencies(Container container)
        {
            // These two calls only fill the container's factory table and resolve nothing, which
            // is why the views can be registered after the view models that depend on them.
            RegisterViewModels(container);
            RegisterViews(container);
            // From here on view models are registered inline. The BodyPartSelection entry below
            // uses Funq's two-type-argument overload, so callers resolve it with an IAdorner
            // argument, which the factory passes to the view model together with its view and the
            // lookup service.
            container.Register(c => new NotepadViewModel(c.Resolve<INotepadView>()));
            container.Register(c => new PainQualityViewModel(c.Resolve<IPainQualityView>()));
            container.Register(c => new PatientRelationshipViewModel(c.Resolve<IPatientRelationshipView>()));

            //Register BodyPartSelection
            container.Register<BodyPartSelectionViewModel, IAdorner>((c, bodyPart) => new BodyPartSelectionViewModel(c.Resolve<IBodyPartSelectionView>(), bodyPart, c.Resolve<ILookupService>()));
            // Each of these factories resolves the view interface that RegisterViews binds; a view
            // interface without a binding there makes the matching view model fail at resolve
            // time, not here.
            container.Register(c => new ImmunizationViewModel(c.Resolve<IImmunizationView>()));
            container.Register(c => new PhysicianViewModel(c.Resolve<IPhysicianView>()));
            container.Register(c => new HospitalSearchViewModel(c.Resolve<IHospitalSearchView>()));
            container.Register(c => new PatientBillingDetailsViewModel(c.Resolve<IPatientBillingDetailsView>()));
            // These two view models take no constructor arguments, so resolving them needs no
            // other registration.
            container.Register(c => new PatientChartLabsEnzymesViewModel());
            container.Register(c => new PatientChartLabsCoagulationViewModel());
            container.Register(c => new ToolboxViewModel(c.Resolve<IToolboxView>()));
            container.Register(c => new QuickActionViewModel(c.Resolve<IQuickActionView>()));
            container.Register(c => new PatientChartLabViewModel(c.Resolve<IPatientChartLabView>()));
            // ProtocolControlViewModel and PatientChartMedsIVViewModel are also built without a
            // view; the lambda parameter is named m from here on but is still the container.
            container.Register(m => new ProtocolControlViewModel());
            container.Register(m => new PatientChartMedsIVViewModel());
            // The view-model name and its view interface differ here: PatientChartPtaIVViewModel
            // receives the IPatientChartIVView bound in RegisterViews.
            container.Register(m => new PatientChartPtaIVViewModel(m.Resolve<IPatientChartIVView>()));
            container.Register(m => new AcnPhoneCallbackViewModel(m.Resolve<IAcnPhoneCallbackView>()));
            container.Register(m => new AcnDeltaForceViewModel(m.Resolve<IAcnDeltaForceView>()));
            container.Register(m => new ExternalReportViewModel(m.Resolve<IExternalReportView>()));
            container.Register(m => new FollowupCommentViewModel(m.Resolve<IFollowupCommentView>()));
            container.Register(m => new AcnSeatLocationViewModel(m.Resolve<IAcnSeatLocationView>()));
            container.Register(m => new NPPHistoryViewModel(m.Resolve<INPPHistoryView>()));
            // The view model and the view interface are spelled differently, so both names must be
            // used exactly as written when either is referenced.
            container.Register(m => new OtherComplientViewModel(m.Resolve<IOtherComplaintView>()));
            // PatientChartPtaMedsViewModel is paired with IPatientChartMedsView, which
            // RegisterViews binds to PatientChartMedsView.
            container.Register(m => new PatientChartPtaMedsViewModel(m.Resolve<IPatientChartMedsView>()));
            container.Register(m => new TimesViewModel(m.Resolve<ITimesView>()));
            // CBDefaultViewModel is built with no arguments and needs no view registration.
            container.Register(m => new CBDefaultViewModel());
            container.Register(m => new DocumentViewModel(m.Resolve<IDocumentViewerView>()));
            container.Register(m => new PrintPreviewViewModel(m.Resolve<IPrintPreviewView>()));
            container.Register(m => new SedationViewModel(m.Resolve<ISedationView>()));
            container.Register(m => new EmailInformationViewModel(m.Resolve<IEmailInformationView>()));
            container.Register(m => new PhoneInformationViewModel(m.Resolve<IPhoneInformationView>()));
            container.Register(m => new OtherEmsViewModel(m.Resolve<IOtherEmsView>()));
            container.Register(c => new PainScaleViewModel(c.Resolve<IPainScaleView>()));
            // BloodProductAdminViewModel takes the IBloodProductPtaAdminView interface, whose name
            // differs from the view model's own.
            container.Register(c => new BloodProductAdminViewModel(c.Resolve<IBloodProductPtaAdminView>()));

        }

        /// <summary>
        /// Records the first group of view-model factories; like RegisterViews it is static and
        /// creates no instance until Resolve is called.
        /// </summary>
        private static void RegisterViewModels(Container container)
        {
            // Except for ChartViewModel, each entry in this method needs only its own view
            // interface from the container.
            container.Register(c => new LoginViewModel(c.Resolve<ILoginView>()));
            container.Register(c => new SplashViewModel(c.Resolve<ISplashView>()));
            container.Register(c => new ChartUploadStatusViewModel(c.Resolve<IChartUploadStatusView>()));
            container.Register(c => new AlternateLoginViewModel(c.Resolve<IAlternateLoginView>()));
            container.Register(c => new ServiceSettingViewModel(c.Resolve<IServiceSettingView>()));
            container.Register(c => new HomeViewModel(c.Resolve<IHomeView>()));
            // ChartViewModel also resolves IChartService and IMessageBoxService, which this class
            // does not register, so resolving it fails unless those services are already in the
            // container.
            container.Register(c => new ChartViewModel(c.Resolve<IChartView>(), c.Resolve<IChartService>(), c.Resolve<IMessageBoxService>()));
            container.Register(c => new PatientDetailsViewModel(c.Resolve<IPatientDetailsView>()));
            container.Register(c => new PatientNeonatalViewModel(c.Resolve<IPatientNeonatalView>()));
            container.Register(c => new PatientNeonatalApgarViewModel(c.Resolve<IPatientNeonatalAPGARView>()));
            container.Register(c => new PMHXMedsAllergySearchViewModel(c.Resolve<IPMHXMedsAllergySearchView>()));
            container.Register(c => new SearchViewModel(c.Resolve<ISearchView>()));
            container.Register(c => new MedicationSearchViewModel(c.Resolve<IMedicationSearchView>()));
            container.Register(c => new VitalsViewModel(c.Resolve<IVitalsView>()));
            container.Register(c => new PainQualityViewModel(c.Resolve<IPainQualityView>()));
            container.Register(c => new EkgImportAttachmentViewModel(c.Resolve<IEkgImportAttachmentView>()));
            container.Register(c => new IabpMaintenanceViewModel(c.Resolve<IIabpMaintenanceView>()));
            container.Register(c => new SecondarySurveyViewModel(c.Resolve<ISecondarySurveyView>()));
            container.Register(c => new PatientChartLabViewModel(c.Resolve<IPatientChartLabView>()));
            container.Register(c => new PediatricTraumaScoreViewModel(c.Resolve<IPediatricTraumaScoreView>()));
            container.Register(c => new DataValidationSummaryViewModel(c.Resolve<IDataValidationSummaryView>()));
            container.Register(c => new EkgCasesViewModel(c.Resolve<IEkgCasesView>()));
            // EkgEventViewModel is matched with the plural IEkgEventsView interface.
            container.Register(c => new EkgEventViewModel(c.Resolve<IEkgEventsView>()));
            container.Register(c => new EkgReportsViewModel(c.Resolve<IEkgReportsView>()));
            // The view interface here is IQuickActionHistory, without the View suffix the other
            // interfaces carry; RegisterViews binds it to QuickActionHistoryView.
            container.Register(c => new QuickActionHistoryViewModel(c.Resolve<IQuickActionHistory>()));
            container.Register(c => new ERMobileChatViewModel(c.Resolve<IERMobileChatView>()));
            container.Register(c => new PainScaleViewModel(c.Resolve<IPainScaleView>()));
        }

        /// <summary>
        /// The windows of the view models. Each resolve makes a new window, so every view model
        /// gets its own.
        /// </summary>
        private static void RegisterViews(Container container)
        {
            // Views take no constructor arguments, so each factory builds its concrete view
            // directly and never calls into the container.
            container.Register<IAcnDeltaForceView>(c => new AcnDeltaForceView());
            container.Register<IAcnPhoneCallbackView>(c => new AcnPhoneCallbackView());
            container.Register<IAcnSeatLocationView>(c => new AcnSeatLocationView());
            container.Register<IAlternateLoginView>(c => new AlternateLoginView());
            container.Register<IBloodProductPtaAdminView>(c => new BloodProductPtaAdminView());
            container.Register<IBodyPartSelectionView>(c => new BodyPartSelectionView());
            container.Register<IChartUploadStatusView>(c => new ChartUploadStatusView());
            container.Register<IChartView>(c => new ChartView());
            container.Register<IDataValidationSummaryView>(c => new DataValidationSummaryView());
            container.Register<IDocumentViewerView>(c => new DocumentViewerView());
            container.Register<IERMobileChatView>(c => new ERMobileChatView());
            container.Register<IEkgCasesView>(c => new EkgCasesView());
            container.Register<IEkgEventsView>(c => new EkgEventsView());
            container.Register<IEkgImportAttachmentView>(c => new EkgImportAttachmentView());
            container.Register<IEkgReportsView>(c => new EkgReportsView());
            container.Register<IEmailInformationView>(c => new EmailInformationView());
            container.Register<IExternalReportView>(c => new ExternalReportView());
            container.Register<IFollowupCommentView>(c => new FollowupCommentView());
            container.Register<IHomeView>(c => new HomeView());
            container.Register<IHospitalSearchView>(c => new HospitalSearchView());
            container.Register<IIabpMaintenanceView>(c => new IabpMaintenanceView());
            container.Register<IImmunizationView>(c => new ImmunizationView());
            container.Register<ILoginView>(c => new LoginView());
            container.Register<IMedicationSearchView>(c => new MedicationSearchView());
            // Views are bound by interface type here, so a view model asking for
            // IMessageBoxServiceView gets a MessageBoxServiceView.
            container.Register<IMessageBoxServiceView>(c => new MessageBoxServiceView());
            container.Register<INPPHistoryView>(c => new NPPHistoryView());
            container.Register<INotepadView>(c => new NotepadView());
            container.Register<IOtherComplaintView>(c => new OtherComplaintView());
            container.Register<IOtherEmsView>(c => new OtherEmsView());
            container.Register<IPMHXMedsAllergySearchView>(c => new PMHXMedsAllergySearchView());
            container.Register<IPainQualityView>(c => new PainQualityView());
            container.Register<IPainScaleView>(c => new PainScaleView());
            container.Register<IPatientBillingDetailsView>(c => new PatientBillingDetailsView());
            container.Register<IPatientChartIVView>(c => new PatientChartIVView());
            container.Register<IPatientChartLabView>(c => new PatientChartLabView());
            container.Register<IPatientChartMedsView>(c => new PatientChartMedsView());
            container.Register<IPatientDetailsView>(c => new PatientDetailsView());
            container.Register<IPatientNeonatalAPGARView>(c => new PatientNeonatalAPGARView());
            container.Register<IPatientNeonatalView>(c => new PatientNeonatalView());
            container.Register<IPatientRelationshipView>(c => new PatientRelationshipView());
            container.Register<IPediatricTraumaScoreView>(c => new PediatricTraumaScoreView());
            container.Register<IPhoneInformationView>(c => new PhoneInformationView());
            container.Register<IPhysicianView>(c => new PhysicianView());
            container.Register<IPrintPreviewView>(c => new PrintPreviewView());
            container.Register<IQuickActionHistory>(c => new QuickActionHistoryView());
            container.Register<IQuickActionView>(c => new QuickActionView());
            container.Register<ISearchView>(c => new SearchView());
            container.Register<ISecondarySurveyView>(c => new SecondarySurveyView());
            container.Register<ISedationView>(c => new SedationView());
            container.Register<IServiceSettingView>(c => new ServiceSettingView());
            container.Register<ISplashView>(c => new SplashView());
            container.Register<ITimesView>(c => new TimesView());
            container.Register<IToolboxView>(c => new ToolboxView());
            // Entries here are in alphabetical order of interface name; adding a view model means
            // adding its view interface here as well, or resolving that view model fails.
            container.Register<IVitalsView>(c => new VitalsView());
        }

        #endregion
    }
}
