using System;
using System.ComponentModel;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// ViewModel for the burn assessment of the secondary survey: the burns assessed, by the total
    /// body surface area or by the rule of nines, with the patient's weight and the share of the
    /// body burned. The survey is told when the kind of assessment changes, so it shows the body
    /// areas that kind uses.
    /// </summary>
    public class SecondarySurveyBurnAssessmentViewModel : BaseViewModel
    {
        #region Instance Variables
        private BurnsAssessment assessment;
        private int patientWeight;
        private object weightType;
        private int bodyBurned;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the burns assessed.
        /// </summary>
        public BurnsAssessment Assessment
        {
            get { return this.assessment; }
            set
            {
                INotifyPropertyChanged previous = this.assessment as INotifyPropertyChanged;
                if (previous != null)
                {
                    this.RemoveWeakEventListener(previous, this.OnAssessmentChanged);
                }

                this.assessment = value;
                INotifyPropertyChanged current = this.assessment as INotifyPropertyChanged;
                if (current != null)
                {
                    this.AddWeakEventListener(current, this.OnAssessmentChanged);
                }

                this.RaisePropertyChanged("Assessment");
            }
        }

        /// <summary>
        /// Gets or sets what is done when the kind of assessment changes; it is given true for the
        /// total body surface area.
        /// </summary>
        public Action<bool> BurnAssessmentTypeChanged { get; set; }

        /// <summary>
        /// Gets or sets the patient's weight.
        /// </summary>
        public int PatientWeight
        {
            get { return this.patientWeight; }
            set
            {
                this.patientWeight = value;
                this.RaisePropertyChanged("PatientWeight");
            }
        }

        /// <summary>
        /// Gets or sets the unit of the patient's weight.
        /// </summary>
        public object WeightType
        {
            get { return this.weightType; }
            set
            {
                this.weightType = value;
                this.RaisePropertyChanged("WeightType");
            }
        }

        /// <summary>
        /// Gets or sets the share of the body burned, in percent.
        /// </summary>
        public int BodyBurned
        {
            get { return this.bodyBurned; }
            set
            {
                this.bodyBurned = value;
                this.RaisePropertyChanged("BodyBurned");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Tells the survey when the kind of assessment changes.
        /// </summary>
        private void OnAssessmentChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsTotalBody" && this.BurnAssessmentTypeChanged != null)
            {
                this.BurnAssessmentTypeChanged(this.assessment.IsTotalBody);
            }
        }
        #endregion
    }
}
