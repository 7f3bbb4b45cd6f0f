namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A comment step of a protocol's chart: a question put to the crew, saved as done when they
    /// answer yes.
    /// </summary>
    public class ProtocolCommentViewModel : ProtocolCommandViewModel
    {
        #region Instance Variables
        private string comments;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ProtocolCommentViewModel class.
        /// </summary>
        /// <param name="chart">The protocol whose chart holds the step.</param>
        public ProtocolCommentViewModel(ProtocolViewModel chart)
            : base(chart)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the question put to the crew.
        /// </summary>
        public string Comments
        {
            get { return this.comments; }
            set
            {
                this.comments = value;
                this.RaisePropertyChanged("Comments");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A copy of the step, as defined and not done, in another chart.
        /// </summary>
        public override ProtocolStepViewModel Clone(ProtocolViewModel chart)
        {
            ProtocolCommentViewModel copy = this.CopyCommandTo(new ProtocolCommentViewModel(chart));
            copy.Comments = this.Comments;
            return copy;
        }
        #endregion
    }
}
