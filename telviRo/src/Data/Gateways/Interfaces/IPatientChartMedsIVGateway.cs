using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for IV lines, medications and blood products on a chart.
    /// </summary>
    public interface IPatientChartMedsIVGateway
    {
        //To get the maximum sequence based on the PRId of current chart
        decimal GetMaxSeq(decimal prid);

        //To get the maximum sequence based on the PRId of current chart
        decimal GetMaxSeqMeds(decimal prid);

        //Used to get BloodAdmnibistration Sequence
        decimal? GetBloodAdminSequence(decimal? prid, decimal? pta);

        //To get PatientChartIV details
        PatientChartMedsIV[] GetPatientChartIV(decimal prid);

        //To get the Blood Product Details
        PatientChartMedsIV[] GetBloodProductAdminDetails(decimal prid);

        //To get the lookup values for Site Administered
        IEnumerable<LookupValue> GetLookupForSiteAdministered(decimal prid);

        //To get PatientChartMeds details
        PatientChartMedsIV[] GetPatientChartMeds(decimal prid);

        //To get the IVMeds Details
        object[] GetMedsIVDetails(decimal prid);

        //For searching the Meds
        Meds[] GetMedsIVSearchDetails();


        /// <summary>
        /// Writes the supplied collection of rows as IV details for the chart.
        /// </summary>
        bool InsertMedsIVDetails(decimal prid, ObservableCollection<object> originalRecord);

        //Used to get the Meds Med sequence to determine the red cell status
        DataTable GetMedsMedSeq(decimal medSeq);

        /// <summary>
        /// The rows come back untyped, as objects.
        /// </summary>
        ObservableCollection<object> GetIVDetails(decimal prid);

        /// <summary>
        /// Highest sequence over the original rows, taken without a chart id.
        /// </summary>
        decimal GetMaxSeqOriginal();

        #region Referesh
        //used to get the ISC CT Value
        decimal GetISCCTVAlue(string query);
        #endregion
    }
}
