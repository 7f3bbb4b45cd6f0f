/*
 * Holds one row of the injury assessment grid as a set of properties. Each property is backed by a
 * private field, and its setter stores the value and then calls RaisePropertyChanged from the
 * Model base class with the property's own name. The setters compare nothing, so assigning the
 * same value again still raises the notification. No property depends on another, so they can be
 * set in any order. Several values are typed as object, so anything can be stored in them and
 * whoever reads them must cast.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// The assessment of one body area for the injury assessment grid.
    /// </summary>
    public class InjuryAssessment : Model
    {
        #region Fields

        private string assessmentDateTime;
        /// <summary>
        /// Area, Subarea, Assessments, Burns and Findings are object fields, and nothing here
        /// checks the type or nullness of what is stored, so a reader must cast and handle null.
        /// </summary>
        private object area;
        private object subarea;
        private object assessments;
        private object burns;
        private object findings;
        /// <summary>
        /// Present and NotPresent are stored independently, and setting one does not clear or
        /// change the other.
        /// </summary>
        private object present;
        private object notPresent;
        private decimal locationId;
        private decimal prid;

        #endregion

        #region Properties

        /// <summary>
        /// Kept as text exactly as assigned, with no parsing or format check here, so any ordering
        /// or comparison of dates has to convert it first.
        /// </summary>
        public string AssessmentDateTime
        {
            get
            {
                return this.assessmentDateTime;
            }
            set
            {
                this.assessmentDateTime = value;
                this.RaisePropertyChanged("AssessmentDateTime");
            }
        }

        public object Area
        {
            get
            {
                return this.area;
            }
            set
            {
                this.area = value;
                this.RaisePropertyChanged("Area");
            }
        }

        public object Subarea
        {
            get
            {
                return this.subarea;
            }
            set
            {
                this.subarea = value;
                this.RaisePropertyChanged("Subarea");
            }
        }

        public object Assessments
        {
            get
            {
                return this.assessments;
            }
            set
            {
                this.assessments = value;
                this.RaisePropertyChanged("Assessments");
            }
        }

        public object Burns
        {
            get
            {
                return this.burns;
            }
            set
            {
                this.burns = value;
                this.RaisePropertyChanged("Burns");
            }
        }

        public object Findings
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

        public object Present
        {
            get
            {
                return this.present;
            }
            set
            {
                this.present = value;
                this.RaisePropertyChanged("Present");
            }
        }

        public object NotPresent
        {
            get
            {
                return this.notPresent;
            }
            set
            {
                this.notPresent = value;
                this.RaisePropertyChanged("NotPresent");
            }
        }

        public decimal LocationId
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

        public decimal PRID
        {
            get
            {
                return this.prid;
            }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged("PRID");
            }
        }

        #endregion
    }
}
