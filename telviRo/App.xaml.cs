using System.Windows;
using telviRo.Application.Services;
using telviRo.Framework;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;

namespace telviRo
{
    /// <summary>
    /// The program's start: fills the container and runs the application controller.
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// ServiceRegistrar comes before SettingsRegistrar, which resolves IConfigurationService
        /// at once; the controllers and view models follow. Run resolves ApplicationController
        /// once every registrar has run.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ExecuteAction.Initialize();

            var bootstrapper = new Bootstrapper();
            bootstrapper.Container.Register<IApplicationService>(new ApplicationService());
            bootstrapper.AddRegistrar(new ServiceRegistrar());
            bootstrapper.AddRegistrar(new SettingsRegistrar());
            bootstrapper.AddRegistrar(new ControllerRegistrar());
            bootstrapper.AddRegistrar(new ViewModelRegistrar());
            bootstrapper.Run();
        }
    }
}
