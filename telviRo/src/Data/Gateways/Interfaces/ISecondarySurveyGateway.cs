using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for the secondary survey: body, skin, extremity, injury and burn records of a
    /// patient.
    /// </summary>
    public interface ISecondarySurveyGateway
    {
        //to get the injury body/exam assessment
        IEnumerable<object> GetBodyExamAssessent(decimal chartId);
       
        //Inserts default skin assessments
        bool InsertDefaults(decimal cmdfacId,decimal chartId);

        //getbody assesements
        IEnumerable<FilteredLookupValue> GetBodyAssessments(decimal patientId);

        //to get the filtered lookups of body assessment
        IEnumerable<FilteredLookupValue> GetPertinentBodyAssessments(decimal patientId);

        //to get the body findings
        IEnumerable<AssessmentFindings> GetBodyFindings(decimal patientId);

        //to get the injury assessments
        IEnumerable<InjuryAssessment> GetInjuryAssessments(decimal patientId);

        //to get the pertinent injury assessments
        IEnumerable<InjuryAssessment> GetPertinentInjuryAssessments(decimal patientId);

        //to get the skin assessment 
        IEnumerable<FilteredLookupValue> GetSkinAssessments(decimal patientId);

        //to get the pertinent skin assessment to bind the listview for the pertinent chart
        IEnumerable<FilteredLookupValue> GetPertinentSkinAssessments(decimal patientId);

        //to get the extremities assessments
        IEnumerable<FilteredLookupValue> GetExtremitiesAssessments(decimal patientId);

        //to get the pertinent extremities assessments to get the listview of pertinent chart
        IEnumerable<FilteredLookupValue> GetPertinentExtremitiesAssessments(decimal patientId);

        //to ge the details of injury assessment details by passing the patient id and location id
        IEnumerable<InjuryAssessment> GetInjuryAssessmentDetails(decimal patientId, decimal locationId);

        //to get pertinent chart records of the injury assessment details 
        IEnumerable<InjuryAssessment> GetPertinentInjuryAssessmentDetails(decimal patientId, decimal locationId);


        /// <summary>
        /// The delete methods take a nullable patient id; the overloads with a location id or type
        /// narrow the rows removed.
        /// </summary>
        bool DeleteInjuryAssessment(decimal? patientId);

        /// <summary>
        /// Removes every body assessment row for the patient.
        /// </summary>
        bool DeleteBodyAssessments(decimal? patientId);

        /// <summary>
        /// Removes only the body assessment rows at this location.
        /// </summary>
        bool DeleteBodyAssessments(decimal? patientId, decimal? locationId);

        /// <summary>
        /// Removes every body annotation for the patient.
        /// </summary>
        bool DeleteBodyAnnotations(decimal? patientId);

        /// <summary>
        /// Removes every body finding for the patient.
        /// </summary>
        bool DeleteBodyFindings(decimal? patientId);

        /// <summary>
        /// Removes only the body findings at this location.
        /// </summary>
        bool DeleteBodyFindings(decimal? patientId, decimal? locationId);

        /// <summary>
        /// Removes every burn assessment row for the patient.
        /// </summary>
        bool DeleteBurnAssessments(decimal? patientId);

        /// <summary>
        /// Removes every burn examination detail for the patient.
        /// </summary>
        bool DeleteBurnExaminationDetails(decimal? patientId);

        /// <summary>
        /// Removes only the burn examination details at this location.
        /// </summary>
        bool DeleteBurnExaminationDetails(decimal? patientId, decimal? locationId);

        /// <summary>
        /// Removes every burn annotation for the patient.
        /// </summary>
        bool DeleteBurnAnnotations(decimal? patientId);

        /// <summary>
        /// Removes only the burn annotations of this type.
        /// </summary>
        bool DeleteBurnAnnotations(decimal? patientId, string type);

        /// <summary>
        /// Removes every burn row for the patient.
        /// </summary>
        bool DeleteBurns(decimal? patientId);

        //to get the pertinent chart records of the body assessemts and delete the all the records related to the 
        //details to the particular patient
        bool DeletePertinentBodyAssessments(decimal? patientId, decimal? locationId);

        /// <summary>
        /// Runs query text and returns its lookup values.
        /// </summary>
        IEnumerable<LookupValue> GetLookup(string query);
    }
}
