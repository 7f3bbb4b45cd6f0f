using System.Collections.ObjectModel;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the data validation summary window: one row per validation rule the chart fails.
    /// </summary>
    public class DataValidationSummaryViewModel : BaseViewModel<IDataValidationSummaryView>
    {
        #region Instance Variables
        private ObservableCollection<DataValidationSummaryModel> validationRules = new ObservableCollection<DataValidationSummaryModel>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the DataValidationSummaryViewModel class.
        /// </summary>
        /// <param name="view">IDataValidationSummaryView</param>
        public DataValidationSummaryViewModel(IDataValidationSummaryView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the rules the chart fails.
        /// </summary>
        public ObservableCollection<DataValidationSummaryModel> ValidationRules
        {
            get { return this.validationRules; }
            set
            {
                this.validationRules = value;
                this.RaisePropertyChanged("ValidationRules");
            }
        }
        #endregion
    }
}
