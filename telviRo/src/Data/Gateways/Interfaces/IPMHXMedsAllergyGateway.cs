using System;
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for past medical history, medications and allergies, in layouts chosen by
    /// configuration.
    /// </summary>
    public interface IPMHXMedsAllergyGateway
    {
        /// <summary>
        /// Returns a decimal flag for the ICD9 layout instead of a bool.
        /// </summary>
        decimal IsICD9Layout();
        /// <summary>
        /// Reports whether medications use the extended layout instead of the simple one.
        /// </summary>
        bool IsExtendedLayout();

        #region PMHX

        //To get the details of pmhx for normal layout
        PMHX[] GetPMHXDetailsForNormalLayout(decimal prid);

        //get pmhx search details for normal layout
        PMHX[] GetPMHXSearchDetailsForNormalLayout();

        //For ICD9 Layout screens
        PMHX[] GetPMHXDetailsForIcd9Layout(decimal prid);

        //Get ICD Search Details for ICD9Layout
        PMHX[] GetPMHXSearchDetailsForIcd9Layout();

        //Get ICD Search Details for ICD9Layout
        PMHX[] GetPMHXSearchDetailsForIcd9LayoutShort(); 

        //Get ICD Search Details for ICD10Layout
        PMHX[] GetPMHXSearchDetailsForICD10Layout();

        #endregion

        #region Meds

        //To get the details of Meds for simple layout
        Meds[] GetMedsDetailsForSimpleLayout(decimal prid);

        //To get the details of Meds for simple layout
        Meds[] GetMedsSearchDetails();

        //To get the details of Meds for Extended layout
        Meds[] GetMedsDetailsForExtendedLayout(decimal prid);

        //To get the details of Meds Dose unit layout
        Meds[] GetMedsDoseUnitSearchDetails();

        //To get the details of Meds Route layout
        Meds[] GetMedsRouteSearchDetails();

        #endregion

        #region Allergy

        //To get the details of Allergy
        Allergy[] GetAllergyDetails(decimal prid);

        //To get the details of Allergy
        Allergy[] GetAllergySearchDetails();

        #endregion

        //get emergency Information from PRMain
        BasePMHXMedsAllergy GetEmergencyInfoFromPRMain(decimal prid);

        #region PMHX

        //To insert the details of pmhx for normal layout
        bool InsertPMHXDetailsForNormalLayout(decimal prid, decimal coded, string name);
        //To delete the details of pmhx for normal layout
        bool DeletePMHXDetailsForNormalLayout(int pmhxId);
        //For ICD9 layout Screen
        bool InsertPMHXDetailsForICD9Layout(decimal prid, decimal id, string icd9Type);
        //For ICD9 layout Screen
        bool DeletePMHXDetailsForICD9Layout(int icd9Id);
        //For ICD9 layout screen
        bool DeletePMHXDetailsForNone(decimal id);

        #endregion

        #region Meds

        //For Simple layout
        bool InsertMedsDetailsForSimpleLayout(decimal prid, decimal coded, string name);

        //For Simple layout
        bool DeleteMedsDetailsForSimpleLayout(int medsId);

        //For Simple layout
        bool DeleteAllMedsDetailsForSimpleLayout(decimal? prid);

        //For Extended layout
        bool InsertMedsDetailsForExtendedLayout(object name, object coded, object dose, object doseUnit, object prid,
                                                object route);

        //For Extended layout
        bool UpdateMedsDetailsForExtendedLayout(object medsId, object name, object coded, object dose, object doseUnit,
                                                object route);

        #endregion

        #region Allergy

        //To insert the details of Allergy
        bool InsertAllergyDetails(decimal prid, decimal coded, string name);

        //To delete the details of Allergy
        bool DeleteAllergyDetails(int allergyId);

        #endregion

        //update EmergencyInfo and LastOralintake in PR_Main
        bool UpdatePRMainForPMHX(object emergencyInfo, DateTime? lastOralIntake, decimal prid);

        //To get the lookup values for any particular type
        IEnumerable<LookupValue> GetLookupFor(string lookupType);

        /// <summary>
        /// Removes every normal-layout history row for one chart.
        /// </summary>
        bool DeleteAllPMHXDetailsForNormalLayout(decimal? prid);

        /// <summary>
        /// Removes every ICD9-layout history row for one chart.
        /// </summary>
        bool DeleteAllPMHXDetailsForICD9Layout(decimal? prid);

        /// <summary>
        /// Removes every allergy row for one chart.
        /// </summary>
        bool DeleteAllAllergyDetails(decimal? prid);
    }
}
