namespace telviRo.Application.Controllers
{
    using System.Data;
    using telviRo.Application.ViewModels;
    using telviRo.Framework;

    /// <summary>
    /// Shows the notice of privacy practices history of the patient, which the billing screen
    /// reads and hands over.
    /// </summary>
    public class NPPHistoryController : Controller
    {
        #region Variables

        /// <summary>
        /// The NPP history view model.
        /// </summary>
        private NPPHistoryViewModel model;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NPPHistoryController class.
        /// </summary>
        /// <param name="model">The NPP history view model.</param>
        /// <param name="nppHistoryInformation">The NPP history rows of the patient.</param>
        public NPPHistoryController(NPPHistoryViewModel model, DataTable nppHistoryInformation)
        {
            this.model = model;
            this.model.NPPHistoryInformation = nppHistoryInformation;
            this.model.CloseCommand = new RelayCommand<NPPHistoryViewModel>(o => this.model.Close());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the history over the billing screen.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="title">The window title.</param>
        /// <returns>The dialog result.</returns>
        public bool? ShowNewWindow(IView parentWindow, string title)
        {
            this.model.DisplayTitle = title;
            return this.model.ShowDialog(parentWindow);
        }

        #endregion
    }
}
