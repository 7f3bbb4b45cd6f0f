/*
 * Serves PMHX, medication and allergy data for a record keyed by prid. Most members forward to the
 * injected gateway and wrap sequence results in new ObservableCollections. The remaining members
 * skip the gateway and build queries on DataContext.Current against named tables, using generic
 * TableRow objects. SaveTableRow and SavePRNegative choose between insert, update and delete from
 * whether the row's key column, and for SavePRNegative its CODE column, hold values. The row
 * getters fall back to an empty row with the table's columns, and boolean results from direct
 * queries mean at least one row was affected.
 */
using System.Collections.ObjectModel;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace telviRo.Application.Services
{
    /// <summary>
    /// The only instance state is the gateway reference; the TableRow and DataTable members rely on
    /// the ambient DataContext.Current instead.
    /// </summary>
    public class PMHXMedsAllergyService : IPMHXMedsAllergyService
    {
        /// <summary>
        /// Set once in the constructor and used by every delegating member; the members that query
        /// DataContext.Current directly never touch it.
        /// </summary>
        IPMHXMedsAllergyGateway pmhxMedsAllergyGateway;

        public PMHXMedsAllergyService(IPMHXMedsAllergyGateway pmhxMedsAllergyGateway)
        {
            this.pmhxMedsAllergyGateway = pmhxMedsAllergyGateway;
        }

        /// <summary>
        /// Each read of this and the following search properties calls the gateway again and builds
        /// a new collection, so two reads give independent collections and a change to one is not
        /// seen in the other.
        /// </summary>
        public ObservableCollection<PMHX> PMHXSearchDetailsForNormalLayout
        {
            get { return new ObservableCollection<PMHX>(pmhxMedsAllergyGateway.GetPMHXSearchDetailsForNormalLayout().ToList()); }
        }

        public ObservableCollection<PMHX> PMHXSearchDetailsForIcd9Layout
        {
            get { return new ObservableCollection<PMHX>(pmhxMedsAllergyGateway.GetPMHXSearchDetailsForIcd9Layout().ToList()); }
        }

        public ObservableCollection<PMHX> PMHXSearchDetailsForICD10Layout
        {
            get { return new ObservableCollection<PMHX>(pmhxMedsAllergyGateway.GetPMHXSearchDetailsForICD10Layout().ToList()); }
        }

        public ObservableCollection<PMHX> PMHXSearchDetailsForIcd9LayoutShort
        {
            get { return new ObservableCollection<PMHX>(pmhxMedsAllergyGateway.GetPMHXSearchDetailsForIcd9LayoutShort().ToList()); }
        }

        public ObservableCollection<Meds> MedsSearchDetails
        {
            get { return new ObservableCollection<Meds>(pmhxMedsAllergyGateway.GetMedsSearchDetails().ToList()); }
        }

        public ObservableCollection<Meds> MedsDoseUnitSearchDetails
        {
            get { return new ObservableCollection<Meds>(pmhxMedsAllergyGateway.GetMedsDoseUnitSearchDetails().ToList()); }
        }

        public ObservableCollection<Meds> MedsRouteSearchDetails
        {
            get { return new ObservableCollection<Meds>(pmhxMedsAllergyGateway.GetMedsRouteSearchDetails().ToList()); }
        }

        public ObservableCollection<Allergy> AllergySearchDetails
        {
            get { return new ObservableCollection<Allergy>(pmhxMedsAllergyGateway.GetAllergySearchDetails().ToList()); }
        }

        /// <summary>
        /// Returns the gateway's decimal value unchanged, with no conversion to a flag.
        /// </summary>
        public decimal IsICD9Layout()
        {
            return pmhxMedsAllergyGateway.IsICD9Layout();
        }

        public bool IsExtendedLayout()
        {
            return pmhxMedsAllergyGateway.IsExtendedLayout();
        }

        /// <summary>
        /// ToList materializes the gateway result at call time, so the returned collection is a
        /// snapshot that later data changes do not update.
        /// </summary>
        public ObservableCollection<PMHX> GetPMHXDetailsForNormalLayout(decimal prid)
        {
            return new ObservableCollection<PMHX>(pmhxMedsAllergyGateway.GetPMHXDetailsForNormalLayout(prid).ToList());
        }

        public ObservableCollection<PMHX> GetPMHXDetailsForIcd9Layout(decimal prid)
        {
            return new ObservableCollection<PMHX>(pmhxMedsAllergyGateway.GetPMHXDetailsForIcd9Layout(prid).ToList());
        }

        public ObservableCollection<Meds> GetMedsDetailsForSimpleLayout(decimal prid)
        {
            return new ObservableCollection<Meds>(pmhxMedsAllergyGateway.GetMedsDetailsForSimpleLayout(prid).ToList());
        }

        public ObservableCollection<Meds> GetMedsDetailsForExtendedLayout(decimal prid)
        {
            return new ObservableCollection<Meds>(pmhxMedsAllergyGateway.GetMedsDetailsForExtendedLayout(prid).ToList());
        }

        public ObservableCollection<Allergy> GetAllergyDetails(decimal prid)
        {
            return new ObservableCollection<Allergy>(pmhxMedsAllergyGateway.GetAllergyDetails(prid).ToList());
        }

        public BasePMHXMedsAllergy GetEmergencyInfoFromPRMain(decimal prid)
        {
            return pmhxMedsAllergyGateway.GetEmergencyInfoFromPRMain(prid);
        }

        public bool InsertPMHXDetailsForNormalLayout(decimal prid, decimal coded, string name)
        {
            return pmhxMedsAllergyGateway.InsertPMHXDetailsForNormalLayout(prid, coded, name);
        }

        public bool DeletePMHXDetailsForNormalLayout(int pmhxId)
        {
            return pmhxMedsAllergyGateway.DeletePMHXDetailsForNormalLayout(pmhxId);
        }

        public bool InsertMedsDetailsForSimpleLayout(decimal prid, decimal coded, string name)
        {
            return pmhxMedsAllergyGateway.InsertMedsDetailsForSimpleLayout(prid, coded, name);
        }

        /// <summary>
        /// prid is the fifth argument here and may be null; the matching update below takes medsId
        /// first and no prid at all.
        /// </summary>
        public bool InsertMedsDetailsForExtendedLayout(string name, decimal? coded, decimal? dose, decimal? doseUnit, decimal? prid, decimal? route)
        {
            return pmhxMedsAllergyGateway.InsertMedsDetailsForExtendedLayout(name, coded, dose, doseUnit, prid, route);
        }

        public bool UpdateMedsDetailsForExtendedLayout(decimal medsId, string name, decimal? coded, decimal? dose, decimal? doseUnit, decimal? route)
        {
            return pmhxMedsAllergyGateway.UpdateMedsDetailsForExtendedLayout(medsId, name, coded, dose, doseUnit, route);
        }

        public bool DeleteMedsDetailsForSimpleLayout(int medsId)
        {
            return pmhxMedsAllergyGateway.DeleteMedsDetailsForSimpleLayout(medsId);
        }

        public bool InsertAllergyDetails(decimal prid, decimal coded, string name)
        {
            return pmhxMedsAllergyGateway.InsertAllergyDetails(prid, coded, name);
        }

        public bool DeleteAllergyDetails(int allergyId)
        {
            return pmhxMedsAllergyGateway.DeleteAllergyDetails(allergyId);
        }

        public bool InsertPMHXDetailsForICD9Layout(decimal prid, decimal id, string icd9Type)
        {
            return pmhxMedsAllergyGateway.InsertPMHXDetailsForICD9Layout(prid, id, icd9Type);
        }
        /// <summary>
        /// Unlike the other single-row deletes, this takes a decimal id rather than an int.
        /// </summary>
        public bool DeletePMHXDetailsForNone(decimal Id)
        {
             return pmhxMedsAllergyGateway.DeletePMHXDetailsForNone(Id);
        }

        public bool DeletePMHXDetailsForICD9Layout(int icd9Id)
        {
            return pmhxMedsAllergyGateway.DeletePMHXDetailsForICD9Layout(icd9Id);
        }

        /// <summary>
        /// emergencyInfo is typed as object and passed to the gateway as is, so its expected shape
        /// is settled there.
        /// </summary>
        public bool UpdatePRMainForPMHX(object emergencyInfo, DateTime? lastOralIntake, decimal prid)
        {
            return pmhxMedsAllergyGateway.UpdatePRMainForPMHX(emergencyInfo, lastOralIntake, prid);
        }

        /// <summary>
        /// The criteria column is upper-cased before its value is read, so callers may pass it in
        /// any case. A null key value means a new row: it is inserted, and when an identity column
        /// name is given that name is passed to AsNonQuery. Otherwise the row is updated where that
        /// column equals its value. For example, criteriaColumn "id" with ID = 5 updates the row
        /// whose ID is 5. An update that matches no row gives 0 and returns false.
        /// </summary>
        public bool SaveTableRow(TableRow tableRow, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int queryStatus = 0;
            if (tableRow.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    queryStatus = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery();
                }
                else
                {
                    queryStatus = DataContext.Current.Query(tableName).Insert(tableRow).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                queryStatus = DataContext.Current.Query(tableName).Update(tableRow).Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), tableRow.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
            }

            return queryStatus > 0;
        }

        /// <summary>
        /// An empty criteria dictionary selects the first row of the whole table. Criteria must not
        /// be null, since Keys is read directly.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow resultRow;

            if (criteria.Keys.Count > 0)
            {
                resultRow = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault();
            }
            else
            {
                resultRow = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
            }


            if (resultRow != null)
            {
                return resultRow;
            }
            else
            {
                // No match yields an empty row shaped like the table rather than null, so callers
                // should not test the result for null.
                return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
            }
        }

        /// <summary>
        /// A null prid skips the query and goes straight to the empty-row fallback. When several
        /// rows share the prid, only the first returned is used.
        /// </summary>
        public TableRow GetEditableObtainedFromDetails(decimal? prid)
        {
            TableRow row = null;
            if (prid != null)
            {
                row = DataContext.Current.Query(TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM)
                                          .SelectAllColumns()
                                          .Where(new { PRMAIN_PRID = prid.Value })
                                          .AsRows()
                                          .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }

            return row;

        }

        public TableRow GetFirstObtainedFromCode(decimal Id)
        {
            TableRow row = null;

            // Only the CODE column is selected here, so a found row carries just CODE, while the
            // fallback empty row below has all of the table's columns.
            row = DataContext.Current.Query(TableStringDeclarations.TB_PMHX_FROM)
                                      .Select("CODE")
                                      .Where(new { ID = Id })
                                      .AsRows()
                                      .FirstOrDefault();


            if (row == null)
            {
                return DataContext.Current.Query(TableStringDeclarations.TB_PMHX_FROM)
                                          .SelectAllColumns()
                                          .EmptyRow();
            }

            return row;

        }

        /// <summary>
        /// A null prid gives a new DataTable with no columns or rows rather than querying.
        /// </summary>
        public DataTable GetObtainedFromDetails(decimal? prid)
        {
            if (prid == null)
            {
                return new DataTable();
            }

            return DataContext.Current.Query(TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM)
                                      .SelectAllColumns()
                                      .Where(new { PRMAIN_PRID = prid.Value })
                                      .AsTable();
        }

        /// <summary>
        /// The row itself defines what is deleted. The result is true when at least one row was
        /// removed.
        /// </summary>
        public bool DeleteObtainedFrom(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM)
                                        .Delete(row)
                                        .AsNonQuery() > 0;
        }

        /// <summary>
        /// Plain insert with no identity column passed to AsNonQuery; true when at least one row
        /// was written.
        /// </summary>
        public bool InsertObtainedFrom(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM)
                                        .Insert(row)
                                        .AsNonQuery() > 0;
        }


        public IEnumerable<LookupValue> GetLookupFor(string lookupType)
        {
            return pmhxMedsAllergyGateway.GetLookupFor(lookupType);
        }

        /// <summary>
        /// Works like SaveTableRow, except that the CODE column also decides the action. With no
        /// key and no CODE nothing is written and false is returned. With a key and a CODE the row
        /// is updated. With a key but CODE null the stored row is deleted: for example, key ID = 7
        /// with CODE null deletes the row whose ID is 7.
        /// </summary>
        public bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int queryStatus = 0;
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                // A new row is inserted only when it carries a CODE value, so blank rows are never
                // stored.
                if (row.Value("CODE") != null)
                {
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        queryStatus = DataContext.Current.Query(tableName).Insert(row).AsNonQuery();
                    }
                    else
                    {
                        queryStatus = DataContext.Current.Query(tableName).Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
                    }
                }
                else
                {
                    queryStatus = 0;
                }
            }
            else
            {
                if (row.Value("CODE") != null)
                {
                    queryStatus = DataContext.Current.Query(tableName).Update(row).Where(new Dictionary<string, object> { { criteriaColumn, row.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
                }
                else
                {
                    // Clearing CODE on an existing row removes that row instead of saving it with
                    // an empty code.
                    queryStatus = DataContext.Current.Query(tableName).Delete(row).Where(new Dictionary<string, object> { { criteriaColumn, row.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
                }
            }

            return queryStatus > 0;
        }

        /// <summary>
        /// prid is nullable and passed through unchanged, so what a null prid deletes depends on
        /// the gateway. The same holds for the other DeleteAll members below.
        /// </summary>
        public bool DeleteAllMedsDetailsForSimpleLayout(decimal? prid)
        {
            return pmhxMedsAllergyGateway.DeleteAllMedsDetailsForSimpleLayout(prid);
        }

        public bool DeleteAllPMHXDetailsForNormalLayout(decimal? prid)
        {
            return pmhxMedsAllergyGateway.DeleteAllPMHXDetailsForNormalLayout(prid);
        }

        public bool DeleteAllPMHXDetailsForICD9Layout(decimal? prid)
        {
            return pmhxMedsAllergyGateway.DeleteAllPMHXDetailsForICD9Layout(prid);
        }

        public bool DeleteAllAllergyDetails(decimal? prid)
        {
            return pmhxMedsAllergyGateway.DeleteAllAllergyDetails(prid);
        }

    }
}
