using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for immunizations, physicians and status fields on a patient record.
    /// </summary>
    public interface IOtherPatientInfoGateway
    {
        //To get the details of other patient details information
        OtherPatientInfoImmunization[] GetPatientDetails(decimal patientId);

        //To get the details of other patient details information
        OtherPatientInfoPhysician[] GetPatientDetailsPhysician(decimal patientId);

        //To delete the details of OtherPatientInfo information
        bool DeletePatientDetails(OtherPatientInfoImmunization otherPatientInfoDetails);

        //To delete the details of OtherPatientInfo information
        bool DeletePatientDetailsPhysician(OtherPatientInfoPhysician otherPatientInfoDetails);

        //To get the maximum sequence of patient details
        int GetMaxSeq(decimal ptid);

        //To update PTMain details
        void UpdatePTMain(decimal ptid, object immuneStatus, string incompleteReason);

        //To get the details of Nationality state
        LookupValue[] GetStateLookup(decimal countryId);
    }
}
