/*
 * Keeps one complaint line: its sequence number, the complaint text, and a duration given as a
 * number plus a unit, which is held both as a code and as a name. It also keeps a nullable decimal
 * Prid. Each setter stores the value and then raises a change notice naming its property, with no
 * check on the value.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An other complaint of a chart, with its duration.
    /// </summary>
    public class CCSCHPIComplaint : Model
    {
        #region Fields

        private int seq;
        private string complaint;
        private string durationUnitName;
        /// <summary>
        /// Duration, DurationUnit and Prid are nullable, so null marks a value that was not given
        /// and stays distinct from zero. Seq is a plain int that starts at 0.
        /// </summary>
        private int? duration;
        private int? durationUnit;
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

        public string Complaint
        {
            get
            {
                return this.complaint;
            }
            set
            {
                this.complaint = value;
                this.RaisePropertyChanged("Complaint");
            }
        }

        /// <summary>
        /// DurationUnitName is stored apart from DurationUnit. Setting one never changes the other,
        /// so a caller must keep the code and its name in step.
        /// </summary>
        public string DurationUnitName
        {
            get
            {
                return this.durationUnitName;
            }
            set
            {
                this.durationUnitName = value;
                this.RaisePropertyChanged("DurationUnitName");
            }
        }

        public int? Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.duration = value;
                this.RaisePropertyChanged("Duration");
            }
        }

        public int? DurationUnit
        {
            get
            {
                return this.durationUnit;
            }
            set
            {
                this.durationUnit = value;
                this.RaisePropertyChanged("DurationUnit");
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
