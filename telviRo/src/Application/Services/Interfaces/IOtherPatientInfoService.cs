/*
 * Declares patient-keyed operations over two record kinds, immunizations and physicians. Each kind
 * has a getter that returns an ObservableCollection suited to binding and a delete that takes the
 * domain item itself rather than an id. Generic TableRow lookup and save, a max-sequence query, a
 * PTMain update and a state lookup filtered by country id complete the contract.
 */
using System.Collections.ObjectModel;
using telviRo.Domain;
using telviRo.Data.Repositories;
namespace telviRo.Application.Services.Interfaces
{
    public interface IOtherPatientInfoService
    {
        ObservableCollection<OtherPatientInfoImmunization> GetPatientDetails(decimal patientId);
        ObservableCollection<OtherPatientInfoPhysician> GetPatientPhysicianDetails(decimal patientId);
        /// <summary>
        /// Takes criteriaColumn before tableName, the reverse of the order used by SaveTableRow
        /// elsewhere, so the two string arguments are easy to swap unnoticed.
        /// </summary>
        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName);
        /// <summary>
        /// Same save with an added columnToBeUpdatedWithIdentity argument; the three shared strings
        /// keep the criteriaColumn-then-tableName order.
        /// </summary>
        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);

        bool DeletePatientDetails(OtherPatientInfoImmunization otherPatientInfo);
        bool DeletePatientDetailsPhysician(OtherPatientInfoPhysician otherPatientInfo);
        int GetMaxSeq(decimal ptid);
        /// <summary>
        /// immuneStatus is typed object, so any value, null included, passes the signature;
        /// incompleteReason is a plain string.
        /// </summary>
        void UpdatePTMain(decimal ptid, object immuneStatus, string incompleteReason);
        LookupValue[] GetStateLookup(decimal CountryId);
    }
}
