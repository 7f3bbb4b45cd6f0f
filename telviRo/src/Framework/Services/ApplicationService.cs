using System.Windows;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Framework.Services
{
    /// <summary>
    /// The running WPF application: its shutdown mode, main window and shutdown.
    /// </summary>
    public class ApplicationService : IApplicationService
    {
        #region IApplicationService Members

        public void SetApplicationShutdownMode(ShutdownMode mode)
        {
            System.Windows.Application.Current.ShutdownMode = mode;
        }

        /// <summary>
        /// view must be a Window.
        /// </summary>
        public void SetApplicationMainWindow(IView view)
        {
            System.Windows.Application.Current.MainWindow = (Window)view;
        }

        public void Shutdown()
        {
            System.Windows.Application.Current.Shutdown();
        }

        #endregion
    }
}
