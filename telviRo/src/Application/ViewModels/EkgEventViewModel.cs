using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the EKG events window: the events of the chosen case, each marked for import or not.
    /// </summary>
    public class EkgEventViewModel : BaseViewModel<IEkgEventsView>
    {
        #region Instance Variables
        private string windowHeaderTitle;
        private ObservableCollection<EkgEventModel> ekgEvents;
        private bool isEkgEventGridVisible;
        private ICommand import;
        private ICommand cancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the EkgEventViewModel class.
        /// </summary>
        /// <param name="view">IEkgEventsView</param>
        public EkgEventViewModel(IEkgEventsView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the header shown above the event list.
        /// </summary>
        public string WindowHeaderTitle
        {
            get { return this.windowHeaderTitle; }
            set
            {
                this.windowHeaderTitle = value;
                this.RaisePropertyChanged("WindowHeaderTitle");
            }
        }

        /// <summary>
        /// Gets or sets the events of the chosen case.
        /// </summary>
        public ObservableCollection<EkgEventModel> EkgEvents
        {
            get { return this.ekgEvents; }
            set
            {
                this.ekgEvents = value;
                this.RaisePropertyChanged("EkgEvents");
            }
        }

        /// <summary>
        /// Gets or sets whether the event list is shown (it is not when the case has no events).
        /// </summary>
        public bool IsEkgEventGridVisible
        {
            get { return this.isEkgEventGridVisible; }
            set
            {
                this.isEkgEventGridVisible = value;
                this.RaisePropertyChanged("IsEkgEventGridVisible");
            }
        }

        /// <summary>
        /// Gets or sets the import command.
        /// </summary>
        public ICommand Import
        {
            get { return this.import; }
            set { this.import = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }
        #endregion
    }
}
