using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Insurance and primary payment method of a chart, for the automated collision screen.
    /// </summary>
    public interface IAutomatedCollisionGateway
    {
        IEnumerable<LookupValue> GetInsuredDetails(decimal? prid);

        IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid);

        void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod);

        void UpdatePaymentDetails(decimal? prid, object primaryPaymentMethod);
    }
}
