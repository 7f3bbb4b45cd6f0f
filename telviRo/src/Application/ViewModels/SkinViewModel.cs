using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the skin page of a chart: the skin assessments, either as a list or, where the service applies pertinent negatives, as a list with present and not present marks.
    /// </summary>
    public class SkinViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<object> pertinentskinassessment = new ObservableCollection<object>();
        private bool isPRNEGATIVEApplied;
        private bool isasseseementlistvisible;
        private ICommand defaultSkinCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the assessments offered with pertinent negatives.
        /// </summary>
        public ObservableCollection<object> PERTINENTSKINASSESSMENT
        {
            get { return this.pertinentskinassessment; }
            set { this.pertinentskinassessment = value; }
        }

        /// <summary>
        /// Gets or sets whether the service applies pertinent negatives.
        /// </summary>
        public bool IsPRNEGATIVEApplied
        {
            get { return this.isPRNEGATIVEApplied; }
            set
            {
                this.isPRNEGATIVEApplied = value;
                this.RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }

        /// <summary>
        /// Gets or sets whether the plain list of assessments is shown.
        /// </summary>
        public bool ISASSESEEMENTLISTVISIBLE
        {
            get { return this.isasseseementlistvisible; }
            set
            {
                this.isasseseementlistvisible = value;
                this.RaisePropertyChanged("ISASSESEEMENTLISTVISIBLE");
            }
        }

        /// <summary>
        /// Gets or sets the command that fills the page with the chart defaults.
        /// </summary>
        public ICommand DefaultSkinCommand
        {
            get { return this.defaultSkinCommand; }
            set { this.defaultSkinCommand = value; }
        }
        #endregion
    }
}
