/*
 * Reads and writes follow-up records for a single chart through the injected database: billing and
 * payment settings, external reports, follow-up comments, diagnoses, causes of injury,
 * emergency-department diagnoses and procedures, plus some lookup lists. Nearly every method
 * builds a command from a named query in GatewayQueriesResource, binds parameters such as @PRID,
 * and maps each row into a domain object by column position. The insert methods share one fixed
 * order: turn IDENTITY_INSERT on for the target table, compute the next key as the current maximum
 * plus one, insert with that key, then turn IDENTITY_INSERT off in a finally block. Most calls run
 * inside Tracer scopes, and the database handle is the only state the class keeps.
 */
using System;
using System.Data;
using System.Collections.Generic;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE; 
using System.Linq;
using telviRo.Application;
using telviRo.Data.Gateways.Interfaces;

namespace telviRo.Data.Gateways
{
    /// <summary>
    /// Apart from the handle passed to the constructor, the class keeps nothing between calls, so
    /// one instance can serve calls in any order; each method creates and runs its own commands,
    /// and no method here opens a transaction.
    /// </summary>
    internal class FollowupGateway : IFollowupGateway
    {
        /// <summary>
        /// Assigned once in the constructor and read by every method; nothing here replaces it.
        /// </summary>
        private IDatabase database;

        /// <summary>
        /// The handle is stored exactly as given and is not checked, so a null database shows up
        /// only when the first method calls CreateCommand on it.
        /// </summary>
        public FollowupGateway(IDatabase database)
        {
            this.database = database;
        }


        /// <summary>
        /// Each row becomes one LookupValue, with column 0 as the display text and column 1 as the
        /// value, left untyped as object. ToArray reads every row before the tracer scope ends.
        /// </summary>
        public IEnumerable<LookupValue> GetInsuredDetails(decimal? prid)
        {
            // The return sits inside the using block, so the Tracer is disposed after the rows are
            // materialised and before the array reaches the caller.
            using (new Tracer("BillingInformationGateway-GetInsuredDetails"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.GetInsuredDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new LookupValue
                        {
                            Display = p.GetValue<string>(0),
                            Value = p.GetValue<object>(1)
                        })
                    .ToArray();
            }
        }

        /// <summary>
        /// Columns are mapped by position, so the query's select list must stay in this order;
        /// column 9 is not read. Active comes back as a nullable decimal rather than a bool, so
        /// callers must decide how to read it as a flag.
        /// </summary>
        public IEnumerable<PatientBillingDetails> GetBillingInformation(decimal? prid)
        {
            using (new Tracer("BillingInformationGateway-GetBillingInformation"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.GetBillingInformation)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PatientBillingDetails()
                    {
                        BillingId = p.GetValue<int>(0),
                        Active = p.GetValue<decimal?>(1),
                        Company = p.GetValue<string>(2),
                        CompanyCodedName = p.GetValue<string>(3),
                        GroupNumber = p.GetValue<string>(4),
                        Id = p.GetValue<string>(5),
                        InsuredName = p.GetValue<string>(6),
                        PatientRecordId = p.GetValue<decimal?>(7),
                        PatientId = p.GetValue<decimal?>(8),
                        GroupName = p.GetValue<string>(10),

                    })
                    .ToArray();
            }
        }

