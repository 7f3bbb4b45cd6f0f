using System.Collections.Generic;

namespace telviRo.Framework
{
    /// <summary>
    /// The answer of the ER message service to a summary search: one Patient per chart.
    /// </summary>
    public class PatientRsp
    {
        public List<Patient> value { get; set; }
    }
}
