namespace telviRo.Application.Services.Interfaces
{
    using System.Collections.Generic;
    using System.Data;
    using telviRo.Data.Repositories;
    using telviRo.Domain;

    /// <summary>
    /// Interface between the billing screens and the data access of billing information.
    /// </summary>
    public interface IBillingInformationService
    {
        /// <summary>
        /// Gets the billing information of the patient record.
        /// </summary>
        IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid);

        DataTable GetNPPHistoryInformation(decimal? ptid);

        TableRow GetEditableNppDetails(decimal? prid);

        TableRow GetPrimaryPaymentDetails(decimal? prid);

        TableRow GetEditableBillingDetails(decimal? billingId);

        /// <summary>
        /// Saves the row: a null key inserts, a set key updates.
        /// </summary>
        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        IEnumerable<LookupValue> GetInsuredDetails(decimal? prid);

        IEnumerable<LookupValue> GetPriorAuthorizationDetails(decimal? prid);

        void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod);

        bool DeleteBillingDetails(decimal billingId);

        bool DeleteRow(TableRow row);

        TableRow GetEditablePCSReason(decimal? prid);

        DataTable GetPCSReason(decimal? prid);

        bool DeletePCSReason(TableRow row);

        bool InsertPCSReason(TableRow row);

        /// <summary>
        /// Gets the payment method setting of the service.
        /// </summary>
        TableRow ServiceDetails { get; }
    }
}