        /// <summary>
        /// primaryPaymentMethod is typed object but bound as Decimal, so turning it into a number
        /// is left to the provider when the command runs. The row count from AsNonQuery is
        /// discarded, so the caller gets no sign of how many rows were written.
        /// </summary>
        public void InsertPaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            using (new Tracer("BillingInformationGateway-InsertPaymentDetails"))
            {
                //---Computations---
                database.CreateCommand(GatewayQueriesResource.InsertPrimaryPayMethod)

                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod)
                    .AsNonQuery();
            }
        }

        /// <summary>
        /// This matches InsertPaymentDetails apart from the query it runs. Because the row count is
        /// discarded, an update that matches no row for this chart completes silently, and the
        /// caller must already know which of the two methods applies.
        /// </summary>
        public void UpdatePaymentDetails(decimal? prid, object primaryPaymentMethod)
        {
            using (new Tracer("BillingInformationGateway-UpdatePaymentDetails"))
            {
                //---Computations---
                database.CreateCommand(GatewayQueriesResource.UpdatePrimaryPayMethod)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@PRIMARYPAYMENTMETHOD", SqlDbType.Decimal, primaryPaymentMethod)
                    .AsNonQuery();
            }
        }

        /// <summary>
        /// The scalar is read as int and then widened to decimal, for example 7 becomes 7m.
        /// Whatever AsScalar&lt;int&gt; yields for a chart with no reports is passed through
        /// unchanged.
        /// </summary>
        public decimal GetMaxExtRptSeq(decimal prid)
        {
            using (new Tracer("FollowupGateway-GetMaxExtRptSeq"))
            {
                //---Computations---
                return (decimal)database.CreateCommand(GatewayQueriesResource.GetMaxExtRptDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<int>();
            }            
        }

        /// <summary>
        /// This works the same way as GetMaxExtRptSeq, but against the comment query: the int
        /// scalar is widened to decimal and returned as is.
        /// </summary>
        public decimal GetMaxCommentSeq(decimal prid)
        {
            using (new Tracer("FollowupGateway-GetMaxCommentSeq"))
            {
                //---Computations---
                return (decimal)database.CreateCommand(GatewayQueriesResource.GetMaxCommentDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsScalar<int>();
            }
        }
        
        /// <summary>
        /// Prid is copied from the argument instead of being read from the row, and column 0 is
        /// skipped, so Seq starts at column 1. Every returned item therefore carries the same Prid
        /// that was passed in, including null.
        /// </summary>
        public ExternalReportData[] GetExtRptDataView(decimal? prid)
        {
            using (new Tracer("FollowupGateway-GetExtRptDataView"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.GetExternalReportDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new ExternalReportData
                    {
                        Prid = prid,
                        Seq = p.GetValue<int>(1),
                        ReportTypeValue = p.GetValue<string>(2),
                        ReportNumber = p.GetValue<string>(3),
                        OtherRegistry = p.GetValue<string>(4)
                    })
                    .ToArray();
            }
        }


        /// <summary>
        /// Columns 1 to 9 are read by position, and column 0 is skipped just as in the external
        /// report view. Date and CommentDate are separate nullable values, and UserName and
        /// HospitalUnit come back as text alongside their numeric ids, so callers need no second
        /// lookup to display them.
        /// </summary>
        public FollowupCommentData[] GetFollowupCommentDataView(decimal? prid)
        {
            using (new Tracer("FollowupGateway-GetFollowupCommentDataView"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.GetFollowupCommenDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new FollowupCommentData                       
                    {
                        Prid = prid,
                        Seq = p.GetValue<int>(1),
                        Date = p.GetValue<DateTime?>(2),
                        UserId = p.GetValue<decimal?>(3),
                        Comment = p.GetValue<string>(4),
                        Type = p.GetValue<string>(5),
                        CommentDate = p.GetValue<DateTime?>(6),
                        HospitalUnitID = p.GetValue<decimal?>(7),
                        UserName = p.GetValue<string>(8),
                        HospitalUnit = p.GetValue<string>(9),

                   })
                    .ToArray();
            }
        }

        /// <summary>
        /// Unlike its neighbours, this method runs outside any Tracer and returns an untyped
        /// DataTable. Callers therefore read the subscriber columns by name from the table instead
        /// of from a mapped type.
        /// </summary>
        public DataTable GetFollowupCommentsEmailSubscribers(decimal? prid)
        {
            //---Computations---
            return database.CreateCommand(GatewayQueriesResource.GETEMAILSUBUSERS)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsDataTable();
        }
        /// <summary>
        /// The query takes no parameters and returns the whole searchable list. Icd9Type is set to
        /// "F" on every row instead of being read from the data, so every item from this list
        /// carries that type.
        /// </summary>
        public PMHX[] GetPMHXSearchDetailsForIcd9Layout()
        {
            using (new Tracer("FollowupGateway-GetPMHXSearchDetailsForIcd9Layout"))
            {
                // Nesting a second Tracer inside the method-level one gives two scopes, and both
                // end when the array is returned.
                using (new Tracer("PMHX Search Details"))
                {
                    //---Computations---
                    return database.CreateCommand(GatewayQueriesResource.GetPMHXSearchDetailsForICD9LayoutQuery)
                        .AsResult(p => new PMHX
                            {
                                Icd9Id = p.GetValue<int>(0),
                                Id = p.GetValue<decimal>(1),
                                ParentId = p.GetValue<decimal>(2),
                                Scode = p.GetValue<string>(3),
                                Name = p.GetValue<string>(4),
                                Hidden = p.GetValue<decimal>(5),
                                Icd9Type = "F",
                            })
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// This layout differs from the search layout: the name is in column 1, the id in column 2
        /// and the code in column 3. Code that handles both lists must rely on the property names,
        /// not on the column order.
        /// </summary>
        public PMHX[] GetPrimaryDignosis(decimal? prid)
        {
            using (new Tracer("FollowupGateway-GetPrimaryDignosis"))
            {
                //---Computations---
                List<PMHX> pmhx = database.CreateCommand(GatewayQueriesResource.GetPrimaryDignosis)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PMHX()
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Name = p.GetValue<string>(1),
                        Id = p.GetValue<decimal>(2),
                        Scode = p.GetValue<string>(3),
                    })
                    .ToList();
                if (pmhx == null)
                {
                    pmhx = new List<PMHX>();
                }
                return pmhx.ToArray();
            }
        }

        /// <summary>
        /// The row mapping is the same as in GetPrimaryDignosis; only the query differs, so any
        /// column change must be made in both places.
        /// </summary>
        public PMHX[] GetSecondaryDignosis(decimal? prid)
        {
            using (new Tracer("FollowupGateway-GetSecondaryDignosis"))
            {
                //---Computations---
                List<PMHX> pmhx = database.CreateCommand(GatewayQueriesResource.GetSecondaryDignosis)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PMHX()
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Name = p.GetValue<string>(1),
                        Id = p.GetValue<decimal>(2),
                        Scode = p.GetValue<string>(3),
                    })
                    .ToList();
                if (pmhx == null)
                {
                    pmhx = new List<PMHX>();
                }
                return pmhx.ToArray();
            }
        }

        /// <summary>
        /// The row is deleted by its generated key, the same value stored as Icd9Id by the
        /// diagnosis reads. The method returns true when at least one row was removed and false
        /// when no row has that key.
        /// </summary>
        public Boolean DeleteDignosis(int icd9Id)
        {
            using (new Tracer("FollowupGateway-DeleteDignosis"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.DeleteDignosis)
                .AddParameter("@SQL_PR_DIAGNOSIS_ID", SqlDbType.Int, icd9Id)
                .AsNonQuery() > 0;
            }            
        }

        public Boolean InsertDignosis(decimal? prid, decimal? id, decimal? rank)
        {
            using (new Tracer("FollowupGateway-InsertDignosis"))
            {
                //---Computations---
                database.CreateCommand("Set Identity_Insert PR_DIAGNOSIS On")
                .AsNonQuery();
                // The variable is declared outside the try so that the return after the finally
                // can read it. If anything in the try throws, the return is never reached, so it
                // never reads an unassigned value.
                int rowsAffected;
                try
                {
                    // The CASE turns the NULL maximum of an empty table into 1; otherwise the
                    // result is the maximum plus one. For example, with existing keys 3, 8 and 41,
                    // the query returns 42. This query runs after IDENTITY_INSERT is switched on,
                    // and because it sits inside the try, the finally still switches the setting
                    // off if it fails.
                    int maxSeq =
                    database.CreateCommand("Select CASE WHEN (Max(SQL_PR_DIAGNOSIS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_DIAGNOSIS_ID) + 1 END From PR_DIAGNOSIS")
                    .AsScalar<int>();

                    // The explicit key is written into the identity column, which is only allowed
                    // while IDENTITY_INSERT is on for PR_DIAGNOSIS. That is why this statement
                    // must stay between the On and the Off.
                    rowsAffected = database.CreateCommand(GatewayQueriesResource.InsertDignosis)
                    .AddParameter("@SQL_PR_DIAGNOSIS_ID", SqlDbType.Int, maxSeq)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@ID", SqlDbType.Decimal, id)
                    .AddParameter("@RANK", SqlDbType.Decimal, rank)
                    .AddParameter("@INFIELD", SqlDbType.Decimal, 0)
                    .AsNonQuery();
                }
                finally
                {
                    // This runs after the insert, even when it throws, because SQL Server Compact
                    // allows IDENTITY_INSERT on only one table at a time. If it were left on here, the
                    // next Insert method in this class would fail when it tries to switch on another
                    // table.
                    database.CreateCommand("Set Identity_Insert PR_DIAGNOSIS Off")
                    .AsNonQuery();
                }
                
                // This is true when the insert wrote at least one row. An exception from the
                // insert propagates after the finally has run, so false means the statement
                // succeeded but wrote nothing.
                return rowsAffected > 0;
            }            
        }
        
        /// <summary>
        /// This method runs outside any Tracer. The scalar is passed through ToSafeString and then
        /// upper-cased with the current culture, whereas GetRefRecLocationStateList uses the
        /// invariant culture, so callers should compare the result against upper-case text.
        /// </summary>
        public string GetPriviledges(decimal ?userId, decimal ?serviceId, string serviceType, string priviledgeName)
        {
            return database.CreateCommand(GatewayQueriesResource.GETPRIVFORCOMMENT)
                .AddParameter("@USERID", SqlDbType.Decimal, userId)
                .AddParameter("@SERVICEID", SqlDbType.Decimal, serviceId)
                .AddParameter("@SERVICETYPE", SqlDbType.NVarChar, serviceType)
                .AddParameter("@PRIVS", SqlDbType.NVarChar, priviledgeName)
                .AsScalar<string>().ToSafeString().ToUpper();        
        }

        /// <summary>
        /// AsScalar&lt;decimal&gt; yields a non-nullable decimal, which is lifted to decimal? on
        /// return, so this method itself never returns null despite its signature.
        /// </summary>
        public decimal? GetServiceID(decimal? prid)
        {
            return database.CreateCommand(GatewayQueriesResource.GetChartServiceID)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsScalar<decimal>();
        }

        /// <summary>
        /// This follows the same pattern as GetServiceID: the service id, typically obtained from
        /// that method, is bound as the only parameter, and the non-nullable decimal scalar is
        /// lifted to decimal? on return.
        /// </summary>
        public decimal? GetDefaultILResID(decimal? serviceId)
        {
            return database.CreateCommand(GatewayQueriesResource.GetDefaultILResID)
                .AddParameter("@SERVICEID", SqlDbType.Decimal, serviceId)
                .AsScalar<decimal>();
        }

        /// <summary>
        /// The command takes no parameters, so it acts on whatever the query selects rather than on
        /// a single chart. The method returns true only when rows were affected, so a fill with
        /// nothing to copy returns false even though nothing failed.
        /// </summary>
        public bool FillLocationRecTable()
        {
            using (new Tracer("FollowupGateway-FillLocationRecTable"))
            {
                //---Computations---
               
                return database.CreateCommand(GatewayQueriesResource.FillLocationRecTable)
                .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// This is the same shape as FillLocationRecTable, run with the Ref query; as there, false
        /// also covers a successful statement that touched no rows.
        /// </summary>
        public bool FillLocationRefTable()
        {
            using (new Tracer("FollowupGateway-FillLocationRefTable"))
            {
                //---Computations---
                
                return database.CreateCommand(GatewayQueriesResource.FillLocationRefTable)
                .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// The query is unparameterised, so its scope is set entirely by the query text. The method
        /// returns true when at least one row was removed.
        /// </summary>
        public bool DeleteRefRecord()
        {
            using (new Tracer("FollowupGateway-DeleteRefRecord"))
            {
                //---Computations---
               
                return database.CreateCommand(GatewayQueriesResource.DeleteRefRecord)
                .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// This mirrors DeleteRefRecord for the Rec query, and likewise returns false when there is
        /// nothing to delete.
        /// </summary>
        public bool DeleteRecRecord()
        {
            using (new Tracer("FollowupGateway-DeleteRecRecord"))
            {
                //---Computations---
                
                return database.CreateCommand(GatewayQueriesResource.DeleteRecRecord)
                .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// The STATE column is read by name through the IDataRecord indexer rather than by
        /// position. It is then upper-cased with the invariant culture, so comparisons against the
        /// list do not depend on the machine's culture.
        /// </summary>
        public List<string> GetRefRecLocationStateList(decimal? prId)
        {
            return database.CreateCommand(GatewayQueriesResource.GetRefRecLocationStateList)
             .AddParameter("@PRID", SqlDbType.Decimal, prId)
             .AsResult(r => ((IDataRecord)r)[ColumnStringDeclarations.STATE].ToSafeString().ToUpperInvariant())
             .ToList();
        }

        /// <summary>
        /// This has the same shape as GetInsuredDetails, with column 0 as the display text and
        /// column 1 as the untyped value, but it runs outside any Tracer.
        /// </summary>
        public IEnumerable<LookupValue> GetTraumaCodeLookup(decimal? prid)
        {
            //---Computations---
            return database.CreateCommand(GatewayQueriesResource.GetTraumaCodeLookup)
                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                .AsResult(r => new LookupValue
                    {
                        Display = r.GetValue<string>(0),
                        Value = r.GetValue<object>(1)
                    })
                .ToArray();
        }

        public  Boolean InsertCauseOfInjury(decimal? prid, string name)
        {
            using (new Tracer("FollowupGateway-InsertCauseOfInjury"))
            {
                //---Computations---
                database.CreateCommand("Set Identity_Insert PR_HOSP_UPDATE_ED_INJURY On")
                .AsNonQuery();
                int rowsAffected;
                try
                {
                    // The next key is computed from this table's own maximum, with an empty table
                    // giving 1, so keys here are numbered independently of the other update
                    // tables.
                    int maxSeq =
                    database.CreateCommand("Select CASE WHEN (Max(SQL_PR_HOSP_UPDATE_ED_INJ_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_HOSP_UPDATE_ED_INJ_ID) + 1 END From PR_HOSP_UPDATE_ED_INJURY")
                    .AsScalar<int>();

                    rowsAffected = database.CreateCommand(GatewayQueriesResource.InsertEDCauseofInjury)
                    .AddParameter("@SQL_PR_HOSP_UPDATE_ED_INJ_ID", SqlDbType.Int, maxSeq)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@CAUSE_ICD10", SqlDbType.NVarChar, name)
                    .AsNonQuery();
                }
                finally
                {
                    // The setting is reset after the insert, even when the key query or the insert
                    // throws, so it is never left on for this table.
                    database.CreateCommand("Set Identity_Insert PR_HOSP_UPDATE_ED_INJURY Off")
                    .AsNonQuery();
                }

                // This is true when a row was written; failures reach the caller as exceptions
                // after the setting has been switched off.
                return rowsAffected > 0;
            }
        }

        /// <summary>
        /// Column 0 is the row key used later by DeleteCauseOfInjury, and Prid is read from column
        /// 1 rather than copied from the argument, unlike the comment and external report views.
        /// </summary>
        public PMHX[] GetCauseOfInjuryDetails(decimal? prid)
        {
            using (new Tracer("FollowupGateway-GetCauseOfInjuryDetails"))
            {
                //---Computations---
                List<PMHX> cause = database.CreateCommand(GatewayQueriesResource.GetEDCauseofInjury)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PMHX()
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Prid = p.GetValue<decimal>(1),
                        Scode = p.GetValue<string>(2),
                        Name = p.GetValue<string>(3),
                    })
                    .ToList();
                if (cause == null)
                {
                    cause = new List<PMHX>();
                }
                return cause.ToArray();
            }
        }

        /// <summary>
        /// The query takes no parameters and maps only Name from column 0 and Scode from column 1.
        /// It shares this mapping with CauseOfInjurySearchCodesDetails and differs from it only in
        /// the query it runs.
        /// </summary>
        public PMHX[] CauseOfInjurySearchDetails()
        {
            using (new Tracer("FollowupGateway-CauseOfInjurySearchDetails"))
            {
                using (new Tracer(" Search Details"))
                {
                    //---Computations---
                    return database.CreateCommand(GatewayQueriesResource.GetEDCauseofInjurySearchDetails)
                        .AsResult(p => new PMHX
                            {                       
                                Name = p.GetValue<string>(0),
                                Scode = p.GetValue<string>(1),
                            })
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// The row mapping matches CauseOfInjurySearchDetails, so changing the column order of
        /// either query means changing only that query's mapping.
        /// </summary>
        public PMHX[] CauseOfInjurySearchCodesDetails()
        {
            using (new Tracer("FollowupGateway-CauseOfInjurySearchCodesDetails"))
            {
                using (new Tracer(" Search Details"))
                {
                    //---Computations---
                    return database.CreateCommand(GatewayQueriesResource.GetEDCauseofInjuryCodesSearchDetails)
                        .AsResult(p => new PMHX
                        {
                            Name = p.GetValue<string>(0),
                            Scode = p.GetValue<string>(1),
                        })
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// The key bound here is the generated SQL_PR_HOSP_UPDATE_ED_INJ_ID, the value stored in
        /// Icd9Id by GetCauseOfInjuryDetails, not a diagnosis code.
        /// </summary>
        public Boolean DeleteCauseOfInjury(int icd9Id)
        {
            using (new Tracer("FollowupGateway-DeleteCauseOfInjury"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.DeleteEDCauseofInjury)
                .AddParameter("@SQL_PR_HOSP_UPDATE_ED_INJ_ID", SqlDbType.Int, icd9Id)
                .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// This repeats the On, key, insert, Off sequence for PR_HOSP_UPDATE_DIAGNOSIS. Id is bound
        /// as NVarChar, so the provider converts the decimal to text before it reaches the query.
        /// </summary>
        public Boolean InsertEdDiagnosis(decimal? prid, decimal Id)
        {
            using (new Tracer("FollowupGateway-InsertDiagnosis"))
            {
                //---Computations---
                database.CreateCommand("Set Identity_Insert PR_HOSP_UPDATE_DIAGNOSIS On")
                .AsNonQuery();
                int rowsAffected;
                try
                {
                    int maxSeq =
                    database.CreateCommand("Select CASE WHEN (Max(SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID) + 1 END From PR_HOSP_UPDATE_DIAGNOSIS")
                    .AsScalar<int>();

                    rowsAffected = database.CreateCommand(GatewayQueriesResource.InsertEdDiagnosis)
                    .AddParameter("@SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID", SqlDbType.Int, maxSeq)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@Id", SqlDbType.NVarChar, Id)
                    .AsNonQuery();
                }
                finally
                {
                    // This switch-off runs even if the key query or the insert throws, so
                    // IDENTITY_INSERT is not left on for this table.
                    database.CreateCommand("Set Identity_Insert PR_HOSP_UPDATE_DIAGNOSIS Off")
                    .AsNonQuery();
                }

                return rowsAffected > 0;
            }
        }

        /// <summary>
        /// The row is deleted by the generated key that GetEDDiagnosisDetails returns in Icd9Id,
        /// and the method returns true when a row went away.
        /// </summary>
        public Boolean DeleteEdDiagnosis(int icd9Id)
        {
            using (new Tracer("FollowupGateway-DeleteEdDiagnosis"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.DeleteEdDiagnosis)
                .AddParameter("@SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID", SqlDbType.Int, icd9Id)
                .AsNonQuery() > 0;
            }
        }

        /// <summary>
        /// This is the one query in the class taken from LookupQueriesResource rather than
        /// GatewayQueriesResource. Id is read as an int from column 1 and widened into the decimal
        /// property.
        /// </summary>
        public PMHX[] EDDiagnosisSearchDetails()
        {
            using (new Tracer("FollowupGateway-EDDiagnosisSearchDetails"))
            {
                using (new Tracer(" Search Details"))
                {
                    //---Computations---
                    return database.CreateCommand(LookupQueriesResource.EMERDIAGNOSIS)
                        .AsResult(p => new PMHX
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<int>(1),                           
                        })
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// Prid is read as an int, and Id is read as an int and converted to decimal, for example
        /// 305 becomes 305m. A column holding a wider type would therefore depend on
        /// GetValue&lt;int&gt; accepting it.
        /// </summary>
        public PMHX[] GetEDDiagnosisDetails(decimal? prid)
        {
            using (new Tracer("FollowupGateway-GetEDDiagnosisDetails"))
            {
                //---Computations---
                List<PMHX> pmhx = database.CreateCommand(GatewayQueriesResource.GetEdDiagnosisDetails)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AsResult(p => new PMHX()
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Prid = p.GetValue<int>(1),
                        Id = Convert.ToDecimal(p.GetValue<int>(2)),
                        Name = p.GetValue<string>(3),
                    })
                    .ToList();
                if (pmhx == null)
                {
                    pmhx = new List<PMHX>();
                }
                return pmhx.ToArray();
            }
        }

        /// <summary>
        /// The type string is stored with the procedure row, and it is also the second filter
        /// parameter of GetEDProcDetails, so the same value must be used when reading rows back.
        /// </summary>
        public Boolean InsertEDProc(decimal? prid, decimal Id,string type)
        {
            using (new Tracer("FollowupGateway-InsertEDProc"))
            {
                //---Computations---
                database.CreateCommand("Set Identity_Insert PR_HOSP_UPDATE_PROCEDURES On")
                .AsNonQuery();
                int rowsAffected;
                try
                {
                    // The key is computed from the current maximum in PR_HOSP_UPDATE_PROCEDURES
                    // while IDENTITY_INSERT is on, and an empty table starts at 1.
                    int maxSeq =
                    database.CreateCommand("Select CASE WHEN (Max(SQL_PR_HOSP_UPDATE_PROCEDURES_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PR_HOSP_UPDATE_PROCEDURES_ID) + 1 END From PR_HOSP_UPDATE_PROCEDURES")
                    .AsScalar<int>();

                    rowsAffected = database.CreateCommand(GatewayQueriesResource.InsertProcedures)
                    .AddParameter("@SQL_PR_HOSP_UPDATE_PROCEDURES_ID", SqlDbType.Int, maxSeq)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@ID", SqlDbType.Decimal, Id)
                    .AddParameter("@TYPE", SqlDbType.NVarChar,type)
                    .AsNonQuery();
                }
                finally
                {
                    // Switching the setting off in the finally keeps IDENTITY_INSERT from staying
                    // on for the procedures table if the insert throws.
                    database.CreateCommand("Set Identity_Insert PR_HOSP_UPDATE_PROCEDURES Off")
                    .AsNonQuery();
                }

                return rowsAffected > 0;
            }
        }

        /// <summary>
        /// Column 2 is read as a string and converted with Convert.ToDecimal using the current
        /// culture: "123" becomes 123m, a null string becomes 0, and non-numeric text throws
        /// FormatException, which fails the whole read.
        /// </summary>
        public PMHX[] GetEDProcDetails(decimal? prid,string Type)
        {
            using (new Tracer("FollowupGateway-GetEDProcDetails"))
            {
                //---Computations---
                List<PMHX> pmhx = database.CreateCommand(GatewayQueriesResource.GetProcedures)
                    .AddParameter("@PRID", SqlDbType.Decimal, prid)
                    .AddParameter("@TYPE", SqlDbType.NVarChar, Type)
                    .AsResult(p => new PMHX()
                    {
                        Icd9Id = p.GetValue<int>(0),
                        Prid = p.GetValue<decimal>(1),
                        Id = Convert.ToDecimal(p.GetValue<string>(2)),
                        Scode = p.GetValue<string>(3),
                        Name = p.GetValue<string>(4),
                    })
                    .ToList();
                if (pmhx == null)
                {
                    pmhx = new List<PMHX>();
                }
                return pmhx.ToArray();
            }
        }

        /// <summary>
        /// Name and Id are read from columns 0 and 1; Id is read as an int and widened to decimal.
        /// </summary>
        public PMHX[] EDProcSearchDetails()
        {
            using (new Tracer("FollowupGateway-EDProcSearchDetails"))
            {
                using (new Tracer(" Search Details"))
                {
                    //---Computations---
                    return database.CreateCommand(GatewayQueriesResource.GetProcedureSearchDetails)
                        .AsResult(p => new PMHX
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<int>(1),
                        })
                        .ToArray();
                }
            }
        }

        /// <summary>
        /// The row is deleted by SQL_PR_HOSP_UPDATE_PROCEDURES_ID, the value that GetEDProcDetails
        /// returns in Icd9Id. The method returns true when at least one row was removed.
        /// </summary>
        public Boolean DeleteEDProc(int icd9Id)
        {
            using (new Tracer("FollowupGateway-DeleteCauseOfInjury"))
            {
                //---Computations---
                return database.CreateCommand(GatewayQueriesResource.DeleteProcedures)
                .AddParameter("@SQL_PR_HOSP_UPDATE_PROCEDURES_ID", SqlDbType.Int, icd9Id)
                .AsNonQuery() > 0;
            }
        }
        
    }
}
