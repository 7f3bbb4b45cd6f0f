using System;
using System.Collections.Generic;
using Funq;
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;
using Xunit;

namespace telviRo.Tests.Framework
{
    /// <summary>
    /// The container as the start fills it: the Bootstrapper's container, then the registrars in
    /// the order App adds them. The services and gateways ApplicationController is built with
    /// resolve to the program's own classes, without any WPF type.
    /// </summary>
    public class StartTests
    {
        private readonly Container container;

        public StartTests()
        {
            this.container = new Bootstrapper().Container;
            new ServiceRegistrar().RegisterDependencies(this.container);
            new SettingsRegistrar().RegisterDependencies(this.container);
            new ControllerRegistrar().RegisterDependencies(this.container);
            new ViewModelRegistrar().RegisterDependencies(this.container);
        }

        [Fact]
        public void ServicesAndGatewaysOfTheApplicationControllerResolveToTheProgramsClasses()
        {
            Assert.IsType<DataStoreService>(this.container.Resolve<IDataStoreService>());
            Assert.IsType<NetworkStatusService>(this.container.Resolve<INetworkStatusService>());
            Assert.IsType<ConfigurationService>(this.container.Resolve<IConfigurationService>());
            Assert.IsType<SqlCeMetadataProvider>(this.container.Resolve<IMetadataProvider>());
            Assert.IsType<Database>(this.container.Resolve<IDatabase>());
            Assert.IsType<LookupGateway>(this.container.Resolve<ILookupGateway>());
            Assert.Same(Messenger.Default, this.container.Resolve<IMessenger>());
            // LoginController's services.
            Assert.IsType<UserService>(this.container.Resolve<IUserService>());
            Assert.IsType<AuthenticationService>(this.container.Resolve<IAuthenticationService>());
            Assert.IsType<AuthorizationService>(this.container.Resolve<IAuthorizationService>());
            Assert.IsType<PatientRecordService>(this.container.Resolve<IChartService>());
        }

        [Fact]
        public void MessagesReachTheRecipientsOfTheirBaseType()
        {
            // The splash and upload screens take SplashMessage; a screen may also listen to
            // every message derived from MessageBase.
            IMessenger messenger = new Messenger();
            var received = new List<string>();
            messenger.Register<SplashMessage>(this, m => received.Add("splash " + m.ProgressValue));
            messenger.Register<MessageBase>(this, m => received.Add("any " + ((SplashMessage)m).ProgressValue), true);

            messenger.Send(new SplashMessage { StatusMessage = "40% Downloading users", ProgressValue = 40 });

            Assert.Equal(new[] { "splash 40", "any 40" }, received);
        }
    }
}
