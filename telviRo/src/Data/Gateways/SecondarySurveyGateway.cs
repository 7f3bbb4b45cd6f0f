/*
 * Reads and clears a patient's secondary-survey records: body exam values, findings, skin and
 * extremity checks, injury assessments, drawings and burns. Each method runs one parameterised
 * command on the shared IDatabase. Read methods bind the patient or chart id as @PRID and map each
 * row by column position into a domain object. They copy the rows into a list or array before the
 * Tracer scope closes. Delete methods mostly come in pairs: one clears every row for the patient,
 * the other only rows for one location, and each reports true only when at least one row was
 * affected. No state is kept between calls besides the database handle, so the methods have no
 * required call order.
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

    internal class SecondarySurveyGateway : ISecondarySurveyGateway
    {
        /// <summary>
        /// Set once by the constructor and used by every method; each command this class runs is
        /// created from it.
        /// </summary>
        private IDatabase database;

        public SecondarySurveyGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Returns the first column of each row as a boxed object, so callers get whatever type the
        /// query yields for that column, or an empty list when the chart has no rows.
        /// </summary>
        public IEnumerable<object> GetBodyExamAssessent(decimal chartId)
        {
            using (new Tracer("SecondarySurveyGateway-GetBodyExamAssessent"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetBodyExamAssessent)
                            .AddParameter("@PRID", SqlDbType.Decimal, chartId)
                            .AsResult(r => r.GetValue<object>(0)).ToList();
            }
        }

        public bool InsertDefaults(decimal cmdfacId,decimal chartId)
        {
            using (new Tracer("SecondarySurveyGateway-InsertDefaults"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.InsertAssessmentDefaults)
                            .AddParameter("@PRID", SqlDbType.Decimal, chartId)
                            .AddParameter("@ASSESS_DT", SqlDbType.DateTime, DateTime.Now)
                            .AddParameter("@CMDFAC_ID", SqlDbType.Decimal, cmdfacId)
                            .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Maps column 0 to the findings text and leaves columns 1 and 2 as raw objects for
        /// LocationId and FindingsId; reordering the query's select list would silently swap these
        /// values.
        /// </summary>
        public IEnumerable<AssessmentFindings> GetBodyFindings(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetBodyFindings"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetBodyFindings)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new AssessmentFindings { Findings = r.GetValue<string>(0), LocationId = r.GetValue<object>(1), FindingsId = r.GetValue<object>(2) }).ToList();
            }
        }

        /// <summary>
        /// Display is made by calling ToString on column 0, so that column must not come back null.
        /// Value and Criteria keep their raw column objects. Present and NotPresent are left at
        /// their defaults here, unlike in the skin and extremity readers.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetBodyAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetBodyAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetBodyAssessments)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new FilteredLookupValue { Display = r.GetValue<object>(0).ToString(), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2) }).ToList();
            }
        }

        /// <summary>
        /// Same row shape as the body reader, but every row is tagged Present = 1 and NotPresent =
        /// 0, whatever its data.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetSkinAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetSkinAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetSkinAssessments)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new FilteredLookupValue { Display = r.GetValue<object>(0).ToString(), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2), Present = 1, NotPresent = 0 }).ToList();
            }
        }

        /// <summary>
        /// The pertinent readers flip the flags: each row gets NotPresent = 1 and Present = 0, so
        /// one FilteredLookupValue type can carry both kinds of list and be told apart by these two
        /// fields.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetPertinentSkinAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetPertinentSkinAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPertinentSkinAssessments)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new FilteredLookupValue { Display = r.GetValue<object>(0).ToString(), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2), NotPresent = 1, Present = 0 }).ToList();
            }
        }

        /// <summary>
        /// Mirrors GetSkinAssessments for the extremities query, with the same fixed Present = 1,
        /// NotPresent = 0 flags.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetExtremitiesAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetExtremitiesAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetExtremitiesAssessments)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new FilteredLookupValue { Display = r.GetValue<object>(0).ToString(), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2), Present = 1, NotPresent = 0 }).ToList();
            }
        }

        /// <summary>
        /// Extremities counterpart of the pertinent skin reader, flagging each row NotPresent = 1
        /// and Present = 0.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetPertinentExtremitiesAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetPertinentExtremitiesAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPertinentExtremitiesAssessments)                                
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new FilteredLookupValue { Display = r.GetValue<object>(0).ToString(), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2), NotPresent = 1, Present = 0 }).ToList();
            }
        }

        /// <summary>
        /// Body counterpart of the pertinent readers; unlike GetBodyAssessments, it does set the
        /// flags, to NotPresent = 1 and Present = 0.
        /// </summary>
        public IEnumerable<FilteredLookupValue> GetPertinentBodyAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetPertinentBodyAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPertinentBodyAssessments)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsResult(r => new FilteredLookupValue { Display = r.GetValue<object>(0).ToString(), Value = r.GetValue<object>(1), Criteria = r.GetValue<object>(2), NotPresent = 1, Present = 0 }).ToList();
            }
        }

        /// <summary>
        /// Reads eight columns per row: the assessment time as a string, five loosely typed detail
        /// columns, and then LocationId and PRID read as decimals at positions 6 and 7.
        /// </summary>
        public IEnumerable<InjuryAssessment> GetInjuryAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetInjuryAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetInjuryAssessments)
                    .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                    .AsResult(
                        r =>
                        new InjuryAssessment
                        {
                            AssessmentDateTime = r.GetValue<string>(0),
                            Area = r.GetValue<object>(1),
                            Subarea = r.GetValue<object>(2),
                            Assessments = r.GetValue<object>(3),
                            Burns = r.GetValue<object>(4),
                            Findings = r.GetValue<object>(5),
                            LocationId = r.GetValue<decimal>(6),
                            PRID = r.GetValue<decimal>(7),
                        }).ToList();
            }
        }

        /// <summary>
        /// Uses the same eight-column mapping as GetInjuryAssessments but runs the pertinent query,
        /// so both queries must keep the same column order.
        /// </summary>
        public IEnumerable<InjuryAssessment> GetPertinentInjuryAssessments(decimal patientId)
        {
            using (new Tracer("SecondarySurveyGateway-GetPertinentInjuryAssessments"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPertinentInjuryAssessments)
                    .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                    .AsResult(
                        r =>
                        new InjuryAssessment
                        {
                            AssessmentDateTime = r.GetValue<string>(0),
                            Area = r.GetValue<object>(1),
                            Subarea = r.GetValue<object>(2),
                            Assessments = r.GetValue<object>(3),
                            Burns = r.GetValue<object>(4),
                            Findings = r.GetValue<object>(5),
                            LocationId = r.GetValue<decimal>(6),
                            PRID = r.GetValue<decimal>(7),
                        }).ToList();
            }
        }

        public IEnumerable<InjuryAssessment> GetInjuryAssessmentDetails(decimal patientId, decimal locationId)
        {
            using (new Tracer("SecondarySurveyGateway-GetInjuryAssessmentDetails"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetInjuryAssessmentDetails)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AddParameter("@LOCATION_ID", SqlDbType.Decimal, locationId)
                                .AsResult(
                                    r =>
                                    new InjuryAssessment
                                    {
                                        AssessmentDateTime = r.GetValue<string>(0),
                                        Area = r.GetValue<object>(1),
                                        Subarea = r.GetValue<object>(2),
                                        Assessments = r.GetValue<object>(3),
                                        Burns = r.GetValue<object>(4),
                                        Findings = r.GetValue<object>(5)
                                    }).ToList();
            }
        }

        /// <summary>
        /// Like GetInjuryAssessmentDetails, but reads Present and NotPresent from columns 6 and 7
        /// instead of fixing them, so the query decides each row's flags.
        /// </summary>
        public IEnumerable<InjuryAssessment> GetPertinentInjuryAssessmentDetails(decimal patientId, decimal locationId)
        {
            using (new Tracer("SecondarySurveyGateway-GetPertinentInjuryAssessmentDetails"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetPertinentInjuryAssessmentDetails)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AddParameter("@LOCATION_ID", SqlDbType.Decimal, locationId)
                                .AsResult(
                                    r =>
                                    new InjuryAssessment
                                    {
                                        AssessmentDateTime = r.GetValue<string>(0),
                                        Area = r.GetValue<object>(1),
                                        Subarea = r.GetValue<object>(2),
                                        Assessments = r.GetValue<object>(3),
                                        Burns = r.GetValue<object>(4),
                                        Findings = r.GetValue<object>(5),
                                        Present = r.GetValue<object>(6),
                                        NotPresent = r.GetValue<object>(7)
                                    }).ToList();
            }
        }

        /// <summary>
        /// Removes every PR_INJURY_ASSESSMENT row for the patient. As with the other deletes, the
        /// return value is the affected-row check, so a patient with nothing stored gives false
        /// even though the command ran.
        /// </summary>
        public bool DeleteInjuryAssessment(decimal? patientId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteInjuryAssessment"))
            {
                const string DeleteInjuryAssessmentQuery = @"DELETE FROM PR_INJURY_ASSESSMENT WHERE PRID = @PRID";
                return this.database.CreateCommand(DeleteInjuryAssessmentQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Whole-patient overload: clears all PR_EXAM rows for the patient, whatever their
        /// location.
        /// </summary>
        public bool DeleteBodyAssessments(decimal? patientId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBodyAssessments"))
            {
                const string DeleteBodyAssessmentsQuery = @"DELETE FROM PR_EXAM WHERE PRID = @PRID";
                return this.database.CreateCommand(DeleteBodyAssessmentsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AsNonQuery() > 0;
            }
        }

        public bool DeleteBodyAssessments(decimal? patientId, decimal? locationId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBodyAssessments"))
            {
                // Ties exam rows to a location through TB_NEMSIS3_EXAM_VALUES. Only PR_EXAM rows
                // whose EXAM_VALUE_ID maps to a value with the given LOCATION_ID are removed, and
                // other locations are left untouched.
                const string DeleteBodyAssessmentsQuery = @"DELETE PR_EXAM WHERE PRID = @PRID AND EXAM_VALUE_ID IN (SELECT ID FROM TB_NEMSIS3_EXAM_VALUES WHERE LOCATION_ID = @LOCATION_ID)";
                return this.database.CreateCommand(DeleteBodyAssessmentsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AddParameter("@LOCATION_ID", SqlDbType.Decimal, locationId)
                                            .AsNonQuery() > 0;
            }
        }

        public bool DeletePertinentBodyAssessments(decimal? patientId, decimal? locationId)
        {
            using (new Tracer("SecondarySurveyGateway-DeletePertinentBodyAssessments"))
            {
                // Applies the same location filter as the PR_EXAM overload to PR_EXAM_NEGATIVE, so
                // a location's rows in the two tables are cleared by separate calls.
                const string DeleteBodyAssessmentsQuery = @"DELETE PR_EXAM_NEGATIVE WHERE PRID = @PRID AND EXAM_VALUE_ID IN (SELECT ID FROM TB_NEMSIS3_EXAM_VALUES WHERE LOCATION_ID = @LOCATION_ID)";
                return this.database.CreateCommand(DeleteBodyAssessmentsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AddParameter("@LOCATION_ID", SqlDbType.Decimal, locationId)
                                            .AsNonQuery() > 0;
            }
        }

        public bool DeleteBodyAnnotations(decimal? patientId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBodyAnnotations"))
            {
                // Clears all PR_EXAM_DRAWING rows for the patient; this class has no
                // location-scoped variant for drawings.
                const string DelBodyAnnotationsQuery = @"DELETE FROM PR_EXAM_DRAWING WHERE PRID = @PRID";
                return this.database.CreateCommand(DelBodyAnnotationsQuery)
                                        .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                        .AsNonQuery() > 0;
            }
        }

        public bool DeleteBodyFindings(decimal? patientId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBodyFindings"))
            {
                const string DeleteBodyFindingsQuery = @"DELETE FROM PR_EXAM_FINDINGS WHERE PRID = @PRID";
                return this.database.CreateCommand(DeleteBodyFindingsQuery)
                                    .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                    .AsNonQuery() > 0;
            }
        }

        public bool DeleteBodyFindings(decimal? patientId, decimal? locationId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBodyFindings"))
            {
                // Unlike the exam deletes, findings rows carry their own EXAM_LOCATION_ID, so no
                // lookup subquery is needed.
                const string DeleteBodyFindingsQuery = @"DELETE PR_EXAM_FINDINGS WHERE PRID = @PRID AND EXAM_LOCATION_ID = @LOCATION_ID";
                return this.database.CreateCommand(DeleteBodyFindingsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AddParameter("@LOCATION_ID", SqlDbType.Decimal, locationId)
                                            .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// Runs three deletes in turn on PR_BURNS, PR_BURNS_ANNOTATION and PR_EXAM_BURNS, each as
        /// its own command.
        /// </summary>
        public bool DeleteBurnAssessments(decimal? patientId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBurnAssessments"))
            {
                const string DeleteBurnsQuery = @"DELETE FROM PR_BURNS WHERE PRID = @PRID";
                const string DeleteBurnAnnotationsQuery = @"DELETE FROM PR_BURNS_ANNOTATION WHERE PRID = @PRID";
                const string DeleteBurnExaminationDetailsQuery = @"DELETE FROM PR_EXAM_BURNS WHERE PRID = @PRID";

                var result = this.database.CreateCommand(DeleteBurnsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AsNonQuery() > 0;

                // The &= operator does not short-circuit, so every delete runs even after an
                // earlier one removed nothing. The result is true only if all three tables had
                // rows. For example, 2 burns, 0 annotations and 1 exam burn give true & false &
                // true = false, although the burns and exam rows are gone.
                result &= this.database.CreateCommand(DeleteBurnAnnotationsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AsNonQuery() > 0;

                result &= this.database.CreateCommand(DeleteBurnExaminationDetailsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AsNonQuery() > 0;

                return result;
            }
        }

        /// <summary>
        /// Standalone form of the third delete in DeleteBurnAssessments, run without a Tracer
        /// scope.
        /// </summary>
        public bool DeleteBurnExaminationDetails(decimal? patientId)
        {
            const string DeleteBurnExaminationDetailsQuery = @"DELETE FROM PR_EXAM_BURNS WHERE PRID = @PRID";
            return this.database.CreateCommand(DeleteBurnExaminationDetailsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AsNonQuery() > 0;
        }

        public bool DeleteBurnExaminationDetails(decimal? patientId, decimal? locationId)
        {
            using (new Tracer("SecondarySurveyGateway-DeleteBurnExaminationDetails"))
            {
                // Burn exam rows are filtered by their NEMSIS_EXAM_AREA column, which is compared
                // with the value bound as @LOCATION_ID.
                const string DeleteBurnExaminationDetailsQuery = @"DELETE PR_EXAM_BURNS WHERE PRID = @PRID AND NEMSIS_EXAM_AREA = @LOCATION_ID";
                return this.database.CreateCommand(DeleteBurnExaminationDetailsQuery)
                                            .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                            .AddParameter("@LOCATION_ID", SqlDbType.Decimal, locationId)
                                            .AsNonQuery() > 0;
            }
        }

        public bool DeleteBurnAnnotations(decimal? patientId)
        {
            const string DeleteBurnAnnotationsQuery = @"DELETE FROM PR_BURNS_ANNOTATION WHERE PRID = @PRID";
            return this.database.CreateCommand(DeleteBurnAnnotationsQuery)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsNonQuery() > 0;
        }

        public bool DeleteBurnAnnotations(decimal? patientId, string type)
        {
            // Limits the delete to annotations whose TYPE equals the given string, bound as
            // NVarChar; the patient's other annotation types stay.
            const string DeleteBurnAnnotationsQuery = @"DELETE FROM PR_BURNS_ANNOTATION WHERE PRID = @PRID AND TYPE = @TYPE";
            return this.database.CreateCommand(DeleteBurnAnnotationsQuery)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AddParameter("@TYPE", SqlDbType.NVarChar, type)
                                .AsNonQuery() > 0;
        }

        public bool DeleteBurns(decimal? patientId)
        {
            // Removes only PR_BURNS rows and leaves annotations and exam burn details in place,
            // whereas DeleteBurnAssessments clears all three tables.
            const string DeleteBurnsQuery = @"DELETE FROM PR_BURNS WHERE PRID = @PRID";
            return this.database.CreateCommand(DeleteBurnsQuery)
                                .AddParameter("@PRID", SqlDbType.Decimal, patientId)
                                .AsNonQuery() > 0;
        }

        /// <summary>
        /// Runs the caller's SQL text as given, with no parameters bound. It maps column 0 to a
        /// string Display and column 1 to Value, so the query must return at least two columns.
        /// Unlike the other readers, it returns an array.
        /// </summary>
        public IEnumerable<LookupValue> GetLookup(string query)
        {
            using (new Tracer("SecondarySurveyGateway-GetLookup"))
            {
                return this.database.CreateCommand(query)
                                        .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue(1) }).ToArray();
            }
        }
    }
}
