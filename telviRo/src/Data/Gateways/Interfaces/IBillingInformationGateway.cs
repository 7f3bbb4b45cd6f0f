using System.Collections.Generic;
using System.Data;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
   /// <summary>
   /// Used to provide Billing Information Gateway Services.
   /// </summary>
   public interface IBillingInformationGateway
   {
      /// <summary>
      /// Gets the insured details based on prid.
      /// </summary>
      IEnumerable<LookupValue> GetInsuredDetails(decimal? prid );

      /// <summary>
      /// Gets the prior authorization details based on prid.
      /// </summary>
      IEnumerable<LookupValue> GetPriorAuthorizationDetails(decimal? prid);

      /// <summary>
      /// Gets the Billing Information based on prid.
      /// </summary>
      IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid);

      /// <summary>
      /// Insert database for PrimaryPaymentMethod.
      /// </summary>
      void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod);

      /// <summary>
      /// Update database for PrimaryPaymentMethod.
      /// </summary>
      void UpdatePaymentDetails(decimal? prid, object primaryPaymentMethod);

      /// <summary>
      /// Gets the NPP History based on ptid.
      /// </summary>
      /// <param name="ptid"></param>
      /// <returns></returns>
      DataTable GetNPPHistoryInformation(decimal? ptid);
   }
}
