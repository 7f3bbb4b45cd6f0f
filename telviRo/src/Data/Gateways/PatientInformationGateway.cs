/*
 * Reads and writes the patient side of a chart in the local database. Each public method builds
 * one command from the shared IDatabase, binds chart (PRID) or patient (PTID) ids as decimal
 * parameters, and maps reader columns by position into domain objects. Most queries come from
 * GatewayQueriesResource, and a few short ones live in the constants at the top. The
 * multiple-selection readers compose their SQL from table and lookup names given by the caller,
 * and three of them share one builder for present/not-present grids. Enumerable results are
 * materialized with ToArray or copied into an ObservableCollection before they are returned.
 */
namespace telviRo.Data.Gateways
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// The patient of a chart: demographics, relatives, e-mail and phone, MOLST, newborn APGAR
    /// scores, EKG attachments and the multiple selection grids.
    /// </summary>
    internal class PatientInformationGateway : IPatientInformationGateway
    {
        #region Queries

        /// <summary>
        /// Counts the chart's injury assessment rows; IsInjuryAssessmentPerformed turns a count
        /// above zero into true.
        /// </summary>
        private const string IsInjuryAssessmentPerformedQuery = @"SELECT COUNT(*) FROM PR_INJURY_ASSESSMENT WHERE PRID = @PRID";

        /// <summary>
        /// COALESCE treats a NULL HIDDEN as visible, so only relatives flagged 1 are left out.
        /// </summary>
        private const string GetRelativeLookupQuery = @"SELECT NAME, ID FROM TB_PT_RELATIVES WHERE COALESCE(HIDDEN, 0) <> 1 ORDER BY NAME";

        /// <summary>
        /// Removes every exam row of the chart whose exam value name contains Brachial anywhere,
        /// matched through the NEMSIS 3 exam value table rather than by a fixed id.
        /// </summary>
        private const string UpdateBrachialPulseRecordQuery = @"DELETE FROM PR_EXAM WHERE PRID = @PRID
                                                                AND EXAM_VALUE_ID IN (SELECT ID FROM TB_NEMSIS3_EXAM_VALUES WHERE NAME LIKE '%Brachial%')";

        /// <summary>
        /// The blob row stays in place; only its DELETED flag and the user and time stamp change.
        /// </summary>
        private const string DeleteEkgImportAttachmentQuery = @"UPDATE PR_BLOB SET DELETED = @DELETED, UPLOADED_BY = @USER_ID, UPLOADED_DT = @DT WHERE ID = @ID";

        #endregion

        #region Fields

        /// <summary>
        /// Set once by the constructor. Every method creates a fresh command from it, so the
        /// gateway keeps no per-call state.
        /// </summary>
        private IDatabase database;

        #endregion

        #region Constructor

        public PatientInformationGateway(IDatabase database)
        {
            this.database = database;
        }

        #endregion

        #region IPatientInformationGateway Members

        /// <summary>
        /// Both ids are bound even when null, and the resource query decides which rows match.
        /// Columns map by position, so GetEmailInformation must return its columns in the order 0
        /// to 5 used here.
        /// </summary>
        public IEnumerable<EmailDetail> GetEmailInformation(decimal? prid, decimal? ptid)
        {
            using (new Tracer("PatientInformationGateway-GetEmailInformation"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetEmailInformation)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PTID", SqlDbType.Decimal, ptid)
                    .AsResult(p => new EmailDetail
                    {
                        EmailDetailsId = p.GetValue<int>(0),
                        EmailAddress = p.GetValue<string>(1),
                        EmailTypeValue = p.GetValue<decimal?>(2),
                        EmailType = p.GetValue<string>(3),
                        Prid = p.GetValue<decimal>(4),
                        Ptid = p.GetValue<decimal?>(5)
                    }).ToArray();
            }
        }

        /// <summary>
        /// FirstOrDefault gives null when no patient row has this PTID, and keeps only the first
        /// row if the query yields several.
        /// </summary>
        public PatientDetails GetPatientDetails(decimal patientId)
        {
            using (new Tracer("PatientInformationGateway-GetPatientDetails"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPatientDetailsQuery)
                    .AddParameter("@PTID", SqlDbType.Decimal, patientId)
                    .AsResult(p => ReadPatient(p))
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Reuses the list query and keeps its first row in the order the query returns it. The
        /// result is null when the patient has no APGAR rows.
        /// </summary>
        public PatientNeonatalApgar GetPatientNeonatalApgarDetails(decimal patientId)
        {
            return this.GetNeonatalApgarInformation(patientId).FirstOrDefault();
        }

        /// <summary>
        /// Shares ReadRelative with GetRelatednokInformation, so both resource queries must return
        /// the same fourteen columns in the same order.
        /// </summary>
        public IEnumerable<PatientDetails> GetRelativeInformation(decimal? prid)
        {
            using (new Tracer("PatientInformationGateway-GetRelativeInformation"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetRelativeInformationQuery)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => ReadRelative(p))
                    .ToArray();
            }
        }

        /// <summary>
        /// Binds the same ids as GetEmailInformation; column 6 adds the phone row's sequence
        /// number.
        /// </summary>
        public IEnumerable<PhoneDetails> GetPhoneInformation(decimal? prid, decimal? ptid)
        {
            using (new Tracer("PatientInformationGateway-GetPhoneInformation"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPhoneInformation)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PTID", SqlDbType.Decimal, ptid)
                    .AsResult(p => new PhoneDetails
                    {
                        PhoneDetailsId = p.GetValue<int>(0),
                        PhoneNumber = p.GetValue<string>(1),
                        PhoneTypeValue = p.GetValue<decimal?>(2),
                        PhoneNumberType = p.GetValue<string>(3),
                        Prid = p.GetValue<decimal>(4),
                        Ptid = p.GetValue<decimal?>(5),
                        PhoneDetailsSeq = p.GetValue<decimal>(6)
                    }).ToArray();
            }
        }

        /// <summary>
        /// The ptid is bound even when null, and an empty array comes back when no row matches.
        /// </summary>
        public IEnumerable<PatientNeonatalApgar> GetNeonatalApgarInformation(decimal? ptid)
        {
            using (new Tracer("PatientInformationGateway-GetNeonatalApgarInformation"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPatientNeonatalApgarDetails)
                    .AddParameter("@PTID", SqlDbType.Decimal, ptid)
                    .AsResult(p => new PatientNeonatalApgar
                    {
                        NeonatalApgarRowId = p.GetValue<int>(0),
                        PatientId = p.GetValue<decimal?>(1),
                        Interval = p.GetValue<decimal?>(2),
                        Apgar = p.GetValue<string>(3),
                        ApgarTotal = p.GetValue<decimal?>(4)
                    }).ToArray();
            }
        }

        /// <summary>
        /// Each PMHX gets only Icd9Id, Name and Prid; its other members keep their defaults.
        /// </summary>
        public PMHX[] GetMOLSTDetails(decimal? prid, decimal? ptid)
        {
            using (new Tracer("PatientInformationGateway-GetMOLSTDetails"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetMOLSTDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PTID", SqlDbType.Decimal, ptid)
                    .AsResult(p => new PMHX
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Name = p.GetValue<string>(1),
                        Prid = p.GetValue<decimal>(2)
                    }).ToArray();
            }
        }

        /// <summary>
        /// Takes no parameters and sets Name and Id rather than Icd9Id, so these items have a
        /// different shape from those of GetMOLSTDetails.
        /// </summary>
        public PMHX[] GetMOLSTSearchDetails()
        {
            using (new Tracer("PatientInformationGateway-GetMOLSTSearchDetails"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetMOLSTSearchDetails)
                    .AsResult(p => new PMHX
                    {
                        Name = p.GetValue<string>(0),
                        Id = p.GetValue<decimal>(1)
                    }).ToArray();
            }
        }

        public bool DeleteMOLST(int icd9Id)
        {
            return this.database.CreateCommand(GatewayQueriesResource.DeleteMOLST)
                .AddParameter("@SQL_PR_PT_MOLST_ID", SqlDbType.Int, icd9Id)
                .AsNonQuery() > 0;
        }

        /// <summary>
        /// prid and ptid are bound as given, including null. The result is true when the insert
        /// affected at least one row.
        /// </summary>
        public bool InsertMOLST(decimal? prid, decimal? ptid, string name)
        {
            return this.database.CreateCommand(GatewayQueriesResource.InsertMOLST)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@PTID", SqlDbType.Decimal, ptid)
                .AddParameter("@NAME", SqlDbType.NVarChar, name)
                .AsNonQuery() > 0;
        }

        /// <summary>
        /// Reads only the id and name of each attachment, not its bytes, and copies the rows into a
        /// new ObservableCollection for binding.
        /// </summary>
        public ObservableCollection<EkgImportAttachment> GetEkgImportAttachment(decimal prid)
        {
            using (new Tracer("PatientInformationGateway-GetEkgImportAttachment"))
            {
                return new ObservableCollection<EkgImportAttachment>(this.database.CreateCommand(GatewayQueriesResource.GetEkgImportAttachment)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new EkgImportAttachment
                    {
                        Id = p.GetValue<decimal>(0),
                        Name = p.GetValue<string>(1)
                    }));
            }
        }

        /// <summary>
        /// Returns one grid row per visible choice of the lookup table, ordered by name, flagged
        /// from the chart's rows in the selection table.
        /// </summary>
        public IEnumerable<MultiSelectionTable> GetTableRecord(string tableName, decimal? prid, string lookupName)
        {
            // Only PRID is a parameter; the table and lookup names go into the SQL text as given.
            // The chart row's RANK sets the flags: 1 sets Primary, 2 sets Secondary and 99 sets
            // Other. A choice the chart lacks joins no row and gets 0 in all three flags, and a
            // choice held under two ranks appears twice.
            string query = "SELECT CASE WHEN t.RANK = 1 THEN 1 ELSE 0 END, CASE WHEN t.RANK = 2 THEN 1 ELSE 0 END, CASE WHEN t.RANK = 99 THEN 1 ELSE 0 END, l.ID, l.NAME FROM "
                + lookupName + " l LEFT JOIN " + tableName + " t ON t.CODE = l.ID AND t.PRID = @PRID WHERE COALESCE(l.HIDDEN, 0) <> 1 ORDER BY l.NAME";

            return this.database.CreateCommand(query)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsResult(r => new MultiSelectionTable
                {
                    Primary = r.GetValue<int?>(0),
                    Secondary = r.GetValue<int?>(1),
                    Other = r.GetValue<int?>(2),
                    Id = r.GetValue<decimal?>(3),
                    Name = r.GetValue<string>(4)
                }).ToArray();
        }

        /// <summary>
        /// Both ids are non-nullable here, unlike GetPhoneInformation, which accepts null ones.
        /// </summary>
        public decimal GetMaxphoneNumberSeq(decimal prid, decimal ptid)
        {
            return this.database.CreateCommand(GatewayQueriesResource.GetMaxphoneNumberSeq)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AddParameter("@PTID", SqlDbType.Decimal, ptid)
                .AsScalar<decimal>();
        }

        /// <summary>
        /// Returns the affected row count as a decimal, so 0 means no blob had this id. The caller
        /// supplies the flag value, the user and the timestamp.
        /// </summary>
        public decimal DeleteEkgImportAttachment(decimal id, decimal deletedFlag, decimal userId, DateTime recordDate)
        {
            return this.database.CreateCommand(DeleteEkgImportAttachmentQuery)
                .AddParameter("@DELETED", SqlDbType.Decimal, deletedFlag)
                .AddParameter("@USER_ID", SqlDbType.Decimal, userId)
                .AddParameter("@DT", SqlDbType.DateTime, recordDate)
                .AddParameter("@ID", SqlDbType.Decimal, id)
                .AsNonQuery();
        }

        /// <summary>
        /// Reads the stored bytes of one blob by id as a single scalar.
        /// </summary>
        public byte[] GetAttachmentContent(decimal id)
        {
            return this.database.CreateCommand(GatewayQueriesResource.GetAttachmentContent)
                .AddParameter("@ID", SqlDbType.Decimal, id)
                .AsScalar<byte[]>();
        }

        public IEnumerable<PatientDetails> GetRelatednokInformation(decimal? relatedPrid)
        {
            using (new Tracer("PatientInformationGateway-GetRelatednokInformation"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetRelatedNOKInformationQuery)
                    .AddParameter("@PTID", SqlDbType.Decimal, relatedPrid)
                    .AsResult(p => ReadRelative(p))
                    .ToArray();
            }
        }

        public bool IsInjuryAssessmentPerformed(decimal patientId)
        {
            return this.database.CreateCommand(IsInjuryAssessmentPerformedQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                .AsScalar<int>() > 0;
        }

        /// <summary>
        /// Value keeps the raw ID object from column 1.
        /// </summary>
        public LookupValue[] GetRelativeLookup()
        {
            return this.database.CreateCommand(GetRelativeLookupQuery)
                .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) })
                .ToArray();
        }

        /// <summary>
        /// True only when at least one Brachial exam row was deleted; false when the chart had
        /// none.
        /// </summary>
        public bool UpdateBrachialPulseRecord(decimal? prid)
        {
            return this.database.CreateCommand(UpdateBrachialPulseRecordQuery)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsNonQuery() > 0;
        }

        /// <summary>
        /// Matches the lookup ID against the tables' ID column with no extra condition, so both
        /// condition strings are empty.
        /// </summary>
        public IEnumerable<MultiSelectionTable> GetPertinentTableRecord(string tableName, decimal? prid, string lookupName)
        {
            return this.GetPertinentRecord(tableName, "ID", lookupName, string.Empty, string.Empty, prid, null);
        }

        public IEnumerable<MultiSelectionTable> GetNeuroMentalPertinentTableRecord(string tableName, decimal? prid, string lookupName, string criteria)
        {
            return this.GetPertinentRecord(tableName, "CODE", lookupName, " AND {0}.ASSESS_TYPE = @CRITERIA", string.Empty, prid, criteria);
        }

        public IEnumerable<MultiSelectionTable> GetExamHeartTonePertinentTableRecord(string tableName, decimal? prid, int bodyPart, string lookupName)
        {
            return this.GetPertinentRecord(tableName, "EXAM_VALUE_ID", lookupName, string.Empty, " AND l.LOCATION_ID = @LOCATION_ID", prid, bodyPart);
        }

        /// <summary>
        /// Returns the rows as a DataTable rather than as mapped objects.
        /// </summary>
        public DataTable GetAssignRoomForChartTitle(decimal? prid)
        {
            return this.database.CreateCommand(GatewayQueriesResource.GetAssignRoomForChartTitle)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsDataTable();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each choice of the code table, flagged present when the table holds it for the chart
        /// and not present when the table's _NEGATIVE twin holds it. rowCondition ({0} is the
        /// table) narrows the rows by @CRITERIA, lookupCondition the choices by @LOCATION_ID.
        /// </summary>
        private IEnumerable<MultiSelectionTable> GetPertinentRecord(string tableName, string codeColumn, string lookupName, string rowCondition, string lookupCondition, decimal? prid, object criteria)
        {
            // For table T, alias p joins T and alias n joins T_NEGATIVE, each on the code column
            // equal to the choice ID and on the chart's PRID. string.Format puts the alias into
            // {0}, so ' AND {0}.ASSESS_TYPE = @CRITERIA' becomes ' AND p.ASSESS_TYPE = @CRITERIA'
            // and ' AND n.ASSESS_TYPE = @CRITERIA'; an empty condition formats to an empty string.
            // Column 0 is 1 when a negative row exists and column 1 is 1 when a positive row
            // exists, so both can be 1.
            string query = "SELECT CASE WHEN n." + codeColumn + " IS NULL THEN 0 ELSE 1 END, CASE WHEN p." + codeColumn + " IS NULL THEN 0 ELSE 1 END, l.ID, l.NAME FROM " + lookupName + " l"
                + " LEFT JOIN " + tableName + " p ON p." + codeColumn + " = l.ID AND p.PRID = @PRID" + string.Format(rowCondition, "p")
                + " LEFT JOIN " + tableName + "_NEGATIVE n ON n." + codeColumn + " = l.ID AND n.PRID = @PRID" + string.Format(rowCondition, "n")
                + " WHERE COALESCE(l.HIDDEN, 0) <> 1" + lookupCondition + " ORDER BY l.NAME";

            ICommand command = this.database.CreateCommand(query).AddParameter("@PRID", SqlDbType.Decimal, prid);
            // @CRITERIA is added only when the row condition uses it, and @LOCATION_ID only when
            // the lookup condition does. criteria supplies the value for whichever one the caller
            // set.
            if (rowCondition.Length > 0)
            {
                command.AddParameter("@CRITERIA", SqlDbType.NVarChar, criteria);
            }

            // For GetExamHeartTonePertinentTableRecord, criteria is the boxed bodyPart int, bound
            // here as a decimal.
            if (lookupCondition.Length > 0)
            {
                command.AddParameter("@LOCATION_ID", SqlDbType.Decimal, criteria);
            }

            // Column 0 fills NotPresent and column 1 fills Present, following the order of the two
            // CASE expressions in the query.
            return command.AsResult(r => new MultiSelectionTable
            {
                NotPresent = r.GetValue<int?>(0),
                Present = r.GetValue<int?>(1),
                Id = r.GetValue<decimal?>(2),
                Name = r.GetValue<string>(3)
            }).ToArray();
        }

        /// <summary>
        /// The patient columns of GetPatientDetailsQuery.
        /// </summary>
        private static PatientDetails ReadPatient(IDataReader p)
        {
            // The column order must match GetPatientDetailsQuery. DOB is read as a non-nullable
            // DateTime, while Age is nullable.
            return new PatientDetails
            {
                PTID = p.GetValue<decimal?>(0),
                LastName = p.GetValue<string>(1),
                FirstName = p.GetValue<string>(2),
                MiddleName = p.GetValue<string>(3),
                Suffix = p.GetValue<string>(4),
                DOB = p.GetValue<DateTime>(5),
                Age = p.GetValue<decimal?>(6),
                AgeType = p.GetValue<string>(7),
                Sex = p.GetValue<string>(8),
                Address1 = p.GetValue<string>(9),
                Address2 = p.GetValue<string>(10),
                City = p.GetValue<string>(11),
                State = p.GetValue<string>(12),
                Zip = p.GetValue<string>(13),
                County = p.GetValue<string>(14),
                Country = p.GetValue<string>(15),
                Phone = p.GetValue<string>(16),
                SSN = p.GetValue<string>(17),
                Weight = p.GetValue<string>(18),
                Race = p.GetValue<string>(19)
            };
        }

        /// <summary>
        /// The relative columns of GetRelativeInformationQuery and GetRelatedNOKInformationQuery.
        /// </summary>
        private static PatientDetails ReadRelative(IDataReader p)
        {
            // RelativeId, RelatedPTID, ReversedRelationship and Relatednok are read as
            // non-nullable values, while PTID may be null.
            return new PatientDetails
            {
                RelativeId = p.GetValue<int>(0),
                PTID = p.GetValue<decimal?>(1),
                RelatedPTID = p.GetValue<decimal>(2),
                LastName = p.GetValue<string>(3),
                FirstName = p.GetValue<string>(4),
                MiddleName = p.GetValue<string>(5),
                Address1 = p.GetValue<string>(6),
                City = p.GetValue<string>(7),
                State = p.GetValue<string>(8),
                Zip = p.GetValue<string>(9),
                Phone = p.GetValue<string>(10),
                Relationship = p.GetValue<string>(11),
                ReversedRelationship = p.GetValue<decimal>(12),
                Relatednok = p.GetValue<decimal>(13)
            };
        }

        #endregion
    }
}
