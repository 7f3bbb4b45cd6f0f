namespace telviRo.Application.Controllers
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Framework;
    using telviRo.Framework.Messaging;

    /// <summary>
    /// Shows the splash window while the application downloads and loads its data, shows the
    /// progress that ApplicationController sends as SplashMessage, and loads the ICD9 search list
    /// that the PMHX screens need before they allow editing.
    /// </summary>
    public class SplashController : Controller
    {
        #region Variables

        /// <summary>
        /// The splash view model.
        /// </summary>
        private SplashViewModel model;

        /// <summary>
        /// The messenger that carries the progress messages.
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// The PMHX service that gives the ICD9 search list.
        /// </summary>
        private IPMHXMedsAllergyService pmhxMedsAllergyService;

        /// <summary>
        /// The thread that loads the ICD9 search list.
        /// </summary>
        private Thread pmhxSearchThread;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SplashController class and shows the splash window.
        /// </summary>
        /// <param name="model">The splash view model.</param>
        /// <param name="messenger">The messenger.</param>
        /// <param name="pmhxMedsAllergyService">The PMHX meds allergy service.</param>
        public SplashController(SplashViewModel model, IMessenger messenger, IPMHXMedsAllergyService pmhxMedsAllergyService)
        {
            this.model = model;
            this.messenger = messenger;
            this.pmhxMedsAllergyService = pmhxMedsAllergyService;
            this.messenger.Register<SplashMessage>(this, this.OnSplashMessage);
            ExecuteAction.OnUIThread(() => this.model.Show(), false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the ICD9 search list on a thread of its own, so the tables load meanwhile. The list
        /// is kept in FenveVoContext and TreeViewControl builds the node tree from it, which marks
        /// the ICD9 file as created.
        /// </summary>
        public void StartPMHXSearchDetailsForIcd9Layout()
        {
            this.pmhxSearchThread = new Thread(() =>
            {
                using (new Tracer("SplashController-StartPMHXSearchDetailsForIcd9Layout"))
                {
                    var searchDetails = this.pmhxMedsAllergyService.PMHXSearchDetailsForIcd9Layout;
                    FenveVoContext.Current.PMHXSearchDetailsAsPmhxObject = searchDetails;
                    TreeViewControl.OnLoaded(new ObservableCollection<object>(searchDetails.Cast<object>()));
                }
            });
            this.pmhxSearchThread.IsBackground = true;
            this.pmhxSearchThread.Start();
        }

        /// <summary>
        /// Shows the status and progress of a splash message.
        /// </summary>
        /// <param name="message">The splash message.</param>
        private void OnSplashMessage(SplashMessage message)
        {
            ExecuteAction.OnUIThread(() =>
            {
                this.model.StatusMessage = message.StatusMessage;
                this.model.ProgressValue = message.ProgressValue;
            }, false);
        }

        /// <summary>
        /// Closes the splash window and stops listening to the messages.
        /// </summary>
        /// <param name="disposing">disposing value</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.messenger.Unregister<SplashMessage>(this);
                ExecuteAction.OnUIThread(() => this.model.Close(), false);
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
