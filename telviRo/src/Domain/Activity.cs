/*
 * Represents one entry of a chart's activity log. It holds references to a BasicVital, an
 * AdvancedVital and a Procedure, any of which may be null, with two identifiers, a time and a tick
 * flag. Setters replace the whole value and raise RaisePropertyChanged with the property name.
 * Activity itself raises nothing when a field inside a referenced vital or procedure changes.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// One vitals or procedure event of a chart's activity log.
    /// </summary>
    public class Activity : Model
    {
        #region Fields

        /// <summary>
        /// Plain decimals, so both ids read 0 until assigned.
        /// </summary>
        private decimal prId;
        private decimal eventId;
        /// <summary>
        /// Nothing here requires exactly one of these three to be set; all start null.
        /// </summary>
        private BasicVital basicVital;
        private AdvancedVital advancedVital;
        private Procedure procedure;
        /// <summary>
        /// Default DateTime.MinValue until set, since DateTime is a value type.
        /// </summary>
        private DateTime time;
        /// <summary>
        /// Starts false; a view bound to IsChecked is told of each change through the setter.
        /// </summary>
        private bool isChecked;

        #endregion

        #region Properties

        public decimal PRId
        {
            get
            {
                return this.prId;
            }
            set
            {
                this.prId = value;
                this.RaisePropertyChanged("PRId");
            }
        }

        public decimal EventId
        {
            get
            {
                return this.eventId;
            }
            set
            {
                this.eventId = value;
                this.RaisePropertyChanged("EventId");
            }
        }

        public BasicVital BasicVital
        {
            get
            {
                return this.basicVital;
            }
            set
            {
                this.basicVital = value;
                this.RaisePropertyChanged("BasicVital");
            }
        }

        public AdvancedVital AdvancedVital
        {
            get
            {
                return this.advancedVital;
            }
            set
            {
                this.advancedVital = value;
                this.RaisePropertyChanged("AdvancedVital");
            }
        }

        public Procedure Procedure
        {
            get
            {
                return this.procedure;
            }
            set
            {
                this.procedure = value;
                this.RaisePropertyChanged("Procedure");
            }
        }

        public DateTime Time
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

        /// <summary>
        /// Gets or sets whether the event is ticked in the activity log.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        #endregion
    }
}
