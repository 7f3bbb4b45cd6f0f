#region References

using System;

#endregion

namespace telviRo.UserControlModel
{
    /// <summary>
    /// Defines the <see cref="DateTimePicker" />
    /// </summary>
    public class DateTimePicker : UserControlModelBase
    {
        #region Fields

        /// <summary>
        /// Defines the _date
        /// </summary>
        private DateTime _date;
        /// <summary>
        /// Defines the _time
        /// </summary>
        private DateTime _time;
        


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the Date
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // Every assignment raises PropertyChanged, even when the value is unchanged.
                _date = value; OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Gets or sets the Time
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                // Only the time-of-day part matters to the view, but the whole DateTime is stored
                // as given.
                _time = value; OnPropertyChanged("Time");
            }
        }

        #endregion
    }
}
