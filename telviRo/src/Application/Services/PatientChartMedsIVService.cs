/*
 * Backs the meds, IV and blood-product chart by pairing an injected gateway with direct queries on
 * DataContext.Current. Typed lists, sequence numbers, lookups and the meds search come from the
 * gateway. Generic rows are read with GetTableRow and written with SavePatientDetails, and three
 * delete methods remove rows, each keyed by a sequence column plus PRID. ServiceDetails reads
 * three columns from the SERVICES table. The only state the class holds is the gateway.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    public class PatientChartMedsIVService : IPatientChartMedsIVService
    {
        #region Constructor

        public PatientChartMedsIVService(IPatientChartMedsIVGateway patientChartMedsIVGateway)
        {
            this.patientChartMedsIVGateway = patientChartMedsIVGateway;
        }
        #endregion

        #region Implementation of IPatientChartMedsIVService


        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row;
            // An empty dictionary reads the first row of the table unfiltered; if the table has no
            // rows at all, an empty row of its columns is returned instead of null.
            if (criteria.Keys.Count > 0)
            {
                row = DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .Where(criteria)
                        .AsRows().FirstOrDefault();
            }
            else
            {
                row = DataContext.Current.Query(tableName)
                         .SelectAllColumns()
                         .AsRows().FirstOrDefault();
            }
            if (row != null)
                return row;
            return DataContext.Current.Query(tableName)
                        .SelectAllColumns()
                        .EmptyRow();
        }

        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int value;
            // A null value in the key column marks the row as new, so it is inserted; otherwise
            // the rows whose key column equals that value are updated. For example, key column
            // "medseq" becomes "MEDSEQ", and a MEDSEQ of 12 updates where MEDSEQ is 12.
            if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    value = DataContext.Current.Query(tableName)
                    .Insert(patientDetails)
                    .AsNonQuery();
                }
                else
                {
                    // A non-empty identity column name selects the AsNonQuery overload that
                    // receives it.
                    value = DataContext.Current.Query(tableName)
                    .Insert(patientDetails)
                    .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                var criteria = new Dictionary<string, object>
            { 
                {
                   criteriaColumn.ToUpper(), 
                   patientDetails.Value(criteriaColumn.ToUpper()) 
                }};
                value = DataContext.Current.Query(tableName)
                .Update(patientDetails)
                .Where(criteria)
                .AsNonQuery();
            }
            // False when nothing was affected, including an update whose key matches no row.
            return (value > 0);

        }

        public bool DeleteTableRowBySqlIVId(decimal prid, object sqlIVId)
        {
            // Both SEQ and PRID go into the criteria with the values given; the result is true
            // when at least one row is removed.
            var criteria = new Dictionary<string, object>
            {
                {
                  "SEQ",
                   sqlIVId
                }
                , 
                {
                  ColumnStringDeclarations.PRID,
                   prid
                }
            };
            var deleteResults = DataContext.Current
                .Query(TableStringDeclarations.PR_PRIOR_IVS)
                .Delete()
                .Where(criteria)
                .AsNonQuery();
            return (deleteResults > 0);
        }

        public bool DeleteTableRowBySqlMedsId(decimal prid, object sqlMedsId)
        {
            // Same shape as the IV delete, but prior meds are keyed on MEDSEQ rather than SEQ.
            var criteria = new Dictionary<string, object>
            {
                {
                  "MEDSEQ",
                   sqlMedsId
                }
                , 
                {
                  ColumnStringDeclarations.PRID,
                   prid
                }
            };
            var deleteResults = DataContext.Current
                .Query(TableStringDeclarations.PR_PRIOR_MEDS)
                .Delete()
                .Where(criteria)
                .AsNonQuery();
            return (deleteResults > 0);
        }

        public bool DeleteTableRowBySqlBloodProductId(decimal prid, object BloodProductSeq)
        {
            // Blood products use the SEQ key name like IVs, but they live in their own table,
            // PR_BLOOD_PRODUCTS.
            var criteria = new Dictionary<string, object>
            {
                {
                  "SEQ",
                   BloodProductSeq
                }
                , 
                {
                  ColumnStringDeclarations.PRID,
                   prid
                }
            };
            var deleteResults = DataContext.Current
                .Query(TableStringDeclarations.PR_BLOOD_PRODUCTS)
                .Delete()
                .Where(criteria)
                .AsNonQuery();
            return (deleteResults > 0);
        }
        public decimal GetMaxSeq(decimal prid)
        {
            return patientChartMedsIVGateway.GetMaxSeq(prid);
        }

        public decimal GetMaxSeqOriginal()
        {
            return patientChartMedsIVGateway.GetMaxSeqOriginal();
        }

        public decimal? GetBloodAdminSequence(decimal? prid, decimal? pta)
        {
            return patientChartMedsIVGateway.GetBloodAdminSequence(prid, pta);
        }

        public decimal GetMaxSeqMeds(decimal prid)
        {
            return patientChartMedsIVGateway.GetMaxSeqMeds(prid);
        }

        public ObservableCollection<PatientChartMedsIV> GetIVDataASDataView(decimal patientId)
        {
            // This reader and the next two materialize the gateway list and keep only items whose
            // Prid equals the id passed in, so each call returns a new, filtered collection.
            return new ObservableCollection<PatientChartMedsIV>(patientChartMedsIVGateway.GetPatientChartIV(patientId).ToList().Where(
                                                        o => o.Prid == patientId));
        }
        public ObservableCollection<PatientChartMedsIV> GetBloodProductAdminASDataView(decimal patientId)
        {
            return new ObservableCollection<PatientChartMedsIV>(patientChartMedsIVGateway.GetBloodProductAdminDetails(patientId).ToList().Where(
                                                        o => o.Prid == patientId));
        }
        public ObservableCollection<PatientChartMedsIV> GetMedsDataASDataView(decimal patientId)
        {
            return new ObservableCollection<PatientChartMedsIV>(patientChartMedsIVGateway.GetPatientChartMeds(patientId).ToList().Where(
                                                        o => o.Prid == patientId));
        }

        public ObservableCollection<object> GetMedsIVDetails(decimal prid)
        {
            // Wraps every gateway item without filtering, unlike the three readers above.
            return new ObservableCollection<object>(patientChartMedsIVGateway.GetMedsIVDetails(prid).ToList());
        }

        public ObservableCollection<Meds> MedsIVSearchDetails
        {
            // Each get queries the gateway again, so repeated reads repeat the query and return
            // distinct collections.
            get { return new ObservableCollection<Meds>(patientChartMedsIVGateway.GetMedsIVSearchDetails().ToList()); }

        }

        public bool InsertMedsIVDetails(decimal prid, ObservableCollection<object> originalRecord)
        {
            return patientChartMedsIVGateway.InsertMedsIVDetails(prid, originalRecord);
        }

        public DataTable GetMedsMedSeq(decimal medSeq)
        {
            return patientChartMedsIVGateway.GetMedsMedSeq(medSeq);
        }

        public ObservableCollection<object> GetIVDetails(decimal prid)
        {
            // Returns the gateway's collection itself rather than a new one built here.
            return patientChartMedsIVGateway.GetIVDetails(prid);
        }

        public Data.Repositories.TableRow ServiceDetails
        {
            get
            {
                // Reads only three columns from the first SERVICES row. Unlike GetTableRow, there
                // is no empty-row fallback, so an empty table yields null.
                return DataContext.Current.Query("SERVICES")
                                .Select("PR_PRIORS_OUTCOME", "PR_PRIORS_PERFBY", "PR_PRIORS_DOSEUNIT")
                                .AsRows().FirstOrDefault();
            }
        }

        public IEnumerable<LookupValue> GetLookupForSiteAdministered(decimal prid)
        {
            return patientChartMedsIVGateway.GetLookupForSiteAdministered(prid);
        }
        public decimal GetISCCTVAlue(string query)
        {
            return patientChartMedsIVGateway.GetISCCTVAlue(query);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Set by the constructor; every typed read, sequence, lookup and meds insert call goes
        /// through it.
        /// </summary>
        private IPatientChartMedsIVGateway patientChartMedsIVGateway;

        
        #endregion
    }
}
