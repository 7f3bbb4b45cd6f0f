/*
 * Carries one e-mail record: its id, address, a type as text and as a nullable number, and the
 * identifiers Prid and Ptid. Every setter stores the value and then calls RaisePropertyChanged
 * with the property's name.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An e-mail address of the patient.
    /// </summary>
    public class EmailDetail : Model
    {
        #region Fields

        private decimal emailDetailsId;
        private string emailAddress;
        private string emailType;
        /// <summary>
        /// Kept apart from emailType: setting either one leaves the other as it was, and nothing
        /// here keeps the two in step.
        /// </summary>
        private decimal? emailTypeValue;
        /// <summary>
        /// prid is a non-nullable decimal that reads 0 until assigned, while ptid stays null until
        /// assigned, so the two show "unset" differently.
        /// </summary>
        private decimal prid;
        private decimal? ptid;

        #endregion

        #region Properties

        public decimal EmailDetailsId
        {
            get
            {
                return this.emailDetailsId;
            }
            set
            {
                this.emailDetailsId = value;
                // The string must equal the property name; if the property is renamed and the
                // string is not, the notification goes out under the old name.
                this.RaisePropertyChanged("EmailDetailsId");
            }
        }

        public string EmailAddress
        {
            get
            {
                return this.emailAddress;
            }
            set
            {
                this.emailAddress = value;
                this.RaisePropertyChanged("EmailAddress");
            }
        }

        public string EmailType
        {
            get
            {
                return this.emailType;
            }
            set
            {
                this.emailType = value;
                this.RaisePropertyChanged("EmailType");
            }
        }

        public decimal? EmailTypeValue
        {
            get
            {
                return this.emailTypeValue;
            }
            set
            {
                this.emailTypeValue = value;
                this.RaisePropertyChanged("EmailTypeValue");
            }
        }

        public decimal Prid
        {
            get
            {
                return this.prid;
            }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged("Prid");
            }
        }

        public decimal? Ptid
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
