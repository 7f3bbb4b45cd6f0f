/*
 * Gateway contract for ACN phone callback data: max sequence lookups, patient chart medication and
 * IV rows, and reading and inserting medication and IV details by prid.
 */
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.Collections.ObjectModel;

namespace telviRo.Data.Gateways.Interfaces
{
   /// <summary>
   /// Used to provide ACN phone callback related operations in the database.
   /// </summary>
   public interface IAcnPhoneCallbackGateway
   {
      decimal GetMaxSeq(decimal prid);

      decimal GetMaxSeqMeds(decimal prid);

      PatientChartMedsIV[] GetPatientChartIV(decimal prid);

      PatientChartMedsIV[] GetPatientChartMeds(decimal prid);

      object[] GetMedsIVDetails(decimal prid);

      Meds[] GetMedsIVSearchDetails();

      /// <summary>
      /// The record collection is untyped, so the implementation decides what element types it
      /// accepts.
      /// </summary>
      bool InsertMedsIVDetails(decimal prid, ObservableCollection<object> originalRecord);

      DataTable GetMedsMedSeq(decimal medSeq);

      ObservableCollection<object> GetIVDetails(decimal prid);

      decimal GetMaxSeqOriginal();
   }
}
