/*
 * Maps each service and gateway interface to a factory or a ready-made instance on a Funq
 * Container, so ViewModels can get their dependencies by resolving interfaces.
 * RegisterDependencies runs six private groups of registrations. Most gateways are built from the
 * container's IDatabase, and most services are built from the gateway they wrap, with a few also
 * taking other services. Each factory lambda runs only when its interface is resolved, so a
 * registration may depend on one made by a later group, provided every group has run before the
 * first Resolve. IDatabase and IMessageBoxServiceView are resolved here but not registered by this
 * class, so they must be on the container before anything that needs them is resolved.
 */
using Funq;

using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework;
using telviRo.Data.Gateways;
using telviRo.Data.Gateways.Interfaces;

namespace telviRo.Application.Services
{
    /// <summary>
    /// This class manages the registration of services for use by
    /// our IocContainer.  All services should be registered here for injection into ViewModels.
    /// </summary>
    public class ServiceRegistrar : IRegistrar
    {
        /// <summary>
        /// Entry point from IRegistrar; call it on a container before resolving anything from it.
        /// The group order is not a dependency order: IChartService, registered in the first group,
        /// needs ILookupService from the last group, and this works only because factories are
        /// deferred until Resolve.
        /// </summary>
        public void RegisterDependencies(Container container)
        {
            RegisterHomeViewServices(container);
            RegisterFrameworkServices(container);
            RegisterGatewayServices(container);
            RegisterChartViewServices(container);
            RegisterVitalsViewServices(container);
            RegisterLookupServices(container);
        }

        private static void RegisterHomeViewServices(Container container)
        {
            container.Register<IUserService>(c =>
                       new UserService(c.Resolve<IUserGateway>())
            );

            // AuthenticationService takes nothing from the container, but it is still registered
            // through a factory, so it is created when resolved rather than here.
            container.Register<IAuthenticationService>(c =>
                       new AuthenticationService()
            );

            container.Register<IAuthorizationService>(c =>
                       new AuthorizationService(c.Resolve<IUserGateway>())
            );

            // UnitSettingService resolves IUserService, registered just above, together with
            // IUnitSettingsGateway from RegisterGatewayServices.
            container.Register<IUnitSettingService>(c =>
                       new UnitSettingService(c.Resolve<IUserService>(), c.Resolve<IUnitSettingsGateway>())
            );

            container.Register<ISupportService>(c =>
                       new SupportService(c.Resolve<ISupportGateway>())
            );

            // IChartService is served by PatientRecordService. Its factory pulls two gateways and
            // two services: IPatientInformationService from RegisterChartViewServices and
            // ILookupService from RegisterLookupServices. Resolving it before either of those
            // groups has run leaves that dependency unregistered.
            container.Register<IChartService>(c =>
                       new PatientRecordService(c.Resolve<IUserGateway>(), c.Resolve<IChartGateway>()
                       , c.Resolve<IPatientInformationService>(), c.Resolve<ILookupService>())
            );

            container.Register<IDispatchService>(c =>
                       new DispatchService(c.Resolve<IDispatchGateway>())
            );
        }

        private static void RegisterFrameworkServices(Container container)
        {
            // Unlike the factory registrations, this overload stores one ConfigurationService
            // created now, during registration, and returns that same object on every resolve.
            container.Register<IConfigurationService>(new ConfigurationService());

            // DataStoreService here and SqlCeMetadataProvider below both wrap the container's
            // IDatabase.
            container.Register<IDataStoreService>(c =>
                       new DataStoreService(c.Resolve<IDatabase>())
            );

            // IMessageBoxServiceView is not registered by this class, so resolving
            // IMessageBoxService needs it to be supplied to the container beforehand.
            container.Register<IMessageBoxService>(c =>
                       new MessageBoxService(c.Resolve<IMessageBoxServiceView>())
            );

            // Registers the static Messenger.Default object itself, so code that resolves
            // IMessenger and code that reads Messenger.Default reach the same messenger.
            container.Register<IMessenger>(Messenger.Default);
            // Like ConfigurationService, one NetworkStatusService is created eagerly at
            // registration and shared by every resolve.
            container.Register<INetworkStatusService>(new NetworkStatusService());
            container.Register<IMetadataProvider>(c => new SqlCeMetadataProvider(c.Resolve<IDatabase>()));
        }

