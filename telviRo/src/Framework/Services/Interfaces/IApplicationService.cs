using System.Windows;

namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Provides methods to control the Application object.
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// Sets the ShutDownMode property of the Application object
        /// </summary>
        void SetApplicationShutdownMode(ShutdownMode mode);

        /// <summary>
        /// Sets the main window of the mobile application.
        /// </summary>
        /// <param name="view">Reference to the main window. In this case, it is a logical view.</param>
        void SetApplicationMainWindow(IView view);

        /// <summary>
        /// Causes the application to shut down.
        /// </summary>
        void Shutdown();
     }
}
