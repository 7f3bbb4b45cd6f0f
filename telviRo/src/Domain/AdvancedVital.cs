/*
 * Holds the advanced vitals of one activity log event. Each setter stores its value and then
 * raises RaisePropertyChanged with a literal equal to the property name.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// The advanced vitals of an activity log event.
    /// </summary>
    public class AdvancedVital : Model
    {
        #region Fields

        /// <summary>
        /// An int, while PRId and EventId are decimals.
        /// </summary>
        private int vitalsId;
        private decimal prId;
        private decimal eventId;
        /// <summary>
        /// Held as text, so any string or null is accepted and no numeric range is checked here.
        /// </summary>
        private string co2et;

        #endregion

        #region Properties

        public int VitalsId
        {
            get
            {
                return this.vitalsId;
            }
            set
            {
                this.vitalsId = value;
                this.RaisePropertyChanged("VitalsId");
            }
        }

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

        public string CO2ET
        {
            get
            {
                return this.co2et;
            }
            set
            {
                this.co2et = value;
                this.RaisePropertyChanged("CO2ET");
            }
        }

        #endregion
    }
}