        private static void RegisterGatewayServices(Container container)
        {
            // Every gateway in this method is built the same way, from the container's IDatabase
            // alone. A new gateway needs another entry of this form, plus a service registration
            // that resolves it.
            container.Register<IUserGateway>(c =>
                       new UserGateway(c.Resolve<IDatabase>())
            );

            container.Register<ISupportGateway>(c =>
                       new SupportGateway(c.Resolve<IDatabase>())
            );

            container.Register<IChartGateway>(c =>
                       new ChartGateway(c.Resolve<IDatabase>())
            );

            container.Register<IDispatchGateway>(c =>
                       new DispatchGateway(c.Resolve<IDatabase>())
            );

            container.Register<IUnitSettingsGateway>(c =>
                       new UnitSettingsGateway(c.Resolve<IDatabase>())
            );

            container.Register<IActivityLogGateway>(c =>
                       new ActivityLogGateway(c.Resolve<IDatabase>())
            );

            container.Register<IPatientInformationGateway>(c =>
                       new PatientInformationGateway(c.Resolve<IDatabase>())
            );

            container.Register<IPMHXMedsAllergyGateway>(c =>
                       new PMHXMedsAllergyGateway(c.Resolve<IDatabase>())
            );

            container.Register<IVitalGateway>(c =>
                       new VitalGateway(c.Resolve<IDatabase>())
            );

            container.Register<ILookupGateway>(c =>
                       new LookupGateway(c.Resolve<IDatabase>())
            );

            container.Register<IStandardLayoutGateway>(c =>
                       new StandardLayoutGateway(c.Resolve<IDatabase>())
            );

            container.Register<IAssociatedPatientsGateway>(c =>
                       new AssociatedPatientsGateway(c.Resolve<IDatabase>())
            );

            container.Register<IOtherPatientInfoGateway>(c =>
                       new OtherPatientInfoGateway(c.Resolve<IDatabase>())
            );

            container.Register<IReferringReceivingGateway>(c =>
                       new ReferringReceivingGateway(c.Resolve<IDatabase>())
            );

            container.Register<ICrewGateway>(c =>
                       new CrewGateway(c.Resolve<IDatabase>())
            );

            container.Register<IBillingInformationGateway>(c =>
                       new BillingInformationGateway(c.Resolve<IDatabase>())
            );

            container.Register<IAutomatedCollisionGateway>(c =>
                       new AutomatedCollisionGateway(c.Resolve<IDatabase>())
            );

            container.Register<IFollowupGateway>(c =>
                       new FollowupGateway(c.Resolve<IDatabase>())
            );

            container.Register<IAcnUsedGateway>(c =>
                       new AcnUsedGateway(c.Resolve<IDatabase>())
            );

            container.Register<ICCSCHPIGateway>(c =>
                       new CCSCHPIGateway(c.Resolve<IDatabase>())
            );

            container.Register<ISceneGateway>(c =>
                     new SceneGateway(c.Resolve<IDatabase>())
            );

            container.Register<IQuickActionGateway>(c =>
                       new QuickActionGateway(c.Resolve<IDatabase>())
            );

            container.Register<IProtocolGateway>(c =>
                       new ProtocolGateway(c.Resolve<IDatabase>())
            );

            container.Register<IToolboxGateway>(c =>
                       new ToolboxGateway(c.Resolve<IDatabase>())
            );

            container.Register<IPatientChartMedsIVGateway>(c =>
                       new PatientChartMedsIVGateway(c.Resolve<IDatabase>())
            );

            container.Register<IDocumentViewerGateway>(c =>
                       new DocumentViewerGateway(c.Resolve<IDatabase>())
            );

            container.Register<IAuditGateway>(c =>
                       new AuditGateway(c.Resolve<IDatabase>())
            );

            // ICBDefaultGateway is served by CBEDefaultGateway, and ICBDefaultService in
            // RegisterChartViewServices resolves it.
            container.Register<ICBDefaultGateway>(c =>
                       new CBEDefaultGateway(c.Resolve<IDatabase>())
            );

            container.Register<ISedationGateway>(c =>
                       new SedationGateway(c.Resolve<IDatabase>())
            );

            container.Register<IFluidGateway>(c =>
                     new FluidGateway(c.Resolve<IDatabase>())
            );

        }

