/*
 * Declares secondary survey operations over body, skin, extremities, injury and burn assessments.
 * Getters return ObservableCollection of domain types for a patient or a patient and location, and
 * GetEditable methods return TableRow for nullable ids. Delete overloads clear a patient's rows or
 * narrow by location or type. Generic TableRow and DataTable access by table name, defaults setup
 * and weight lookup complete the contract.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using telviRo.Domain;
using System.Data;
using telviRo.Data.Repositories;

namespace telviRo.Application.Services.Interfaces
{
    public interface ISecondarySurveyService
    {

        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);


        bool DeleteRow(TableRow tableRow, string tableName);

        DataTable GetDataTable(string tableName, Dictionary<string, object> criteria);

        bool InsertRow(TableRow tableRow, string tableName);


        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);


        /// <summary>
        /// Returns List&lt;object&gt;, so element types are not fixed by the signature.
        /// </summary>
        List<object> GetBodyExamAssessent(decimal chartId);




        /// <summary>
        /// Takes both a cmdfacId and a chartId.
        /// </summary>
        bool InsertDefaults(decimal cmdfacId, decimal chartId);


        DataTable GetSkinSecondarySurvey(decimal? id);

        TableRow GetEditableSkinSecondarySurvey(decimal? id);

        bool InsertSkinSecondarySurvey(TableRow row);

        bool DeleteSkinSecondarySurvey(TableRow row);




        ObservableCollection<FilteredLookupValue> GetBodyAssessments(decimal patientId);





        ObservableCollection<FilteredLookupValue> GetPertinentBodyAssessments(decimal patientId);



        /// <summary>
        /// Pertinent counterpart of DeleteBodyAssessments, always scoped by location.
        /// </summary>
        bool DeletePertinentBodyAssessments(decimal? patientId, decimal? locationId);



        TableRow GetEditableBodyAssessments(decimal? patientId);

        TableRow GetEditableBodyPertinentAssessments(decimal? patientId);





        ObservableCollection<AssessmentFindings> GetBodyFindings(decimal patientId);




        ObservableCollection<InjuryAssessment> GetInjuryAssessments(decimal patientId);





        ObservableCollection<InjuryAssessment> GetPertinentInjuryAssessments(decimal patientId);





        ObservableCollection<InjuryAssessment> GetInjuryAssessmentDetails(decimal patientId, decimal locationId);





        ObservableCollection<InjuryAssessment> GetPertinentInjuryAssessmentDetails(decimal patientId, decimal locationId);





        TableRow GetEditableInjuryAssessment(decimal? patientId);

        TableRow GetEditableBodyFindings(decimal? patientId);



        TableRow GetEditableBurnAssessment(decimal? patientId);

        TableRow GetEditableBodyAnnotations(decimal? patientId);

        TableRow GetEditableBurnExaminationDetails(decimal? patientId);

        TableRow GetEditableRuleOf9Annotations(decimal? patientId);




        bool SaveAssessment(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        bool SaveBodyAnnotations(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);

        bool DeleteInjuryAssessment(decimal patientId);

        bool DeleteBodyAssessments(decimal? patientId);
        /// <summary>
        /// Overload adds a locationId to narrow the delete; the findings and burn examination
        /// deletes below follow the same pair.
        /// </summary>
        bool DeleteBodyAssessments(decimal? patientId, decimal? locationId);

        bool DeleteBodyAnnotations(decimal? patientId);

        bool DeleteBodyFindings(decimal? patientId);

        bool DeleteBodyFindings(decimal? patientId, decimal? locationId);

        bool DeleteBurnAssessments(decimal? patientId);

        bool DeleteBurnExaminationDetails(decimal? patientId);

        bool DeleteBurnExaminationDetails(decimal? patientId, decimal? locationId);

        bool DeleteBurnAnnotations(decimal? patientId);

        /// <summary>
        /// Overload narrows burn annotation deletes by a type string instead of a location.
        /// </summary>
        bool DeleteBurnAnnotations(decimal? patientId, string type);

        bool DeleteBurns(decimal? patientId);



        /// <summary>
        /// Keyed by ptid while most of the surrounding methods take patientId.
        /// </summary>
        TableRow GetPatientWeight(decimal? ptid);




        IEnumerable<LookupValue> GetLookup(string query);

        /// <summary>
        /// Skin and extremities each have a full list and a pertinent list, matching the body
        /// assessment getters.
        /// </summary>
        ObservableCollection<FilteredLookupValue> GetSkinAssessments(decimal patientId);
        ObservableCollection<FilteredLookupValue> GetPertinentSkinAssessments(decimal patientId);
        ObservableCollection<FilteredLookupValue> GetExtremitiesAssessments(decimal patientId);
        ObservableCollection<FilteredLookupValue> GetPertinentExtremitiesAssessments(decimal patientId);
    }
}
