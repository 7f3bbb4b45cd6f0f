using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View Model of Splash View.
    /// </summary>
    public class SplashViewModel : ViewModel<ISplashView>
    {
        #region Member Variables
        private string statusMessage;

        private ICommand cancelCommand;

        /// <summary>
        /// Not clamped here; whatever value is set is passed straight to the binding.
        /// </summary>
        private int progressValue;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SplashViewModel class.
        /// </summary>
        /// <param name="view">View Object of Splash view.</param>
        public SplashViewModel(ISplashView view) : base(view)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        public string StatusMessage
        {
            get
            {
                return this.statusMessage;
            }
            set
            {
                this.statusMessage = value;
                this.RaisePropertyChanged("StatusMessage");
            }
        }

        /// <summary>
        /// Gets or sets the progress value.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                this.progressValue = value;
                this.RaisePropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand;
            }

            // No change notification, so the command must be assigned before the view binds to it.
            set
            {
                this.cancelCommand = value;
            }
        }

        #endregion
    }
}
