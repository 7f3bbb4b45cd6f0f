/*
 * Reads and writes a patient chart's IV, medication and blood-product administration records
 * through an injected IDatabase. Most methods bind @PRID to a named query in
 * GatewayQueriesResource and map each row by column position into PatientChartMedsIV, Meds or
 * lookup objects. Several methods return sequence values as scalars, and GetBloodAdminSequence
 * computes the next one inline. The single write path, InsertMedsIVDetails, computes its own key
 * and sequence from the whole PR_PRIOR_MEDS table, switches identity insert on around the insert
 * and switches it off again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;
using System.Data;
using System.Collections.ObjectModel;
using System.Data.SqlServerCe;

namespace telviRo.Data.Gateways
{
    class PatientChartMedsIVGateway : IPatientChartMedsIVGateway
    {
        /// <summary>
        /// Injected database abstraction; every method builds a new command from it and the gateway
        /// holds no other state.
        /// </summary>
        private IDatabase database;

        public PatientChartMedsIVGateway(IDatabase database)
        {
            this.database = database;
        }

        public decimal GetMaxSeq(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMaxSeq"))
            {
                // Binds the record id as @PRID and reads the query's single scalar as decimal.
                return this.database.CreateCommand(GatewayQueriesResource.GetMaxSeqFromIV).AddParameter("@PRID", SqlDbType.Decimal, prid).AsScalar<decimal>();
            }
        }

        public decimal GetMaxSeqOriginal()
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMaxSeqOriginal"))
            {
                // No parameters are bound, so the result does not depend on any particular record.
                return this.database.CreateCommand(GatewayQueriesResource.GetMaxSeqOriginalFromIV).AsScalar<decimal>();
            }
        }

        public decimal? GetBloodAdminSequence(decimal? prid, decimal? pta)
        {
            // Computes the next sequence for one record and pta pair. For example, existing SEQ
            // values 1, 2 and 5 give 6; with no rows, coalesce turns the null max into 0, giving
            // 1. Unlike most methods here, this runs inline SQL without a Tracer scope.
            return database.CreateCommand("select coalesce(max(SEQ),0)+1 as SEQ from PR_BLOOD_PRODUCTS where prid = @PRID AND pta = @PTA")
                              .AddParameter("@PRID", SqlDbType.Decimal, prid)
                              .AddParameter("@PTA", SqlDbType.Decimal, pta)
                              .AsScalar<decimal?>();
        }

        public decimal GetMaxSeqMeds(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMaxSeqMeds"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetMaxSeqFromMeds).AddParameter("@PRID", SqlDbType.Decimal, prid).AsScalar<decimal>();
            }
        }

        public PatientChartMedsIV[] GetPatientChartIV(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetPatientChartMedsIV"))
            {
                // Prid is set from the argument rather than read from the row, so column 0 is
                // skipped and mapping starts at ordinal 1; the remaining columns must stay in the
                // order read here.
                return this.database.CreateCommand(GatewayQueriesResource.GetIVDetails)
                                   .AddParameter("@PRID", SqlDbType.Decimal, prid).AsResult<PatientChartMedsIV>(p => new PatientChartMedsIV()
                                   {
                                       Prid = prid,
                                       Seq = p.GetValue<decimal>(1),
                                       Gauge = p.GetValue<string>(2),
                                       Site = p.GetValue<string>(3),
                                       Solution = p.GetValue<string>(4),
                                       Rate = p.GetValue<string>(5),
                                       DateTime = p.GetValue<DateTime>(6),
                                       PerformedBy = p.GetValue<string>(7),
                                       Outcome = p.GetValue<string>(8),
                                   }).ToArray();
            }
        }

        public IEnumerable<LookupValue> GetLookupForSiteAdministered(decimal prid)
        {
            // Uses a lookup query instead of a gateway query and opens no Tracer; ToArray
            // materializes the rows before returning.
            return this.database.CreateCommand(LookupQueriesResource.SITEADMINISTERED).AddParameter("@PRID", SqlDbType.Decimal, prid).AsResult<LookupValue>(r => new LookupValue()
            {
                Display = r.GetValue<string>(0),
                Value = r.GetValue<object>(1)
            }).ToArray();
        }

        public PatientChartMedsIV[] GetBloodProductAdminDetails(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetBloodProductAdminDetails"))
            {
                // Fills the blood-product fields of PatientChartMedsIV through ordinal 10; column
                // 0 is again skipped because Prid comes from the argument.
                return this.database.CreateCommand(GatewayQueriesResource.GetBloodProductAdminDetails)
                                   .AddParameter("@PRID", SqlDbType.Decimal, prid).AsResult<PatientChartMedsIV>(p => new PatientChartMedsIV()
                                   {
                                       Prid = prid,
                                       Seq = p.GetValue<decimal>(1),
                                       Ptverified = p.GetValue<string>(2),
                                       Witness1 = p.GetValue<string>(3),
                                       Witness2 = p.GetValue<string>(4),
                                       BloodProduct = p.GetValue<string>(5),
                                       PerformedBy = p.GetValue<string>(6),
                                       TransConsent = p.GetValue<string>(7),
                                       UnitCompleted = p.GetValue<string>(8),
                                       CrossMatched = p.GetValue<string>(9),
                                       DateTime = p.GetValue<DateTime>(10)
                                   }).ToArray();
            }
        }

        public PatientChartMedsIV[] GetPatientChartMeds(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetPatientChartMeds"))
            {
                // Medication rows fill MedSeq rather than Seq, with the other columns read from
                // ordinals 2 to 9 and Prid taken from the argument.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsDetails)
                                   .AddParameter("@PRID", SqlDbType.Decimal, prid).AsResult<PatientChartMedsIV>(p => new PatientChartMedsIV()
                                   {
                                       Prid = prid,
                                       MedSeq = p.GetValue<decimal>(1),
                                       DateTime = p.GetValue<DateTime>(2),
                                       Medication = p.GetValue<string>(3),
                                       Concentration = p.GetValue<string>(4),
                                       Dose = p.GetValue<string>(5),
                                       IVOtherRoute = p.GetValue<string>(6),
                                       PerformedBy = p.GetValue<string>(7),
                                       Outcome = p.GetValue<string>(8),
                                       Drip = p.GetValue<string>(9),
                                   }).ToArray();
            }
        }

        public object[] GetMedsIVDetails(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMedsIVDetails"))
            {
                // Only MedSeq and Medication are filled; the typed array is returned as object[]
                // through array covariance, so callers must cast elements back to
                // PatientChartMedsIV.
                return this.database.CreateCommand(GatewayQueriesResource.GetPtaMedsDetails).AddParameter("@PRID", SqlDbType.Decimal, prid).AsResult<PatientChartMedsIV>(p => new PatientChartMedsIV()
                {
                    MedSeq = p.GetValue<decimal>(0),
                    Medication = p.GetValue<string>(1)
                }).ToArray();
            }
        }

        public Meds[] GetMedsIVSearchDetails()
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMedsIVSearchDetails"))
            {
                // No filter is bound; every row becomes a Meds with its name at column 0 and its
                // decimal id at column 1.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsSearchDetailsQuery).AsResult<Meds>(p => new Meds()
                {
                    Name = p.GetValue<string>(0),
                    Id = p.GetValue<decimal>(1)
                }).ToArray();
            }
        }

        public decimal GetISCCTVAlue(string query)
        {
            // Runs whatever SQL text the caller supplies, with no parameters and no Tracer, and
            // converts the single scalar to decimal.
            return this.database.CreateCommand(query).AsScalar<decimal>();
        }

        public bool InsertMedsIVDetails(decimal prid, ObservableCollection<object> originalRecord)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-InsertMedsIVDetails"))
            {
                int sqlprioride = -1;
                decimal medseq = -1;
                // Identity insert must be on so the insert can supply SQL_PR_PRIOR_MEDS_ID
                // explicitly; this call sits before the try, so if it throws, the finally that
                // switches it off does not run.
                this.database.CreateCommand("Set Identity_Insert PR_PRIOR_MEDS On").AsNonQuery();

                int record;
                try
                {
                    // Both values are max plus one over the whole table, not per record, and
                    // become 1 on an empty table; for example, MEDSEQ values up to 7 give the new
                    // row 8.
                    medseq = this.database.CreateCommand("Select CASE WHEN (Max(MEDSEQ) + 1) IS NULL THEN 1 ELSE Max(MEDSEQ) + 1 END From PR_PRIOR_MEDS").AsScalar<decimal>();
                    sqlprioride = this.database.CreateCommand("Select CASE WHEN (Max(SQL_PR_PRIOR_MEDS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_PRIOR_MEDS_ID) + 1 END From PR_PRIOR_MEDS").AsScalar<int>();
                    string medXML = string.Empty;

                    // Joins the Name of every element, each cast to BasePMHXMedsAllergy, with
                    // commas, so names A, B and C give "A,B,C". An element of another type throws
                    // InvalidCastException, and an empty collection leaves the text empty.
                    for (int i = 0; i < originalRecord.Count; i++)
                    {
                        // The empty check also applies after a leading empty or null name, so
                        // names "" and "B" give "B" rather than ",B".
                        if (string.IsNullOrEmpty(medXML))
                        {
                            medXML = ((BasePMHXMedsAllergy)originalRecord[i]).Name;
                        }
                        else
                        {
							medXML = medXML + "," + ((BasePMHXMedsAllergy)originalRecord[i]).Name;
                        }
                    }

                    // The computed key is passed explicitly, which is why identity insert was
                    // switched on; medseq is a decimal but is bound as Int.
                    record = this.database.CreateCommand(GatewayQueriesResource.InsertPtaMedsDetails)
                                         .AddParameter("@SQL_PR_PRIOR_MEDS_ID", SqlDbType.Int, sqlprioride)
                                         .AddParameter("@MEDSEQ", SqlDbType.Int, medseq)
                                          .AddParameter("@MEDICATION", SqlDbType.NVarChar, medXML)
                                          .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                          .AsNonQuery();
                }
                finally
                {
                    // Because this runs in finally, identity insert is switched off whether or not
                    // the key queries or the insert throw.
                    this.database.CreateCommand("Set Identity_Insert PR_PRIOR_MEDS Off").AsNonQuery();
                }
                // True when AsNonQuery returned a positive count; this line is reached only if no
                // exception escaped the try.
                return record > 0;
            }
        }

        public System.Data.DataTable GetMedsMedSeq(decimal Seq)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMedsMedSeq"))
            {
                // Returns the rows matching the sequence bound as @SEQ as a DataTable, with no
                // mapping.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedSeqDetails).AddParameter("@SEQ", SqlDbType.Decimal, Seq).AsDataTable();
            }
        }

        public ObservableCollection<object> GetIVDetails(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetIVDetails"))
            {
                // Only Seq, from column 0, is filled; the list built by ToList is copied into a
                // new ObservableCollection of object.
                return new ObservableCollection<object>(this.database.CreateCommand(GatewayQueriesResource.GetIVComboDetails)
                                   .AddParameter("@PRID", SqlDbType.Decimal, prid).AsResult<PatientChartMedsIV>(p => new PatientChartMedsIV()
                                   {
                                       Seq = p.GetValue<decimal>(0)
                                   }).ToList());
            }
        }
      
    }
}
