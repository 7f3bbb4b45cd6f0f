using System.Collections.ObjectModel;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the history of a quick action button: the times the action was done on the chart.
    /// </summary>
    public class QuickActionHistoryViewModel : ViewModel<IQuickActionHistory>
    {
        #region Instance Variables
        private string majorTitle;
        private string minorTitle;
        private ObservableCollection<QuickActionHistoryButton> actionItems;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the QuickActionHistoryViewModel class.
        /// </summary>
        /// <param name="view">IQuickActionHistory</param>
        public QuickActionHistoryViewModel(IQuickActionHistory view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the major title of the action.
        /// </summary>
        public string MajorTitle
        {
            get { return this.majorTitle; }
            set
            {
                this.majorTitle = value;
                this.RaisePropertyChanged("MajorTitle");
            }
        }

        /// <summary>
        /// Gets or sets the minor title of the action.
        /// </summary>
        public string MinorTitle
        {
            get { return this.minorTitle; }
            set
            {
                this.minorTitle = value;
                this.RaisePropertyChanged("MinorTitle");
            }
        }

        /// <summary>
        /// Gets or sets the times the action was done, newest first.
        /// </summary>
        public ObservableCollection<QuickActionHistoryButton> ActionItems
        {
            get { return this.actionItems; }
            set
            {
                this.actionItems = value;
                this.RaisePropertyChanged("ActionItems");
            }
        }
        #endregion
    }
}
