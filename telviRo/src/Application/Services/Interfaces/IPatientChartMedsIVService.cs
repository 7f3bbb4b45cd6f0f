/*
 * Declares chart operations for three kinds of patient rows: IV, meds and blood product. Each kind
 * has a collection getter keyed by patient id and a delete keyed by prid plus a sequence or id
 * typed object. Max-sequence queries supply decimal sequence values, and generic TableRow lookup
 * and save handle single rows. GetMedsIVDetails and InsertMedsIVDetails exchange an
 * ObservableCollection<object>, so the element types are not fixed by the contract.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Domain;
using System.Data;
using telviRo.Data.Repositories;


namespace telviRo.Application.Services.Interfaces
{
    public interface IPatientChartMedsIVService
    {

        TableRow ServiceDetails { get; }



        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);

        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
        /// <summary>
        /// The id argument is object, so any boxed value or null satisfies the signature; the meds
        /// and blood product deletes below follow the same pattern.
        /// </summary>
        bool DeleteTableRowBySqlIVId(decimal prid, object sqlIVId);

        decimal GetMaxSeq(decimal prid);



        /// <summary>
        /// Meds counterpart of GetMaxSeq, returning a decimal for a given prid.
        /// </summary>
        decimal GetMaxSeqMeds(decimal prid);

        bool DeleteTableRowBySqlMedsId(decimal prid, object sqlMedsId);

        bool DeleteTableRowBySqlBloodProductId(decimal prid, object BloodProductSeq);


        ObservableCollection<PatientChartMedsIV> GetIVDataASDataView(decimal patientId);



        ObservableCollection<PatientChartMedsIV> GetMedsDataASDataView(decimal patientId);


        ObservableCollection<PatientChartMedsIV> GetBloodProductAdminASDataView(decimal patientId);

        ObservableCollection<object> GetMedsIVDetails(decimal prid);


        ObservableCollection<Meds> MedsIVSearchDetails { get; }




        /// <summary>
        /// originalRecord has the same ObservableCollection&lt;object&gt; type that
        /// GetMedsIVDetails returns.
        /// </summary>
        bool InsertMedsIVDetails(decimal prid, ObservableCollection<object> originalRecord);


        DataTable GetMedsMedSeq(decimal medSeq);


        ObservableCollection<object> GetIVDetails(decimal prid);



        /// <summary>
        /// Takes no patient argument, unlike the per-prid max-sequence methods.
        /// </summary>
        decimal GetMaxSeqOriginal();


        /// <summary>
        /// Both inputs and the result are nullable.
        /// </summary>
        decimal? GetBloodAdminSequence(decimal? prid, decimal? pta);


        IEnumerable<LookupValue> GetLookupForSiteAdministered(decimal prid);

        /// <summary>
        /// Takes a raw query string and returns a single decimal.
        /// </summary>
        decimal GetISCCTVAlue(string query);
    }
}
