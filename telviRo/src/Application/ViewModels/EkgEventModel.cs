using System;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// An event of an EKG case (vitals and a procedure taken at one time), as the event list shows
    /// it; the ones marked for import become a vitals row and a procedure row of the chart.
    /// </summary>
    public class EkgEventModel
    {
        /// <summary>
        /// Gets or sets whether the event is to be imported.
        /// </summary>
        public bool IsImportSelected { get; set; }

        /// <summary>
        /// Gets or sets the time of the event.
        /// </summary>
        public DateTime DT { get; set; }

        /// <summary>
        /// Gets or sets the procedure.
        /// </summary>
        public string Procedure { get; set; }

        /// <summary>
        /// Gets or sets the heart rate.
        /// </summary>
        public string HR { get; set; }

        /// <summary>
        /// Gets or sets the systolic blood pressure.
        /// </summary>
        public string BPS { get; set; }

        /// <summary>
        /// Gets or sets the diastolic blood pressure.
        /// </summary>
        public string BPD { get; set; }

        /// <summary>
        /// Gets or sets the mean arterial pressure.
        /// </summary>
        public string BPM { get; set; }

        /// <summary>
        /// Gets or sets the blood pressure as shown, systolic/diastolic.
        /// </summary>
        public string BP { get; set; }

        /// <summary>
        /// Gets or sets the source of the blood pressure.
        /// </summary>
        public string VsBpSource { get; set; }

        /// <summary>
        /// Gets or sets the respiration rate.
        /// </summary>
        public string Resp { get; set; }

        /// <summary>
        /// Gets or sets the oxygen saturation.
        /// </summary>
        public string Sao2 { get; set; }

        /// <summary>
        /// Gets or sets the end-tidal CO2.
        /// </summary>
        public string ETCO2 { get; set; }

        /// <summary>
        /// Gets or sets the carbon monoxide saturation.
        /// </summary>
        public string SPCO { get; set; }

        /// <summary>
        /// Gets or sets the methemoglobin saturation.
        /// </summary>
        public string SPMET { get; set; }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        public string Temp { get; set; }

        /// <summary>
        /// Gets or sets the temperature unit.
        /// </summary>
        public string TempDegree { get; set; }

        /// <summary>
        /// Gets or sets the temperature method.
        /// </summary>
        public string TempMethod { get; set; }

        /// <summary>
        /// Gets or sets the attempts of the procedure.
        /// </summary>
        public string Attempts { get; set; }

        /// <summary>
        /// Gets or sets whether the procedure succeeded.
        /// </summary>
        public string Success { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Gets or sets the procedure fields 1 to 8.
        /// </summary>
        public string Field1 { get; set; }

        public string Field2 { get; set; }

        public string Field3 { get; set; }

        public string Field4 { get; set; }

        public string Field5 { get; set; }

        public string Field6 { get; set; }

        public string Field7 { get; set; }

        public string Field8 { get; set; }

        /// <summary>
        /// Gets or sets the EKG import flag the vitals row gets (1).
        /// </summary>
        public int ISEKGIMPORT { get; set; }
    }
}
