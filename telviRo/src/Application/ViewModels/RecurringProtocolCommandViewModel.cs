using System;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A command step that is to be done again after a time (its warning limit). Once done, it
    /// counts down: its state is Processed while time remains, Inform in the last minute (its inform
    /// limit) and Warning once the time is up; it counts no more (None) while not done or once its
    /// entry has been closed by a new one.
    /// </summary>
    public class RecurringProtocolCommandViewModel : ProtocolCommandViewModel
    {
        #region Instance Variables
        private int warningLimit;
        private int informLimit;
        private string elapsedTime;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the RecurringProtocolCommandViewModel class.
        /// </summary>
        /// <param name="chart">The protocol whose chart holds the step.</param>
        public RecurringProtocolCommandViewModel(ProtocolViewModel chart)
            : base(chart)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the time, in milliseconds, after which the step is due again.
        /// </summary>
        public int WarningLimit
        {
            get { return this.warningLimit; }
            set
            {
                this.warningLimit = value;
                this.RaisePropertyChanged("WarningLimit");
            }
        }

        /// <summary>
        /// Gets or sets the time, in milliseconds, before the step is due in which the crew is told
        /// of it.
        /// </summary>
        public int InformLimit
        {
            get { return this.informLimit; }
            set
            {
                this.informLimit = value;
                this.RaisePropertyChanged("InformLimit");
            }
        }

        /// <summary>
        /// Gets when the step was last done.
        /// </summary>
        public DateTime CommandExecutedOn
        {
            get { return this.DateTimeDatabase; }
        }

        /// <summary>
        /// Gets the time left until the step is due again (negative once it is overdue).
        /// </summary>
        public TimeSpan TimeDifference
        {
            get { return this.DateTimeDatabase.AddMilliseconds(this.WarningLimit) - DateTime.Now; }
        }

        /// <summary>
        /// Gets how due the step is.
        /// </summary>
        public RecurringState AlternateState
        {
            get
            {
                if (this.State != BlockState.Processed || (this.DateTimeWhenRecurringButtonClosed != null && this.DateTimeWhenRecurringButtonClosed.Value.Year > 1))
                {
                    return RecurringState.None;
                }

                double timeLeft = this.TimeDifference.TotalMilliseconds;
                if (timeLeft <= 0)
                {
                    return RecurringState.Warning;
                }

                return timeLeft <= this.InformLimit ? RecurringState.Inform : RecurringState.Processed;
            }
        }

        /// <summary>
        /// Gets or sets the time left as shown ("hh : mm : ss", with "- " once overdue); each
        /// update also refreshes how due the step is.
        /// </summary>
        public string ElapsedTime
        {
            get { return this.elapsedTime; }
            set
            {
                this.elapsedTime = value;
                this.RaisePropertyChanged("ElapsedTime");
                this.RaisePropertyChanged("AlternateState");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A copy of the step, as defined and not done, in another chart.
        /// </summary>
        public override ProtocolStepViewModel Clone(ProtocolViewModel chart)
        {
            RecurringProtocolCommandViewModel copy = this.CopyCommandTo(new RecurringProtocolCommandViewModel(chart));
            copy.WarningLimit = this.WarningLimit;
            copy.InformLimit = this.InformLimit;
            return copy;
        }
        #endregion
    }
}
