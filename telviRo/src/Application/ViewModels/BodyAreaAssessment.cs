using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// The assessment of one body area in the secondary survey: the findings chosen for the area
    /// (each marked present or not present) and the free text noted on it.
    /// </summary>
    public class BodyAreaAssessment : Model
    {
        #region Instance Variables
        private object findings;
        private decimal findingsId;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the BodyAreaAssessment class.
        /// </summary>
        /// <param name="bodyPart">The body area assessed.</param>
        public BodyAreaAssessment(HumanBodyPart bodyPart)
        {
            this.BodyPart = bodyPart;
            this.Assessment = new ObservableCollection<FilteredLookupValue>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the body area assessed.
        /// </summary>
        public HumanBodyPart BodyPart { get; private set; }

        /// <summary>
        /// Gets the findings chosen for the area.
        /// </summary>
        public ObservableCollection<FilteredLookupValue> Assessment { get; private set; }

        /// <summary>
        /// Gets or sets the free text noted on the area.
        /// </summary>
        public object Findings
        {
            get { return this.findings; }
            set
            {
                this.findings = value;
                this.RaisePropertyChanged("Findings");
            }
        }

        /// <summary>
        /// Gets or sets the row the free text is kept in.
        /// </summary>
        public decimal FindingsId
        {
            get { return this.findingsId; }
            set
            {
                this.findingsId = value;
                this.RaisePropertyChanged("FindingsId");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes the findings of another assessment of the area as its own.
        /// </summary>
        /// <param name="findings">The findings (FilteredLookupValue items).</param>
        public void SetClonedAssessment(IList findings)
        {
            this.Assessment.Clear();
            findings.OfType<FilteredLookupValue>().ToList().ForEach(f => this.Assessment.Add(f));
        }
        #endregion
    }
}
