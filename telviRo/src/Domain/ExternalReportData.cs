/*
 * Holds one external report entry: a sequence number, a report type kept as text, the report
 * number, an other-registry text and a nullable Prid. Each property's setter stores the value and
 * calls RaisePropertyChanged.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An external report number of a chart's follow-up.
    /// </summary>
    public class ExternalReportData : Model
    {
        #region Fields

        /// <summary>
        /// Reads 0 until Seq is assigned; nothing here checks or assigns its value.
        /// </summary>
        private int seq;
        /// <summary>
        /// The type value is held as a string, and no check ties it to reportNumber or
        /// otherRegistry, so any combination of the three can be stored.
        /// </summary>
        private string reportTypeValue;
        private string reportNumber;
        private string otherRegistry;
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

        public string ReportTypeValue
        {
            get
            {
                return this.reportTypeValue;
            }
            set
            {
                this.reportTypeValue = value;
                this.RaisePropertyChanged("ReportTypeValue");
            }
        }

        public string ReportNumber
        {
            get
            {
                return this.reportNumber;
            }
            set
            {
                this.reportNumber = value;
                this.RaisePropertyChanged("ReportNumber");
            }
        }

        public string OtherRegistry
        {
            get
            {
                return this.otherRegistry;
            }
            set
            {
                this.otherRegistry = value;
                this.RaisePropertyChanged("OtherRegistry");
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
