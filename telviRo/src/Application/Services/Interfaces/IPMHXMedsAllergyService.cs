/*
 * Declares reads and writes for three patient lists, PMHX, Meds and Allergy, each in more than one
 * layout. Two layout queries let a caller pick which getter, insert and delete set applies.
 * Per-patient lists come from methods taking a prid, while search lists are parameterless
 * properties. Related records such as obtained-from rows and PRMain emergency data go through
 * TableRow and DataTable, and bulk deletes clear a whole patient's list by nullable prid.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Domain;
using System;
using telviRo.Data.Repositories;
using System.Data;

namespace telviRo.Application.Services.Interfaces
{
    public interface IPMHXMedsAllergyService
    {


        /// <summary>
        /// Returns a decimal, unlike IsExtendedLayout's bool, so callers must compare the value
        /// rather than test it as a flag.
        /// </summary>
        decimal IsICD9Layout();


        bool IsExtendedLayout();

        ObservableCollection<PMHX> GetPMHXDetailsForNormalLayout(decimal prid);


        /// <summary>
        /// Search lists are properties with no arguments, so they take no patient input, unlike the
        /// prid-taking Get methods.
        /// </summary>
        ObservableCollection<PMHX> PMHXSearchDetailsForNormalLayout { get; }



        ObservableCollection<PMHX> GetPMHXDetailsForIcd9Layout(decimal prid);


        ObservableCollection<PMHX> PMHXSearchDetailsForIcd9Layout { get; }



        /// <summary>
        /// A second ICD9 search list alongside the one above, exposed the same way.
        /// </summary>
        ObservableCollection<PMHX> PMHXSearchDetailsForIcd9LayoutShort { get; }



        ObservableCollection<Meds> GetMedsDetailsForSimpleLayout(decimal prid);


        ObservableCollection<Meds> MedsSearchDetails { get; }



        ObservableCollection<Meds> GetMedsDetailsForExtendedLayout(decimal prid);

        ObservableCollection<Meds> MedsDoseUnitSearchDetails { get; }


        ObservableCollection<Meds> MedsRouteSearchDetails { get; }


        ObservableCollection<PMHX> PMHXSearchDetailsForICD10Layout { get; }


        ObservableCollection<Allergy> GetAllergyDetails(decimal prid);


        ObservableCollection<Allergy> AllergySearchDetails { get; }


        /// <summary>
        /// Returns a BasePMHXMedsAllergy rather than a TableRow; UpdatePRMainForPMHX is the
        /// matching write.
        /// </summary>
        BasePMHXMedsAllergy GetEmergencyInfoFromPRMain(decimal prid);



        IEnumerable<LookupValue> GetLookupFor(string lookupType);


        /// <summary>
        /// Takes a non-nullable Id, while the obtained-from getters below accept a nullable prid.
        /// </summary>
        TableRow GetFirstObtainedFromCode(decimal Id);

        /// <summary>
        /// Editable and read forms of the same obtained-from data: one TableRow to fill in, or a
        /// DataTable of existing rows; inserts and deletes go row by row through TableRow.
        /// </summary>
        TableRow GetEditableObtainedFromDetails(decimal? prid);


        DataTable GetObtainedFromDetails(decimal? prid);


        bool DeleteObtainedFrom(TableRow row);


        bool InsertObtainedFrom(TableRow row);


        /// <summary>
        /// Normal-layout insert takes prid, a coded value and a display name; its delete uses an
        /// int pmhxId while prid stays decimal.
        /// </summary>
        bool InsertPMHXDetailsForNormalLayout(decimal prid, decimal coded, string name);


        bool DeletePMHXDetailsForNormalLayout(int pmhxId);



        /// <summary>
        /// ICD9 insert replaces the name with an icd9Type string and the coded value with an id.
        /// </summary>
        bool InsertPMHXDetailsForICD9Layout(decimal prid, decimal id, string icd9Type);


        bool DeletePMHXDetailsForICD9Layout(int icd9Id);



        /// <summary>
        /// Takes a decimal id, unlike the int ids of the other single-row deletes.
        /// </summary>
        bool DeletePMHXDetailsForNone(decimal id);



        bool InsertMedsDetailsForSimpleLayout(decimal prid, decimal coded, string name);


        bool DeleteMedsDetailsForSimpleLayout(int medsId);


        /// <summary>
        /// Clears by nullable prid, against the int medsId of the single-row delete above.
        /// </summary>
        bool DeleteAllMedsDetailsForSimpleLayout(decimal? prid);


        /// <summary>
        /// Every argument but name is nullable, prid included; the order puts prid between doseUnit
        /// and route.
        /// </summary>
        bool InsertMedsDetailsForExtendedLayout(string name, decimal? coded, decimal? dose, decimal? doseUnit, decimal? prid, decimal? route);


        /// <summary>
        /// Update keys on a non-nullable medsId and drops prid, otherwise keeping the insert's
        /// order minus prid.
        /// </summary>
        bool UpdateMedsDetailsForExtendedLayout(decimal medsId, string name, decimal? coded, decimal? dose, decimal? doseUnit, decimal? route);

        bool InsertAllergyDetails(decimal prid, decimal coded, string name);



        bool DeleteAllergyDetails(int allergyId);

        /// <summary>
        /// emergencyInfo is typed object and lastOralIntake is a nullable DateTime, so either can
        /// be passed empty.
        /// </summary>
        bool UpdatePRMainForPMHX(object emergencyInfo, DateTime? lastOralIntake, decimal prid);


        TableRow GetTableRow(string tableName, System.Collections.Generic.Dictionary<string, object> criteria);


        /// <summary>
        /// Same argument shape as SaveTableRow at the end of the interface.
        /// </summary>
        bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);


        /// <summary>
        /// Bulk deletes for the other lists follow the same nullable-prid pattern as
        /// DeleteAllMedsDetailsForSimpleLayout.
        /// </summary>
        bool DeleteAllPMHXDetailsForNormalLayout(decimal? prid);


        bool DeleteAllPMHXDetailsForICD9Layout(decimal? prid);


        bool DeleteAllAllergyDetails(decimal? prid);


        bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);
    }
}