        private static void RegisterChartViewServices(Container container)
        {
            // ActivityLogService needs IVitalService, which RegisterVitalsViewServices registers
            // after this method runs. It also reads ILookupGateway directly, not through
            // ILookupService.
            container.Register<IActivityLogService>(c =>
                       new ActivityLogService(c.Resolve<IActivityLogGateway>()
                       , c.Resolve<IVitalService>(), c.Resolve<ILookupGateway>())
            );

            container.Register<IPatientInformationService>(c =>
                       new PatientInformationService(c.Resolve<IPatientInformationGateway>())
            );

            container.Register<IPMHXMedsAllergyService>(c =>
                       new PMHXMedsAllergyService(c.Resolve<IPMHXMedsAllergyGateway>())
            );

            container.Register<IAssociatedPatientsService>(c =>
                       new AssociatedPatientsService(c.Resolve<IAssociatedPatientsGateway>())
            );

            // NotepadService, HospitalSearchService, PatientChartEnzymesService and TimesService
            // take no constructor arguments, so they need no other registration to resolve.
            container.Register<INotepadService>(c =>
                       new NotepadService()
            );

            // The ISecondarySurveyGateway this service needs is the one gateway registered in this
            // method instead of RegisterGatewayServices. That registration comes a few entries
            // below, which is enough because the factory runs only on resolve.
            container.Register<ISecondarySurveyService>(c =>
                       new SecondarySurveyService(c.Resolve<ISecondarySurveyGateway>())
            );

            container.Register<IReferringReceivingService>(c =>
                       new ReferringReceivingService(c.Resolve<IReferringReceivingGateway>())
            );

            container.Register<ICrewService>(c =>
                       new CrewService(c.Resolve<ICrewGateway>())
            );

            container.Register<IOtherPatientInfoService>(c =>
                       new OtherPatientInfoService(c.Resolve<IOtherPatientInfoGateway>())
            );

            // Built from IDatabase alone, the same way as the gateways in RegisterGatewayServices.
            container.Register<ISecondarySurveyGateway>(c =>
                       new SecondarySurveyGateway(c.Resolve<IDatabase>())
            );

            container.Register<IHospitalSearchService>(c =>
                       new HospitalSearchService()
            );

            container.Register<IBillingInformationService>(c =>
                       new BillingInformationService(c.Resolve<IBillingInformationGateway>())
            );

            container.Register<IAutomatedCollisionService>(c =>
                       new AutomatedCollisionService(c.Resolve<IAutomatedCollisionGateway>())
            );

            container.Register<IFollowupService>(c =>
                      new FollowupService(c.Resolve<IFollowupGateway>())
            );

            container.Register<ICCSCHPIService>(c =>
                      new CCSCHPIService(c.Resolve<ICCSCHPIGateway>())
            );

            container.Register<ISceneService>(c =>
                      new SceneService(c.Resolve<ISceneGateway>())
            );

            container.Register<IAcnUsedService>(c =>
                       new AcnUsedService(c.Resolve<IAcnUsedGateway>())
            );

            container.Register<IQuickActionService>(c =>
                       new QuickActionService(c.Resolve<IQuickActionGateway>())
            );

            container.Register<IPatientChartsEnzymesService>(c =>
                       new PatientChartEnzymesService()
            );

            container.Register<IFluidsService>(c =>
                       new FluidsService(c.Resolve<IFluidGateway>())
            );

            // ProtocolService combines its gateway with ILookupService, which
            // RegisterLookupServices registers last.
            container.Register<IProtocolService>(c =>
                       new ProtocolService(c.Resolve<IProtocolGateway>(), c.Resolve<ILookupService>())
            );

            container.Register<IToolboxService>(c =>
                       new ToolboxService(c.Resolve<IToolboxGateway>())
            );

            container.Register<IPatientChartMedsIVService>(c =>
                    new PatientChartMedsIVService(c.Resolve<IPatientChartMedsIVGateway>())
            );

            container.Register<ITimesService>(c =>
                    new TimesService()
            );

            container.Register<IDocumentViewerService>(c =>
                    new DocumentViewerService(c.Resolve<IDocumentViewerGateway>())
            );

            container.Register<IAuditService>(c =>
                    new AuditService(c.Resolve<IAuditGateway>())
            );

            container.Register<ICBDefaultService>(c =>
                   new CBDefaultService(c.Resolve<ICBDefaultGateway>())
            );

            container.Register<ISedationService>(c =>
                    new SedationService(c.Resolve<ISedationGateway>())
            );

        }

        private static void RegisterVitalsViewServices(Container container)
        {
            // IVitalService is resolved by ActivityLogService's factory as well as directly, so
            // any change to its registration affects both.
            container.Register<IVitalService>(c =>
                       new VitalService(c.Resolve<IVitalGateway>())
            );

            container.Register<IStandardLayoutService>(c =>
                       new StandardLayoutService(c.Resolve<IStandardLayoutGateway>())
            );
        }

        private static void RegisterLookupServices(Container container)
        {
            // ILookupService is resolved by the IChartService and IProtocolService factories
            // registered in earlier groups. Those only work if this method has run before either
            // of them is resolved.
            container.Register<ILookupService>(c =>
                       new LookupService(c.Resolve<ILookupGateway>())
            );
        }
    }
}
