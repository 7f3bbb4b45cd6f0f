/*
 * Holds one callback number of a crash notification as five properties. Every setter stores into
 * its field and then calls RaisePropertyChanged with a literal matching the property name, with no
 * check for an unchanged value. A renamed property needs its literal renamed too.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A callback phone number of an automatic crash notification.
    /// </summary>
    public class AcnPhoneDetail : Model
    {
        #region Fields

        private int phoneSeq;
        private string phoneNumber;
        /// <summary>
        /// The type exists twice, here as text and below as an integer; setting one does not update
        /// the other.
        /// </summary>
        private string phoneType;
        private int phoneTypeValue;
        /// <summary>
        /// Nullable, so a phone entry can exist without a Prid; it is null until set.
        /// </summary>
        private decimal? prid;

        #endregion

        #region Properties

        public int PhoneSeq
        {
            get
            {
                return this.phoneSeq;
            }
            set
            {
                this.phoneSeq = value;
                this.RaisePropertyChanged("PhoneSeq");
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

        public string PhoneType
        {
            get
            {
                return this.phoneType;
            }
            set
            {
                this.phoneType = value;
                this.RaisePropertyChanged("PhoneType");
            }
        }

        public int PhoneTypeValue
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

        public decimal? Prid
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

        #endregion
    }
}
