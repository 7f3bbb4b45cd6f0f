using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Domain;

namespace telviRo.Data.Gateways.Interfaces
{
    /// <summary>
    /// Data access for vitals, procedures, medications, pain scales and critical care on a chart.
    /// </summary>
    public interface IVitalGateway
    {
        //get the medication details 
        Medications[] GetMedications(decimal eventId,decimal prid);

        //to get the pertinent chart medication record
        Medications[] GetPertinentMedications(decimal eventId, decimal prid);

        //to get the lookups for the Pain Quality
        IEnumerable<LookupValue> GetPainQualityLookup(decimal dropDownNumber);

        //to get the critical care sequence
        decimal? GetCriticalCareSequence(decimal? prid);

        //Used to get BloodAdmnibistration Sequence
        decimal? GetBloodAdminSequence(decimal? prid, decimal? pta);

        //used to get the ISC CT Value
        decimal GetISCCTVAlue(string query);

        //to get the Procedure codes depending on the query
        decimal? GetNEMSIS3ProcedureCode(string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9);
        //get the Procedure Codes for search depending on the query
         DataTable GetNEMSIS3ProcedureCodeSearch(string Command,string Procedure, string Field1, string Field2, string Field3, string Field4,
    string Field5, string Field6, string Field7, string Field8, string Field9);
        //Used to get NEMSIS3ProcedureCode Text from passed ID
        string GetNemsis3ProcedureCodeText(decimal Nemsis3Code);

        //To delete the data depending on the ScaleId
        bool DeleteScaleId(decimal? prid, decimal? IdentityColumn);

        //For Lookup 
        IEnumerable<LookupValue> GetCriticalCareStaffAction(decimal? prid);

        /// <summary>
        /// Critical care actions that are not limited to a chart.
        /// </summary>
        IEnumerable<LookupValue> GetCriticalCareAction();

        /// <summary>
        /// Runs query text and returns its lookup values.
        /// </summary>
        IEnumerable<LookupValue> GetLookup(string query);

        /// <summary>
        /// isHideByStaff controls whether staff-hidden procedures are left out.
        /// </summary>
        IEnumerable<LookupValue> GetProcedures(decimal prid,bool isHideByStaff);

        /// <summary>
        /// Crew who may be recorded as having done the assessment.
        /// </summary>
        IEnumerable<LookupValue> GetAssessedBy(decimal? prid);

        //Used to get ProceduresCrewID from Procedures table
        IEnumerable<LookupValue> GetProcedureCrewId(decimal? prid);

        //Used to ProcedureRationale form Procedures table
        IEnumerable<LookupValue> GetProcedureRationaleId(string cmdfacId);

        /// <summary>
        /// Looks up the event id for a procedure by its name and time.
        /// </summary>
        DataTable GetEventIDFromProcedures(string procedureName,DateTime dt,decimal? prid);

        //To get pertienent chart records
        DataTable GetPertinentProcedureRecord(decimal? prid,decimal? eventId);

        /// <summary>
        /// Takes no arguments, unlike the overload that filters by chart and event.
        /// </summary>
        DataTable GetPertinentProcedureRecordFromTable();


        /// <summary>
        /// Medication ids for the pertinent chart event.
        /// </summary>
        DataTable GetPertinetMedicationID(decimal? eventId, decimal? prid);

        /// <summary>
        /// FieldCriteria and ScaleId choose which pain scale rows can be edited.
        /// </summary>
        DataTable GetEditablePainScale(decimal? eventId, decimal? pridObject, string FieldCriteria, decimal? ScaleId);
    }
}
