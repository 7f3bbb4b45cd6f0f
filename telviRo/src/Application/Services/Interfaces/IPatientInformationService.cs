/*
 * Declares the patient information contract, built mostly from one repeated pattern per
 * multi-select category. GetEditableX takes a nullable id and returns an editable TableRow, GetX
 * returns the stored rows as a DataTable, and InsertX and DeleteX each take a single TableRow.
 * Patient, relative, neonatal and attachment details add their own getters, saves and deletes.
 * Collections come back as IEnumerable or ObservableCollection of domain types, while generic
 * TableRow and DataTable lookups take a table name and a criteria dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Domain;
using telviRo.Data.Repositories;
using System.Data;

namespace telviRo.Application.Services.Interfaces
{
    public interface IPatientInformationService
    {

        TableRow ServiceDetails { get; }



        /// <summary>
        /// Returns the domain PatientDetails for a non-nullable id; GetEditablePatientDetails below
        /// returns an editable TableRow for a nullable one.
        /// </summary>
        PatientDetails GetPatientDetails(decimal patientId);

        PatientNeonatalApgar GetPatientNeonatalApgarDetails(decimal patientId);

        TableRow GetEditablePatientDetails(decimal? patientId);


        TableRow GetImportPatientdetails(decimal? ptid);

        TableRow GetEditableNeonatalDetails(decimal? patientId);


        /// <summary>
        /// Keyed by a neonatal row id rather than a patient id.
        /// </summary>
        TableRow GetEditableNeonatalApgarDetails(decimal? neonatalRowId);



        TableRow GetEditablePatientDetailsPRMain(decimal? patientId);


        /// <summary>
        /// Takes ptid where GetEditablePatientDetailsPRMain above takes patientId.
        /// </summary>
        TableRow GetAssociatedPatientDetailsPRMain(decimal? ptid);


        TableRow GetEditableDeliveryPresentation(decimal? ptid);
        /// <summary>
        /// Its read form is GetEkgImportAttachment and GetAttachmentContent, not a DataTable
        /// getter.
        /// </summary>
        TableRow GetEditableAttachmentDetails(decimal? patientId);

        DataTable GetDeliveryPresentation(decimal? ptid);



        TableRow GetEditableMaternalDisease(decimal? ptid);


        DataTable GetMaternalDisease(decimal? ptid);


        /// <summary>
        /// Phone data also has GetPhoneInformation, which returns PhoneDetails objects rather than
        /// a DataTable.
        /// </summary>
        DataTable GetPhoneInformationDetails(decimal? ptid);

        TableRow GetEditableDeliveryComplications(decimal? ptid);


        DataTable GetDeliveryComplications(decimal? ptid);


        TableRow GetEditableNeoTocolytics(decimal? ptid);


        TableRow GetEditableBarriersDetails(decimal? prid);


        DataTable GetBarriersDetails(decimal? prid);


        DataTable GetNeoTocolytics(decimal? ptid);


        TableRow GetEditableNeoMembranes(decimal? ptid);


        DataTable GetNeoMembranes(decimal? ptid);

        TableRow GetEditableNeoEyecare(decimal? ptid);


        DataTable GetNeoEyecare(decimal? ptid);



        TableRow GetEditablePatientRelative(decimal? relativeId);

        TableRow GetEditableRaceDetails(decimal? prid);



        DataTable GetRaceDetails(decimal? prid);

        TableRow GetEditableDnrDetails(decimal? prid);


        DataTable GetDnrDetails(decimal? prid);



        /// <summary>
        /// DNR and race rows follow the same single-TableRow insert and delete pattern as the other
        /// categories.
        /// </summary>
        bool DeleteDnr(TableRow row);

        bool InsertDnr(TableRow row);


        bool DeleteRaces(TableRow row);


        bool InsertRaces(TableRow row);

        IEnumerable<PatientDetails> GetRelativeInformation(decimal? prid);


        /// <summary>
        /// Takes the table name, prid and lookup name as separate arguments; the pertinent variants
        /// further down add a criteria string, or a body part int.
        /// </summary>
        IEnumerable<MultiSelectionTable> GetTableRecord(string tableName, decimal? prid, string lookupName);



        IEnumerable<PatientNeonatalApgar> GetNeonatalApgarInformation(decimal? ptid);

        ObservableCollection<EkgImportAttachment> GetEkgImportAttachment(decimal prid);



        /// <summary>
        /// Parameterless search list, paired with the per-patient GetMOLSTDetails, which takes both
        /// prid and ptid.
        /// </summary>
        ObservableCollection<PMHX> MOLSTSearchDetails { get; }



        ObservableCollection<PMHX> GetMOLSTDetails(decimal? prid, decimal? ptid);



        bool InsertMOLST(decimal? prid, decimal? ptid, string name);


        /// <summary>
        /// Takes an int id named icd9Id, while InsertMOLST takes prid, ptid and a name.
        /// </summary>
        bool DeleteMOLST(int icd9Id);

        /// <summary>
        /// Insert and delete pairs for the remaining categories each take one TableRow.
        /// </summary>
        bool InsertDeliveryPresentation(TableRow row);


        bool DeleteDeliveryPresentation(TableRow row);


        bool InsertMaternalDisease(TableRow row);


        bool DeleteMaternalDisease(TableRow row);


        bool InsertDeliveryComplication(TableRow row);


        bool DeleteDeliveryComplication(TableRow row);


        bool InsertNeoTocolytics(TableRow row);


        bool DeleteNeoTocolytics(TableRow row);


        bool InsertNeoMembranes(TableRow row);


        bool DeleteNeoMembranes(TableRow row);


        bool InsertNeoEyecare(TableRow row);


        bool DeleteNeoEyecare(TableRow row);


        bool IsPatient(decimal? ptid);


        /// <summary>
        /// Overloads differ only by the trailing columnToBeUpdatedWithIdentity argument.
        /// </summary>
        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName);
        bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
        /// <summary>
        /// Relative saves mirror the patient saves and their overloads.
        /// </summary>
        bool SaveRelativeDetails(TableRow patientRelative, string criteriaColumn, string tableName);
        bool SaveRelativeDetails(TableRow patientRelative, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);
        bool DeletePatientDetails(decimal patientId);

        bool DeleteRelativeDetails(decimal relativeId);
        /// <summary>
        /// Deletes by related PTID, while DeleteRelativeDetails above deletes by the relative's own
        /// id.
        /// </summary>
        bool DeleteAssociatedRelativeDetails(decimal relatedPTID);


        bool DeleteNeonatalApgarDetails(decimal neonatalApgarId);
        byte[] GetAttachmentContent(decimal id);
        /// <summary>
        /// Returns a decimal, not a bool, and takes a deleted flag, user id and record date along
        /// with the attachment id.
        /// </summary>
        decimal DeleteEkgImportAttachment(decimal id, decimal deletedFlag, decimal userId, DateTime recordDate);

        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);

        bool IsInjuryAssessmentPerformed(decimal patientId);


        /// <summary>
        /// DataTable counterpart of GetTableRow, with the same table name and criteria arguments.
        /// </summary>
        DataTable GetDataTable(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);


        /// <summary>
        /// Keyed by relatedPrid instead of prid.
        /// </summary>
        IEnumerable<PatientDetails> GetRelatednokInformation(decimal? relatedPrid);

        LookupValue[] GetRelativeLookup();


        bool UpdateBrachialPulseRecord(decimal? prid);


        bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);


        IEnumerable<MultiSelectionTable> GetPertinentTableRecord(string tableName, decimal? prid, string lookupName);


        /// <summary>
        /// Adds a criteria string to the pertinent lookup.
        /// </summary>
        IEnumerable<MultiSelectionTable> GetNeuroMentalPertinentTableRecord(string tableName, decimal? prid, string lookupName, string criteria);


        /// <summary>
        /// Takes an int bodyPart where the other record lookups take strings.
        /// </summary>
        IEnumerable<MultiSelectionTable> GetExamHeartTonePertinentTableRecord(string tableName, decimal? prid, int bodyPart, string lookupName);


        bool DeleteBarriers(TableRow row);


        bool InsertBarriers(TableRow row);


        /// <summary>
        /// Email and phone lookups take both prid and ptid, both nullable; the deletes below each
        /// take one decimal id.
        /// </summary>
        IEnumerable<EmailDetail> GetEmailInformation(decimal? prid, decimal? ptid);


        IEnumerable<PhoneDetails> GetPhoneInformation(decimal? prid, decimal? ptid);

        bool DeleteEmailDetails(decimal emailDetailsId);

        bool DeletePhoneDetails(decimal phoneDetailsId);

        DataTable GetAssignRoomForChartTitle(decimal? prid);


        TableRow Get_HOSPSTATUS_PR_DETAILS(decimal? patientId);


        /// <summary>
        /// Argument order matches SaveTableRow elsewhere: row, criteria column, table name,
        /// identity column.
        /// </summary>
        bool SAVE_HOSPSTATUS_PR_DETAILS(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity);

        /// <summary>
        /// Both ids are required here, unlike the nullable pair used by the email and phone
        /// getters.
        /// </summary>
        decimal GetMaxphoneNumberSeq(decimal prid, decimal ptid);
    }
}
