/*
 * Holds one delta-V reading as five settable properties. Each setter stores the value in its
 * backing field, then calls RaisePropertyChanged with the property name as a string literal, even
 * when the value is unchanged. Renaming a property therefore also needs its literal changed.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A delta-V reading of an automatic crash notification.
    /// </summary>
    public class AcnDeltaDetail : Model
    {
        #region Fields

        private int seq;
        private int force;
        private int unit;
        /// <summary>
        /// Text kept apart from the integer UNIT; nothing here keeps the two consistent.
        /// </summary>
        private string unitvalue;
        /// <summary>
        /// Nullable, unlike the other fields, so a reading may carry no Prid; it starts as null.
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

        public int FORCE
        {
            get
            {
                return this.force;
            }
            set
            {
                this.force = value;
                this.RaisePropertyChanged("FORCE");
            }
        }

        public int UNIT
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
                this.RaisePropertyChanged("UNIT");
            }
        }

        public string UNITVALUE
        {
            get
            {
                return this.unitvalue;
            }
            set
            {
                this.unitvalue = value;
                this.RaisePropertyChanged("UNITVALUE");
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
