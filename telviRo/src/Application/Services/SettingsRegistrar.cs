/*
 * Fills a Funq container with the database settings: a debug logger, the current database name and
 * password, a connection string built from them, a connection manager and a database on top of it,
 * plus a keyboard-behaviour setting. Each registration resolves the ones made before it, so the
 * order of these lines matters.
 */
using Funq;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Registers the settings dependencies for the database.
    /// </summary>
    public class SettingsRegistrar : IRegistrar
    {
        /// <summary>
        /// Registers dependencies with the specified container.
        /// </summary>
        /// <param name="container">The dependency injection container.</param>
        public void RegisterDependencies(Container container)
        {
            container.Register<ILog>(c => new DebugLogger());
            // Name and password are read once, at registration; later changes to
            // FenveVoContext.Current are not seen by these named strings.
            container.Register<string>("Database", FenveVoContext.Current.CurrentDatabaseName);
            container.Register<string>("Password", FenveVoContext.Current.DatabasePassword);
            // With database "x.sdf" and password "p", this gives "data
            // source=x.sdf;password=p;encrypt database=TRUE;".
            container.Register<string>("ConnectionString", string.Format("data source={0};password={1};encrypt database=TRUE;", container.ResolveNamed<string>("Database"), container.ResolveNamed<string>("Password")));
            container.Register<ConnectionManager>(new ConnectionManager(container.ResolveNamed<string>("ConnectionString")));
            container.Register<IDatabase>(new Database(container.Resolve<ConnectionManager>()));
            // IConfigurationService is not registered here, so it must already be in the container
            // before this method runs.
            container.Register<string>("KeyboardBehavior", container.Resolve<IConfigurationService>().GetSetting("KeyboardBehavior"));
        }
    }
}
