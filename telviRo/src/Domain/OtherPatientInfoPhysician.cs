/*
 * Holds one physician of a patient as bindable properties. Each setter stores its field and calls
 * RaisePropertyChanged from the Model base class with the property name, without checking or
 * comparing the value. The physician's name is kept as three separate parts and no combined name
 * is built here, so any display of the full name has to join them.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A physician of the patient.
    /// </summary>
    public class OtherPatientInfoPhysician : Model
    {
        #region Fields

        /// <summary>
        /// The three name parts and OtherName are independent strings that read null until set, so
        /// a caller joining them must allow for null parts.
        /// </summary>
        private string drFirstName;
        private string drLastName;
        private string drMiddleName;
        private string otherName;
        /// <summary>
        /// Seq is a decimal, and nothing here keeps it unique or in order across physicians of the
        /// same patient.
        /// </summary>
        private decimal seq;
        /// <summary>
        /// SqlPTMedDetailsId and Ptid are non-nullable and read 0 until assigned.
        /// </summary>
        private int sqlPTMedDetailsId;
        private decimal ptid;

        #endregion

        #region Properties

        public string DRFirstName
        {
            get
            {
                return this.drFirstName;
            }
            set
            {
                this.drFirstName = value;
                this.RaisePropertyChanged("DRFirstName");
            }
        }

        public string DRLastName
        {
            get
            {
                return this.drLastName;
            }
            set
            {
                this.drLastName = value;
                this.RaisePropertyChanged("DRLastName");
            }
        }

        public string DRMiddleName
        {
            get
            {
                return this.drMiddleName;
            }
            set
            {
                this.drMiddleName = value;
                this.RaisePropertyChanged("DRMiddleName");
            }
        }

        public string OtherName
        {
            get
            {
                return this.otherName;
            }
            set
            {
                this.otherName = value;
                this.RaisePropertyChanged("OtherName");
            }
        }

        public decimal Seq
        {
            get
            {
                return this.seq;
            }
            set
            {
                this.seq = value;
                this.RaisePropertyChanged("Seq");
            }
        }

        public int SqlPTMedDetailsId
        {
            get
            {
                return this.sqlPTMedDetailsId;
            }
            set
            {
                this.sqlPTMedDetailsId = value;
                this.RaisePropertyChanged("SqlPTMedDetailsId");
            }
        }

        public decimal Ptid
        {
            get
            {
                return this.ptid;
            }
            set
            {
                this.ptid = value;
                this.RaisePropertyChanged("Ptid");
            }
        }

        #endregion
    }
}
