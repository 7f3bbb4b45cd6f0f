/*
 * Reads and writes IV and medication chart rows through an injected database, mostly keyed by a
 * decimal record id passed as @PRID. Each method opens a Tracer in a using block, builds a command
 * from resource query text, binds parameters and then either reads a scalar, a DataTable, or rows
 * mapped by column position into domain objects. The only write, the prior-meds insert, works out
 * its own next sequence and id values, joins the selected names into one comma-separated string
 * and inserts a single row while identity insert is switched on. The injected database is the only
 * state the methods share.
 */
namespace telviRo.Data.Gateways
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// AcnPhoneCallbackGateway Class
    /// </summary>
    internal class AcnPhoneCallbackGateway : IAcnPhoneCallbackGateway
    {
        #region PrivateMembers

        /// <summary>
        /// Database
        /// </summary>
        private IDatabase database;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AcnPhoneCallbackGateway class
        /// </summary>
        /// <param name="database">database value</param>
        public AcnPhoneCallbackGateway(IDatabase database)
        {
            // The reference is stored without a null check, so a null database only shows up as a
            // NullReferenceException when a method first calls CreateCommand.
            this.database = database;
        }
        #endregion

        #region IAcnPhoneCallbackGateway Implementations

        /// <summary>
        /// Code Summary and Implementaion for GetMaxSeq
        /// </summary>
        /// <param name="prid">prid value</param>
        /// <returns>Decimal Entity</returns>
        public decimal GetMaxSeq(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMaxSeq"))
            {
                // Same shape as GetMaxSeqMeds; the two differ only in which resource query runs
                // against the record id.
                return database.CreateCommand(GatewayQueriesResource.GetMaxSeqFromIV)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<decimal>();
            }
        }

        /// <summary>
        /// Code Summary and Implementaion for GetMaxSeqOriginal
        /// </summary>
        /// <returns>Decimal Entity</returns>
        public decimal GetMaxSeqOriginal()
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMaxSeqOriginal"))
            {
                // No parameter is bound, so this scalar comes from the query alone and does not
                // depend on any record id.
                return database.CreateCommand(GatewayQueriesResource.GetMaxSeqOriginalFromIV)
                    .AsScalar<decimal>();
            }
        }

        /// <summary>
        /// Code Summary and Implementaion for GetMaxSeqMeds
        /// </summary>
        /// <param name="prid">prid value</param>
        /// <returns>Decimal Entity</returns> 
        public decimal GetMaxSeqMeds(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMaxSeqMeds"))
            {
                return database.CreateCommand(GatewayQueriesResource.GetMaxSeqFromMeds)
                     .AddParameter("@PRID", SqlDbType.Decimal, prid)
                     .AsScalar<decimal>();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetPatientChartIV
        /// </summary>
        /// <param name="prid">PRID Value</param>
        /// <returns>PatientChartMedsIV[]</returns>
        public PatientChartMedsIV[] GetPatientChartIV(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetPatientChartMedsIV"))
            {
                // Columns are read by ordinal from 1 to 8, and ordinal 0 is skipped; Prid is
                // copied from the argument rather than from the row. Reordering the query's
                // columns would silently shift values into the wrong properties.
                return database.CreateCommand(GatewayQueriesResource.GetIVDetails)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AsResult(p => new PatientChartMedsIV
                                {
                                    Prid = prid,
                                    Seq = p.GetValue<decimal>(1),
                                    Gauge = p.GetValue<string>(2),
                                    Site = p.GetValue<string>(3),
                                    Solution = p.GetValue<string>(4),
                                    Rate = p.GetValue<string>(5),
                                    DateTime = p.GetValue<DateTime>(6),
                                    PerformedBy = p.GetValue<string>(7),
                                    Outcome = p.GetValue<string>(8)
                                }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetPatientChartMeds
        /// </summary>
        /// <param name="prid">PRID Value</param>
        /// <returns>PatientChartMedsIV[]</returns>
        public PatientChartMedsIV[] GetPatientChartMeds(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetPatientChartMeds"))
            {
                // Ordinals 1 to 9 fill the medication fields, while Seq stays unset and MedSeq is
                // used instead. This differs from the IV mapping, so callers that tell the two
                // lists apart depend on which sequence property is populated.
                return database.CreateCommand(GatewayQueriesResource.GetMedsDetails)
                               .AddParameter("@PRID", SqlDbType.Decimal, prid)
                               .AsResult(p => new PatientChartMedsIV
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
                                   Drip = p.GetValue<string>(9)
                               }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetMedsIVDetails
        /// </summary>
        /// <param name="prid">PRID Value</param>
        /// <returns>PatientChartMedsIV[]</returns>
        public object[] GetMedsIVDetails(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMedsIVDetails"))
            {
                // The PatientChartMedsIV[] is returned as object[] through array covariance.
                // Writing any element of another type into the returned array throws
                // ArrayTypeMismatchException. Only MedSeq and Medication are filled, and Prid is
                // left at its default.
                return database.CreateCommand(GatewayQueriesResource.GetPtaMedsDetails)
                               .AddParameter("@PRID", SqlDbType.Decimal, prid)
                               .AsResult(p => new PatientChartMedsIV
                               {
                                   MedSeq = p.GetValue<decimal>(0),
                                   Medication = p.GetValue<string>(1)
                               }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetMedsIVSearchDetails
        /// </summary>
        /// <returns>Meds[]</returns>
        public Meds[] GetMedsIVSearchDetails()
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMedsIVSearchDetails"))
            {
                // This is the only lookup here with no record id: each row becomes a Meds item
                // with the name at ordinal 0 and the id at ordinal 1.
                return database.CreateCommand(GatewayQueriesResource.GetMedsSearchDetailsQuery)
                             .AsResult(p => new Meds
                             {
                                 Name = p.GetValue<string>(0),
                                 Id = p.GetValue<decimal>(1)
                             }).ToArray();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for InsertMedsIVDetails 
        /// </summary>
        /// <param name="prid">PRID Value</param>
        /// <param name="originalRecord">OriginalRecord Value</param>
        /// <returns>True or False</returns>
        public bool InsertMedsIVDetails(decimal prid, ObservableCollection<object> originalRecord)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-InsertMedsIVDetails"))
            {
                // These placeholders are always overwritten inside the try before the insert reads
                // them; if a lookup throws, they are never used.
                int id = -1;
                decimal medsSeq = -1;
                // This runs before the try block, so the finally below only runs once switching on
                // has succeeded. Identity insert lets the insert supply an explicit value for the
                // table's identity column.
                database.CreateCommand("Set Identity_Insert PR_PRIOR_MEDS On")
                                .AsNonQuery();

                // Definite assignment holds because any exception in the try leaves the method
                // before the return reads this value.
                int result;
                try
                {
                    // The next MEDSEQ is the table-wide maximum plus one, falling back to 1 when
                    // the table is empty and MAX is NULL. For example, if the largest MEDSEQ is 7,
                    // this gives 8, whatever the record id.
                    medsSeq = database.CreateCommand("Select CASE WHEN (Max(MEDSEQ) + 1) IS NULL THEN 1 ELSE Max(MEDSEQ) + 1 END From PR_PRIOR_MEDS")
                        .AsScalar<decimal>();

                    // The id is computed the same way, giving 1 for an empty table. Two inserts
                    // running at the same moment could read the same maximum.
                    id = database.CreateCommand("Select CASE WHEN (Max(SQL_PR_PRIOR_MEDS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_PRIOR_MEDS_ID) + 1 END From PR_PRIOR_MEDS")
                        .AsScalar<int>();

                    string medication = string.Empty;

                    // Every element is cast to BasePMHXMedsAllergy, so an element of any other
                    // type throws InvalidCastException before anything is inserted. An empty
                    // collection leaves medication as the empty string.
                    for (int i = 0; i < originalRecord.Count; i++)
                    {
                        // A separator is added only once medication holds text. For names "A", "B"
                        // and "C" the result is "A,B,C". A leading empty name adds no comma, so ""
                        // then "X" gives "X".
                        if (string.IsNullOrEmpty(medication))
                        {
                            medication = ((BasePMHXMedsAllergy)originalRecord[i]).Name;
                        }
                        else
                        {
                            // Once medication holds text, an empty later name still adds a comma,
                            // so "A", "", "B" gives "A,,B".
                            medication = medication + "," + ((BasePMHXMedsAllergy)originalRecord[i]).Name;
                        }
                    }

                    // Exactly one row is inserted, whatever the number of selected records, and it
                    // carries the joined names.
                    result = database.CreateCommand(GatewayQueriesResource.InsertPtaMedsDetails)
                        .AddParameter("@SQL_PR_PRIOR_MEDS_ID", SqlDbType.Int, id)
                        .AddParameter("@MEDSEQ", SqlDbType.Int, medsSeq)
                        .AddParameter("@MEDICATION", SqlDbType.NVarChar, medication)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsNonQuery();
                }
                finally
                {
                    // Switching identity insert off in finally restores it even when the lookups
                    // or the insert throw.
                    database.CreateCommand("Set Identity_Insert PR_PRIOR_MEDS Off")
                                    .AsNonQuery();
                }

                // The method returns true when at least one row was affected.
                return result > 0;
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetMedsMedSeq
        /// </summary>
        /// <param name="Seq">Seq Value</param>
        /// <returns>DataTable</returns>
        public DataTable GetMedsMedSeq(decimal Seq)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetMedsMedSeq"))
            {
                // This lookup is keyed by a sequence value bound as @SEQ rather than by the record
                // id, and it returns the raw DataTable without mapping.
                return database.CreateCommand(GatewayQueriesResource.GetMedSeqDetails)
                    .AddParameter("@SEQ", SqlDbType.Decimal, Seq)
                    .AsDataTable();
            }
        }

        /// <summary>
        /// Code Summary and Implementation for GetIVDetails
        /// </summary>
        /// <param name="prid">PRID Value</param>
        /// <returns>ObservableCollection</returns>
        public ObservableCollection<Object> GetIVDetails(decimal prid)
        {
            using (Tracer tracer = new Tracer("PatientChartMedsIVGateway-GetIVDetails"))
            {
                // Only Seq is read, from ordinal 0, and the list is wrapped in an
                // ObservableCollection of object.
                return new ObservableCollection<object>(database.CreateCommand(GatewayQueriesResource.GetIVComboDetails)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AsResult(p => new PatientChartMedsIV
                                {
                                    Seq = p.GetValue<decimal>(0)
                                }).ToList());
            }
        }
        #endregion
    }
}
