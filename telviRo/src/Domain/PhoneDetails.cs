/*
 * Holds one phone number of a patient as properties over private fields. Each setter stores its
 * value and then calls RaisePropertyChanged from Model with that property's name. The type is kept
 * both as text in PhoneNumberType and as a number in PhoneTypeValue. Nothing keeps the two in
 * step, so setting one leaves the other as it was.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A phone number of the patient.
    /// </summary>
    public class PhoneDetails : Model
    {
        #region Fields

        private decimal phoneDetailsId;
        private decimal phoneDetailsSeq;
        /// <summary>
        /// The number is stored as given, with no format check or trimming, so a value containing
        /// spaces keeps them.
        /// </summary>
        private string phoneNumber;
        private string phoneNumberType;
        private decimal? phoneTypeValue;
        /// <summary>
        /// Prid is a plain decimal and starts at 0m, while Ptid is decimal? and starts at null.
        /// Only Ptid can be left absent.
        /// </summary>
        private decimal prid;
        private decimal? ptid;

        #endregion

        #region Properties

        public decimal PhoneDetailsId
        {
            get
            {
                return this.phoneDetailsId;
            }
            set
            {
                this.phoneDetailsId = value;
                this.RaisePropertyChanged("PhoneDetailsId");
            }
        }

        /// <summary>
        /// The sequence is only stored. Two PhoneDetails can share the same PhoneDetailsSeq, since
        /// nothing here compares them.
        /// </summary>
        public decimal PhoneDetailsSeq
        {
            get
            {
                return this.phoneDetailsSeq;
            }
            set
            {
                this.phoneDetailsSeq = value;
                this.RaisePropertyChanged("PhoneDetailsSeq");
            }
        }

        public string PhoneNumber
        {
            get
            {
                return this.phoneNumber;
            }
            set
            {
                this.phoneNumber = value;
                this.RaisePropertyChanged("PhoneNumber");
            }
        }

        public string PhoneNumberType
        {
            get
            {
                return this.phoneNumberType;
            }
            set
            {
                this.phoneNumberType = value;
                this.RaisePropertyChanged("PhoneNumberType");
            }
        }

        public decimal? PhoneTypeValue
        {
            get
            {
                return this.phoneTypeValue;
            }
            set
            {
                this.phoneTypeValue = value;
                this.RaisePropertyChanged("PhoneTypeValue");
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
