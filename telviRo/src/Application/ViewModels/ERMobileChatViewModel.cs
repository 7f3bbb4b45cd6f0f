using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the ER chat window of a chart: the messages exchanged with the receiving hospital, newest first, and the message being written.
    /// </summary>
    public class ERMobileChatViewModel : BaseViewModel<IERMobileChatView>
    {
        #region Instance Variables
        private decimal prid;
        private decimal recId;
        private string enterMobileMsgtoER = string.Empty;
        private ObservableCollection<ERMobileChatModel> gridValue = new ObservableCollection<ERMobileChatModel>();
        private ICommand sendChatCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ERMobileChatViewModel class.
        /// </summary>
        /// <param name="view">IERMobileChatView</param>
        public ERMobileChatViewModel(IERMobileChatView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the chart the messages belong to.
        /// </summary>
        public decimal PRID
        {
            get { return this.prid; }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged("PRID");
            }
        }

        /// <summary>
        /// Gets or sets the receiving hospital the messages go to.
        /// </summary>
        public decimal RecId
        {
            get { return this.recId; }
            set
            {
                this.recId = value;
                this.RaisePropertyChanged("RecId");
            }
        }

        /// <summary>
        /// Gets or sets the message being written to the ER.
        /// </summary>
        public string EnterMobileMsgtoER
        {
            get { return this.enterMobileMsgtoER; }
            set
            {
                this.enterMobileMsgtoER = value;
                this.RaisePropertyChanged("EnterMobileMsgtoER");
            }
        }

        /// <summary>
        /// Gets or sets the messages shown.
        /// </summary>
        public ObservableCollection<ERMobileChatModel> GridValue
        {
            get { return this.gridValue; }
            set
            {
                this.gridValue = value;
                this.RaisePropertyChanged("GridValue");
            }
        }

        /// <summary>
        /// Gets or sets the command that sends the message.
        /// </summary>
        public ICommand SendChatCommand
        {
            get { return this.sendChatCommand; }
            set { this.sendChatCommand = value; }
        }
        #endregion
    }
}
