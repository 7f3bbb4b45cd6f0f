using System.Data;

namespace meldaRel
{
    /// <summary>
    /// Typed data set of the read-only facts printed on a standard signature form.
    /// </summary>
    public class StandardSigMetaData : DataSet
    {
        /// <summary>
        /// The table STANDARDSIG_READONLY: one row with the patient, crew and receiving facility
        /// texts of the form.
        /// </summary>
        public class STANDARDSIG_READONLYDataTable : DataTable
        {
            public STANDARDSIG_READONLYDataTable()
                : base("STANDARDSIG_READONLY")
            {
                this.Columns.Add("PATIENT_NAME", typeof(string));
                this.Columns.Add("RECEIVING_FAC_DATE", typeof(string));
                this.Columns.Add("TRANSPORT_DATE", typeof(string));
                this.Columns.Add("CREW_NAME", typeof(string));
                this.Columns.Add("CREW_TITLE", typeof(string));
                this.Columns.Add("RECEIVING_FACILITY_NAME", typeof(string));
                this.Columns.Add("RECEIVING_FACILITY_LOCATION", typeof(string));
            }
        }
    }
}
