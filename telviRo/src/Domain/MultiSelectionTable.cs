/*
 * Represents one row of a multiple selection grid: an Id and a Name plus five nullable int flags.
 * Each property is backed by a field whose setter stores the value and calls RaisePropertyChanged
 * from the Model base class under the property's name. No setter checks or compares values, and
 * setting one flag never changes another.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// One choice of a multiple selection grid and the flags set on it.
    /// </summary>
    public class MultiSelectionTable : Model
    {
        #region Fields

        /// <summary>
        /// Id is a nullable decimal, so a row can exist with no Id and reads null until one is
        /// assigned.
        /// </summary>
        private decimal? id;
        private string name;
        /// <summary>
        /// Primary, Secondary and Other are independent nullable ints, nothing here keeps only one
        /// of them set, and null stays distinct from 0.
        /// </summary>
        private int? primary;
        private int? secondary;
        private int? other;
        /// <summary>
        /// Present and NotPresent are likewise independent, so both may hold values at once.
        /// </summary>
        private int? present;
        private int? notPresent;

        #endregion

        #region Properties

        public decimal? Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public int? Primary
        {
            get
            {
                return this.primary;
            }
            set
            {
                this.primary = value;
                this.RaisePropertyChanged("Primary");
            }
        }

        public int? Secondary
        {
            get
            {
                return this.secondary;
            }
            set
            {
                this.secondary = value;
                this.RaisePropertyChanged("Secondary");
            }
        }

        public int? Other
        {
            get
            {
                return this.other;
            }
            set
            {
                this.other = value;
                this.RaisePropertyChanged("Other");
            }
        }

        public int? Present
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

        public int? NotPresent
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

        #endregion
    }
}
