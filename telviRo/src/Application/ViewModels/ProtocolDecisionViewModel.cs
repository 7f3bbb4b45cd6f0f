namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A decision step of a protocol's chart: a question whose answers are the steps under it.
    /// </summary>
    public class ProtocolDecisionViewModel : ProtocolStepViewModel
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ProtocolDecisionViewModel class.
        /// </summary>
        /// <param name="chart">The protocol whose chart holds the step.</param>
        public ProtocolDecisionViewModel(ProtocolViewModel chart)
            : base(chart)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// A copy of the decision in another chart.
        /// </summary>
        public override ProtocolStepViewModel Clone(ProtocolViewModel chart)
        {
            return this.CopyDefinitionTo(new ProtocolDecisionViewModel(chart));
        }
        #endregion
    }
}
