using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the chart upload status window: the progress of the upload and the message that goes with it.
    /// </summary>
    public class ChartUploadStatusViewModel : ViewModel<IChartUploadStatusView>
    {
        #region Instance Variables
        private string statusMessage;
        private int progressValue;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ChartUploadStatusViewModel class.
        /// </summary>
        /// <param name="view">IChartUploadStatusView</param>
        public ChartUploadStatusViewModel(IChartUploadStatusView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        public string StatusMessage
        {
            get { return this.statusMessage; }
            set
            {
                this.statusMessage = value;
                this.RaisePropertyChanged("StatusMessage");
            }
        }

        /// <summary>
        /// Gets or sets the progress value, in percent.
        /// </summary>
        public int ProgressValue
        {
            get { return this.progressValue; }
            set
            {
                this.progressValue = value;
                this.RaisePropertyChanged("ProgressValue");
            }
        }
        #endregion
    }
}
