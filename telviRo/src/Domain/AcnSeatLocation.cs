/*
 * Describes one seat of a crash notification. It pairs an integer seat position and its name with
 * three flags about the seat, belt and air bag, plus Seq and a nullable Prid. Each setter writes
 * its field first and then calls RaisePropertyChanged with the property's own name as a literal,
 * so a handler reading the property sees the new value. Same-value assignments raise too.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An occupied seat reported by an automatic crash notification.
    /// </summary>
    public class AcnSeatLocation : Model
    {
        #region Fields

        private int seq;
        /// <summary>
        /// Integer position, kept beside SeatLocationName; no code here derives one from the other.
        /// </summary>
        private int seatLocation;
        private string seatLocationName;
        /// <summary>
        /// These three flags are strings, not bool, so any text or null is accepted; nothing here
        /// parses them.
        /// </summary>
        private string isSeatOccupied;
        private string isSeatBeltUsed;
        private string isAirBagDeployed;
        /// <summary>
        /// Nullable and null by default, so a seat can be recorded without a Prid.
        /// </summary>
        private decimal? prid;

        #endregion

        #region Properties

        public int Seq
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

        public int SeatLocation
        {
            get
            {
                return this.seatLocation;
            }
            set
            {
                this.seatLocation = value;
                this.RaisePropertyChanged("SeatLocation");
            }
        }

        public string SeatLocationName
        {
            get
            {
                return this.seatLocationName;
            }
            set
            {
                this.seatLocationName = value;
                this.RaisePropertyChanged("SeatLocationName");
            }
        }

        public string IsSeatOccupied
        {
            get
            {
                return this.isSeatOccupied;
            }
            set
            {
                this.isSeatOccupied = value;
                this.RaisePropertyChanged("IsSeatOccupied");
            }
        }

        public string IsSeatBeltUsed
        {
            get
            {
                return this.isSeatBeltUsed;
            }
            set
            {
                this.isSeatBeltUsed = value;
                this.RaisePropertyChanged("IsSeatBeltUsed");
            }
        }

        public string IsAirBagDeployed
        {
            get
            {
                return this.isAirBagDeployed;
            }
            set
            {
                this.isAirBagDeployed = value;
                this.RaisePropertyChanged("IsAirBagDeployed");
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
