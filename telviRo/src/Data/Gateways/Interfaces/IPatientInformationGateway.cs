/*
 * Declares reads and writes for a patient's information: email, phone, relative and related nok
 * records, neonatal Apgar details, MOLST entries, EKG import attachments and pertinent
 * multi-selection tables. Many of these calls take nullable prid and ptid values, so a caller can
 * pass an unset id. Attachments are listed through GetEkgImportAttachment, and their bytes are
 * fetched separately by id through GetAttachmentContent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    public interface IPatientInformationGateway
    {
        IEnumerable<EmailDetail> GetEmailInformation(decimal? prid, decimal? ptid);

        PatientDetails GetPatientDetails(decimal patientId);
     
        PatientNeonatalApgar GetPatientNeonatalApgarDetails(decimal patientId);

        IEnumerable<PatientDetails> GetRelativeInformation(decimal? prid);

        IEnumerable<PhoneDetails> GetPhoneInformation(decimal? prid, decimal? ptid);
        IEnumerable<PatientNeonatalApgar> GetNeonatalApgarInformation(decimal? ptid);
        PMHX[] GetMOLSTDetails(decimal? prid, decimal? ptid);
        //For search listview(To restrict the default height:12 px  )
        PMHX[] GetMOLSTSearchDetails();
        bool DeleteMOLST(int icd9Id);
        bool InsertMOLST(decimal? prid, decimal? ptid, string name);

        ObservableCollection<EkgImportAttachment> GetEkgImportAttachment(decimal prid);

        IEnumerable<MultiSelectionTable> GetTableRecord(string tableName, decimal? prid, string lookupName);
        decimal GetMaxphoneNumberSeq(decimal prid, decimal ptid);

        /// <summary>
        /// Takes the deleted flag, the acting user id and a record date along with the attachment
        /// id, and returns a decimal instead of a bool.
        /// </summary>
        decimal DeleteEkgImportAttachment(decimal id, decimal deletedFlag, decimal userId, DateTime recordDate);

        byte[] GetAttachmentContent(decimal id);

        IEnumerable<PatientDetails> GetRelatednokInformation(decimal? relatedPrid);
        
        bool IsInjuryAssessmentPerformed(decimal patientId);

        LookupValue[] GetRelativeLookup();

        bool UpdateBrachialPulseRecord(decimal? prid);

        IEnumerable<MultiSelectionTable> GetPertinentTableRecord(string tableName, decimal? prid, string lookupName);

        /// <summary>
        /// Same shape as GetPertinentTableRecord, with an added criteria string; the next call adds
        /// a body part number instead.
        /// </summary>
        IEnumerable<MultiSelectionTable> GetNeuroMentalPertinentTableRecord(string tableName, decimal? prid, string lookupName, string criteria);

        IEnumerable<MultiSelectionTable> GetExamHeartTonePertinentTableRecord(string tableName, decimal? prid, int bodyPart, string lookupName);

        DataTable GetAssignRoomForChartTitle(decimal? prid);
    }
}
