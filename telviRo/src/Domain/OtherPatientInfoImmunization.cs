/*
 * Holds one immunization of a patient as bindable properties. Each setter stores its field and
 * then calls RaisePropertyChanged from the Model base class with the property name, with no
 * validation or comparison.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An immunization of the patient.
    /// </summary>
    public class OtherPatientInfoImmunization : Model
    {
        #region Fields

        /// <summary>
        /// SqlPTImmuneId and Ptid are non-nullable, so they read 0 until assigned.
        /// </summary>
        private int sqlPTImmuneId;
        private decimal ptid;
        /// <summary>
        /// Year is a decimal with no range or whole-number check, so values such as 0 or 1999.5 are
        /// accepted as given.
        /// </summary>
        private decimal year;
        /// <summary>
        /// Status and OtherName are free text, stored unchanged, and read null until assigned.
        /// </summary>
        private string status;
        private string otherName;

        #endregion

        #region Properties

        public int SqlPTImmuneId
        {
            get
            {
                return this.sqlPTImmuneId;
            }
            set
            {
                this.sqlPTImmuneId = value;
                this.RaisePropertyChanged("SqlPTImmuneId");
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

        public decimal Year
        {
            get
            {
                return this.year;
            }
            set
            {
                this.year = value;
                this.RaisePropertyChanged("Year");
            }
        }

        public string Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
                this.RaisePropertyChanged("Status");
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

        #endregion
    }
}
