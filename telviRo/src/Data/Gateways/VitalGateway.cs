/*
 * Reads the chart data behind the vitals and procedures screens from the local database. Each
 * method builds one command from the shared IDatabase and binds ids such as PRID and EVENTID as
 * decimal parameters. It then maps reader columns by position into Medications or LookupValue
 * items, returns a DataTable, or reads a single scalar. Lookup lists go through two GetLookup
 * helpers, one plain and one that binds @PRID. The NEMSIS 3 procedure code methods share
 * AddProcedureFields to bind a procedure and nine fields, and some methods run SQL text handed in
 * by the caller.
 */
namespace telviRo.Data.Gateways
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// Vitals, procedures, medications, pain scales and critical care of a chart.
    /// </summary>
    internal class VitalGateway : IVitalGateway
    {
        #region Queries

        /// <summary>
        /// MAX yields NULL when the chart has no critical care rows, hence the decimal? result;
        /// with SEQ values 1, 2 and 5 it returns 5.
        /// </summary>
        private const string GetCriticalCareSequenceQuery = @"SELECT MAX(SEQ) FROM PR_CRITICAL_CARE WHERE PRID = @PRID";

        /// <summary>
        /// Works like the critical care query but keys on chart and PTA together, so each PTA value
        /// keeps its own highest sequence.
        /// </summary>
        private const string GetBloodAdminSequenceQuery = @"SELECT MAX(SEQ) FROM PR_BLOOD_PRODUCTS WHERE PRID = @PRID AND PTA = @PTA";

        /// <summary>
        /// Lists the users named in any of the chart's four crew slots, shown as first and last
        /// name and ordered by last name.
        /// </summary>
        private const string GetAssessedByQuery = @"SELECT u.FNAME + ' ' + u.LNAME AS Display, u.USER_ID AS [Value] FROM USERS u, PR_MAIN m
                                                    WHERE m.PRID = @PRID AND u.USER_ID IN (m.CREW1, m.CREW2, m.CREW3, m.CREW4) ORDER BY u.LNAME";

        /// <summary>
        /// Returns the rationales of one command facility, leaving out hidden ones; COALESCE treats
        /// a NULL HIDDEN as visible.
        /// </summary>
        private const string GetProcedureRationaleQuery = @"SELECT NAME AS Display, ID AS [Value] FROM TB_VENT_RATIONALE
                                                            WHERE CMDFAC_ID = @CMDFAC_ID AND COALESCE(HIDDEN, 0) <> 1 ORDER BY NAME";

        /// <summary>
        /// Exact match on procedure name, timestamp and chart, so a DT that differs in any part
        /// finds nothing.
        /// </summary>
        private const string GetEventIDFromProceduresQuery = @"SELECT EVENTID, SQL_PR_PROCEDURES_ID FROM PR_PROCEDURES
                                                               WHERE PROCEDURE = @PROCEDURE AND DT = @DT AND PRID = @PRID";

        /// <summary>
        /// Pertinent negative rows stored in PR_NEGATIVE under element eProcedures.03 for one event
        /// of the chart.
        /// </summary>
        private const string GetPertinentProcedureRecordQuery = @"SELECT SQL_PR_NEGATIVE_ID, PROC_ID AS ID, CODE FROM PR_NEGATIVE
                                                                  WHERE PRID = @PRID AND EVENTID = @EVENTID AND ELEMENT = 'eProcedures.03'";

        /// <summary>
        /// The full visible list of pertinent procedure choices, not tied to any chart.
        /// </summary>
        private const string GetPertinentProcedureRecordFromTableQuery = @"SELECT ID, NAME FROM TB_PERTINENT_PROCEDURE WHERE COALESCE(HIDDEN, 0) <> 1 ORDER BY NAME";

        /// <summary>
        /// Uses the same store as the procedure query, but reads element eMedications.03 and
        /// returns MED_ID.
        /// </summary>
        private const string GetPertinentMedicationIDQuery = @"SELECT SQL_PR_NEGATIVE_ID, MED_ID, CODE FROM PR_NEGATIVE
                                                               WHERE PRID = @PRID AND EVENTID = @EVENTID AND ELEMENT = 'eMedications.03'";

        #endregion

        #region Fields

        /// <summary>
        /// Set once by the constructor; every method builds a new command from it.
        /// </summary>
        private IDatabase database;

        #endregion

        #region Constructor

        public VitalGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region IVitalGateway Members

        /// <summary>
        /// Columns map by position to the seventeen columns of GetMedicationQuery. Each item starts
        /// as DataRowState.Unchanged, the state of a row just read.
        /// </summary>
        public Medications[] GetMedications(decimal eventId, decimal prid)
        {
            using (new Tracer("VitalGateway-GetMedications"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetMedicationQuery)
                    .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new Medications
                    {
                        Id = p.GetValue<int>(0),
                        Medication = p.GetValue<string>(1),
                        Dose = p.GetValue<string>(2),
                        Unit = p.GetValue<string>(3),
                        Route = p.GetValue<string>(4),
                        MedField = p.GetValue<string>(5),
                        Concentration = p.GetValue<string>(6),
                        Lot = p.GetValue<string>(7),
                        Witness1 = p.GetValue<string>(8),
                        Witness2 = p.GetValue<string>(9),
                        Comments = p.GetValue<string>(10),
                        Response = p.GetValue<decimal?>(11),
                        Authorization = p.GetValue<decimal?>(12),
                        Wasted = p.GetValue<string>(13),
                        Sequence = p.GetValue<decimal?>(14),
                        CrewId = p.GetValue<string>(15),
                        CrewIdValue = p.GetValue<object>(16).ToSafeString(),
                        Record = DataRowState.Unchanged
                    }).ToArray();
            }
        }

        /// <summary>
        /// Uses a different column layout from GetMedications: column 2 is MedicationValue, and
        /// there are only six data columns.
        /// </summary>
        public Medications[] GetPertinentMedications(decimal eventId, decimal prid)
        {
            using (new Tracer("VitalGateway-GetPertinentMedications"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPertinentMedicationQuery)
                    .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new Medications
                    {
                        Id = p.GetValue<int>(0),
                        Medication = p.GetValue<string>(1),
                        MedicationValue = p.GetValue<string>(2),
                        Dose = p.GetValue<string>(3),
                        Unit = p.GetValue<string>(4),
                        Route = p.GetValue<string>(5),
                        Record = DataRowState.Unchanged
                    }).ToArray();
            }
        }

        public IEnumerable<LookupValue> GetPainQualityLookup(decimal dropDownNumber)
        {
            using (new Tracer("VitalGateway-GetPainQualityLookup"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPainQualityLookUpQuery)
                    .AddParameter("@DROPDOWN", SqlDbType.Decimal, dropDownNumber)
                    .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) })
                    .ToArray();
            }
        }

        /// <summary>
        /// Returns the highest existing SEQ, not the next free one.
        /// </summary>
        public decimal? GetCriticalCareSequence(decimal? prid)
        {
            return this.database.CreateCommand(GetCriticalCareSequenceQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsScalar<decimal?>();
        }

        /// <summary>
        /// Null when the chart has no blood product rows for this PTA.
        /// </summary>
        public decimal? GetBloodAdminSequence(decimal? prid, decimal? pta)
        {
            return this.database.CreateCommand(GetBloodAdminSequenceQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@PTA", SqlDbType.Decimal, pta)
                .AsScalar<decimal?>();
        }

        /// <summary>
        /// Runs whatever query text the caller passes and reads a single non-nullable decimal
        /// scalar from it.
        /// </summary>
        public decimal GetISCCTVAlue(string query)
        {
            return this.database.CreateCommand(query).AsScalar<decimal>();
        }

        public decimal? GetNEMSIS3ProcedureCode(string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9)
        {
            using (new Tracer("VitalGateway-GetNEMSIS3ProcedureCode"))
            {
                return this.AddProcedureFields(this.database.CreateCommand(GatewayQueriesResource.GetNEMSIS3ProcedureCodeQuery), Procedure, Field1, Field2, Field3, Field4, Field5, Field6, Field7, Field8, Field9)
                    .AsScalar<decimal?>();
            }
        }

        /// <summary>
        /// Takes the same parameters as GetNEMSIS3ProcedureCode, but the SQL text comes from the
        /// caller and all result rows are returned in a DataTable.
        /// </summary>
        public DataTable GetNEMSIS3ProcedureCodeSearch(string Command, string Procedure, string Field1, string Field2, string Field3, string Field4,
    string Field5, string Field6, string Field7, string Field8, string Field9)
        {
            using (new Tracer("VitalGateway-GetNEMSIS3ProcedureCodeSearch"))
            {
                return this.AddProcedureFields(this.database.CreateCommand(Command), Procedure, Field1, Field2, Field3, Field4, Field5, Field6, Field7, Field8, Field9)
                    .AsDataTable();
            }
        }

        public string GetNemsis3ProcedureCodeText(decimal Nemsis3Code)
        {
            return this.database.CreateCommand(GatewayQueriesResource.GetNEMSIS3ProcedureCodeTextQuery)
                .AddParameter("@NEMSIS3", SqlDbType.Decimal, Nemsis3Code)
                .AsScalar<string>();
        }

        /// <summary>
        /// True when at least one row matching both the chart and the given id was deleted.
        /// </summary>
        public bool DeleteScaleId(decimal? prid, decimal? IdentityColumn)
        {
            return this.database.CreateCommand(GatewayQueriesResource.DeleteScaleId)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@ID", SqlDbType.Decimal, IdentityColumn)
                .AsNonQuery() > 0;
        }

        public IEnumerable<LookupValue> GetCriticalCareStaffAction(decimal? prid)
        {
            return this.GetLookup(LookupQueriesResource.CRITICALACTIONSTAFF, prid);
        }

        public IEnumerable<LookupValue> GetCriticalCareAction()
        {
            return this.GetLookup(LookupQueriesResource.CRITICALACTION);
        }

        /// <summary>
        /// Expects column 0 as the display text and column 1 as the value. The SQL comes from the
        /// caller and takes no parameters.
        /// </summary>
        public IEnumerable<LookupValue> GetLookup(string query)
        {
            using (new Tracer("VitalGateway-GetLookup"))
            {
                return this.database.CreateCommand(query)
                    .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) })
                    .ToArray();
            }
        }

        public IEnumerable<LookupValue> GetProcedures(decimal prid, bool isHideByStaff)
        {
            using (new Tracer("VitalGateway-GetProcedures"))
            {
                return this.database.CreateCommand(LookupQueriesResource.Procedures)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@HIDEBYSTAFF", SqlDbType.Int, isHideByStaff ? 1 : 0)
                    .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) })
                    .ToArray();
            }
        }

        public IEnumerable<LookupValue> GetAssessedBy(decimal? prid)
        {
            return this.GetLookup(GetAssessedByQuery, prid);
        }

        /// <summary>
        /// Uses the same helper as GetAssessedBy, but with the CREWID lookup query.
        /// </summary>
        public IEnumerable<LookupValue> GetProcedureCrewId(decimal? prid)
        {
            return this.GetLookup(LookupQueriesResource.CREWID, prid);
        }

        public IEnumerable<LookupValue> GetProcedureRationaleId(string cmdfacId)
        {
            using (new Tracer("VitalGateway-GetProcedureRationaleId"))
            {
                return this.database.CreateCommand(GetProcedureRationaleQuery)
                    .AddParameter("@CMDFAC_ID", SqlDbType.Decimal, cmdfacId.GetDecimal())
                    .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) })
                    .ToArray();
            }
        }

        /// <summary>
        /// The DataTable carries EVENTID and SQL_PR_PROCEDURES_ID for each procedure row that
        /// matches exactly.
        /// </summary>
        public DataTable GetEventIDFromProcedures(string procedureName, DateTime dt, decimal? prid)
        {
            return this.database.CreateCommand(GetEventIDFromProceduresQuery)
                .AddParameter("@PROCEDURE", SqlDbType.NVarChar, procedureName)
                .AddParameter("@DT", SqlDbType.DateTime, dt)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsDataTable();
        }

        /// <summary>
        /// Returns SQL_PR_NEGATIVE_ID, the procedure id as ID, and CODE for the event's procedure
        /// negatives.
        /// </summary>
        public DataTable GetPertinentProcedureRecord(decimal? prid, decimal? eventId)
        {
            return this.database.CreateCommand(GetPertinentProcedureRecordQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                .AsDataTable();
        }

        /// <summary>
        /// Takes no parameters; the table holds ID and NAME columns.
        /// </summary>
        public DataTable GetPertinentProcedureRecordFromTable()
        {
            return this.database.CreateCommand(GetPertinentProcedureRecordFromTableQuery).AsDataTable();
        }

        /// <summary>
        /// Returns SQL_PR_NEGATIVE_ID, MED_ID and CODE for the event's medication negatives.
        /// </summary>
        public DataTable GetPertinetMedicationID(decimal? eventId, decimal? prid)
        {
            return this.database.CreateCommand(GetPertinentMedicationIDQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                .AsDataTable();
        }

        /// <summary>
        /// Four parameters narrow the pain scale rows: the event, the chart, the field criteria as
        /// text, and the scale id.
        /// </summary>
        public DataTable GetEditablePainScale(decimal? eventId, decimal? pridObject, string FieldCriteria, decimal? ScaleId)
        {
            return this.database.CreateCommand(GatewayQueriesResource.GetEditablePainScale)
                .AddParameter("@EVENTID", SqlDbType.Decimal, eventId)
                .AddParameter("@PRID", SqlDbType.Decimal, pridObject)
                .AddParameter("@FIELDCRITERIA", SqlDbType.NVarChar, FieldCriteria)
                .AddParameter("@SCALEID", SqlDbType.Decimal, ScaleId)
                .AsDataTable();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs a lookup query that takes the chart's PRID.
        /// </summary>
        private IEnumerable<LookupValue> GetLookup(string query, decimal? prid)
        {
            // Uses the same column mapping as the public GetLookup, plus a @PRID parameter.
            using (new Tracer("VitalGateway-GetLookup"))
            {
                return this.database.CreateCommand(query)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) })
                    .ToArray();
            }
        }

        /// <summary>
        /// Adds the procedure name and its nine fields as parameters; a missing field is NULL.
        /// </summary>
        private ICommand AddProcedureFields(ICommand command, string procedure, params string[] fields)
        {
            // The cast to object lets ?? choose DBNull.Value for a null string, so a missing value
            // is bound as a database NULL.
            command.AddParameter("@Procedure", SqlDbType.NVarChar, (object)procedure ?? DBNull.Value);
            // Names are one-based: fields[0] becomes @Field1 and, with the nine fields the callers
            // pass, fields[8] becomes @Field9.
            for (int i = 0; i < fields.Length; i++)
            {
                command.AddParameter("@Field" + (i + 1), SqlDbType.NVarChar, (object)fields[i] ?? DBNull.Value);
            }

            // Returns the same command so callers can chain AsScalar or AsDataTable.
            return command;
        }

        #endregion
    }
}
