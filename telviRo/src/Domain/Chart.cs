/*
 * Represents one row of a chart list: its identifiers, the date and time as text, the location,
 * complaint and patient name, the room-assignment state, two message counts and a tick flag. Every
 * property is backed by a private field. Its setter stores the value and then calls
 * RaisePropertyChanged with the property's name as a string literal. No property is derived from
 * another, so a caller that changes one value must set any related value itself.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// One chart in the patient records list, with its room assignment and ER message counts.
    /// </summary>
    public class Chart : Model
    {
        #region Fields

        private decimal chartId;
        /// <summary>
        /// Date and Time are kept as strings, so nothing here parses them or checks their format.
        /// An empty or odd value is stored as it is.
        /// </summary>
        private string date;
        private string time;
        private string location;
        private string complaint;
        private string patientName;
        private string dispatchId;
        private decimal ptid;
        private string assignRoom;
        /// <summary>
        /// IsAssignRoomResponded and IsReAssignRoom are independent flags next to the AssignRoom
        /// text. Setting AssignRoom resets neither flag.
        /// </summary>
        private bool isAssignRoomResponded;
        private bool isReAssignRoom;
        /// <summary>
        /// Both message counts are nullable longs, so null (no count set) differs from a count of
        /// 0. Neither count is clamped or checked against the other.
        /// </summary>
        private long? unreadMobileMessageCount;
        private long? totalMessageCount;
        private bool isPartial;
        private decimal recHospId;
        private bool isChecked;

        #endregion

        #region Properties

        public decimal ChartId
        {
            get
            {
                return this.chartId;
            }
            set
            {
                this.chartId = value;
                // The literal must equal the property's name. The compiler does not check it, so
                // renaming ChartId without changing the string would announce a name that no
                // longer exists.
                this.RaisePropertyChanged("ChartId");
            }
        }

        public string Date
        {
            get
            {
                return this.date;
            }
            set
            {
                this.date = value;
                this.RaisePropertyChanged("Date");
            }
        }

        public string Time
        {
            get
            {
                return this.time;
            }
            set
            {
                this.time = value;
                this.RaisePropertyChanged("Time");
            }
        }

        public string Location
        {
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
                this.RaisePropertyChanged("Location");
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

        public string PatientName
        {
            get
            {
                return this.patientName;
            }
            set
            {
                this.patientName = value;
                this.RaisePropertyChanged("PatientName");
            }
        }

        public string DispatchId
        {
            get
            {
                return this.dispatchId;
            }
            set
            {
                this.dispatchId = value;
                this.RaisePropertyChanged("DispatchId");
            }
        }

        /// <summary>
        /// PTID, ChartId and RecHospId are non-nullable decimals, so an unset one reads as 0 rather
        /// than null.
        /// </summary>
        public decimal PTID
        {
            get
            {
                return this.ptid;
            }
            set
            {
                this.ptid = value;
                this.RaisePropertyChanged("PTID");
            }
        }

        /// <summary>
        /// AssignRoom stays null until it is set. Because no comparison is made, assigning the same
        /// room text again still raises the notice.
        /// </summary>
        public string AssignRoom
        {
            get
            {
                return this.assignRoom;
            }
            set
            {
                this.assignRoom = value;
                this.RaisePropertyChanged("AssignRoom");
            }
        }

        public bool IsAssignRoomResponded
        {
            get
            {
                return this.isAssignRoomResponded;
            }
            set
            {
                this.isAssignRoomResponded = value;
                this.RaisePropertyChanged("IsAssignRoomResponded");
            }
        }

        public bool IsReAssignRoom
        {
            get
            {
                return this.isReAssignRoom;
            }
            set
            {
                this.isReAssignRoom = value;
                this.RaisePropertyChanged("IsReAssignRoom");
            }
        }

        public long? UnreadMobileMessageCount
        {
            get
            {
                return this.unreadMobileMessageCount;
            }
            set
            {
                this.unreadMobileMessageCount = value;
                this.RaisePropertyChanged("UnreadMobileMessageCount");
            }
        }

        public long? TotalMessageCount
        {
            get
            {
                return this.totalMessageCount;
            }
            set
            {
                this.totalMessageCount = value;
                this.RaisePropertyChanged("TotalMessageCount");
            }
        }

        public bool IsPartial
        {
            get
            {
                return this.isPartial;
            }
            set
            {
                this.isPartial = value;
                this.RaisePropertyChanged("IsPartial");
            }
        }

        public decimal RecHospId
        {
            get
            {
                return this.recHospId;
            }
            set
            {
                this.recHospId = value;
                this.RaisePropertyChanged("RecHospId");
            }
        }

        /// <summary>
        /// True while the chart is ticked in the list.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                // The field is stored before the notice is raised, so a handler that reads
                // IsChecked during the notice sees the new value.
                this.isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        #endregion
    }
}
