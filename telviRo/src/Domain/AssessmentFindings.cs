/*
 * Pairs free-text findings with a location and a findings id. Setters store and then raise
 * RaisePropertyChanged by literal name.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// The findings entered for one body location.
    /// </summary>
    public class AssessmentFindings : Model
    {
        #region Fields

        private string findings;
        /// <summary>
        /// Both ids are typed object, so any value, including null, is accepted and a reader must
        /// cast to use it.
        /// </summary>
        private object locationId;
        private object findingsId;

        #endregion

        #region Properties

        public string Findings
        {
            get
            {
                return this.findings;
            }
            set
            {
                this.findings = value;
                this.RaisePropertyChanged("Findings");
            }
        }

        public object LocationId
        {
            get
            {
                return this.locationId;
            }
            set
            {
                this.locationId = value;
                this.RaisePropertyChanged("LocationId");
            }
        }

        public object FindingsId
        {
            get
            {
                return this.findingsId;
            }
            set
            {
                this.findingsId = value;
                this.RaisePropertyChanged("FindingsId");
            }
        }

        #endregion
    }
}
