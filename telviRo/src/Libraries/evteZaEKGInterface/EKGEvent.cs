using System;

namespace evteZaEKGInterface
{
    /// <summary>
    /// One event of a case: a set of vital signs the monitor took, or a procedure it did (shock,
    /// pacing, drug), with the time it happened.
    /// </summary>
    public class EKGEvent
    {
        #region Fields

        /// <summary>
        /// Whether the event is to be imported; set for the event types the service imports.
        /// </summary>
        public bool selected;

        /// <summary>
        /// When the event happened.
        /// </summary>
        public DateTime dt;

        /// <summary>
        /// The procedure the monitor did, empty for vital signs only.
        /// </summary>
        public string procedure;

        /// <summary>
        /// Heart rate.
        /// </summary>
        public string hr;

        /// <summary>
        /// Systolic blood pressure.
        /// </summary>
        public string bps;

        /// <summary>
        /// Diastolic blood pressure.
        /// </summary>
        public string bpd;

        /// <summary>
        /// Mean arterial pressure.
        /// </summary>
        public string bpm;

        /// <summary>
        /// How the blood pressure was taken.
        /// </summary>
        public string vs_bp_source;

        /// <summary>
        /// Respiratory rate.
        /// </summary>
        public string resp;

        /// <summary>
        /// Oxygen saturation.
        /// </summary>
        public string sao2;

        /// <summary>
        /// End-tidal CO2.
        /// </summary>
        public string etco2;

        /// <summary>
        /// Carbon monoxide saturation.
        /// </summary>
        public string spco;

        /// <summary>
        /// Methemoglobin saturation.
        /// </summary>
        public string spmet;

        /// <summary>
        /// Temperature.
        /// </summary>
        public string temp;

        /// <summary>
        /// Unit of the temperature.
        /// </summary>
        public string tempDegree;

        /// <summary>
        /// Where the temperature was taken.
        /// </summary>
        public string tempMethod;

        /// <summary>
        /// Number of attempts of the procedure.
        /// </summary>
        public string attempts;

        /// <summary>
        /// Whether the procedure succeeded.
        /// </summary>
        public string success;

        /// <summary>
        /// The monitor's comment on the event.
        /// </summary>
        public string comment;

        /// <summary>
        /// Procedure details (energy, rate, ...), in the order the monitor gives them.
        /// </summary>
        public string field1, field2, field3, field4, field5, field6, field7, field8;

        #endregion
    }
}
