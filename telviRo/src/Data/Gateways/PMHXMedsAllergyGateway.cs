/*
 * Reads and writes the past-medical-history (PMHX), medication and allergy rows that belong to one
 * record, identified by a PRID, and loads the lookup lists used to search for new entries. Every
 * method runs inside a Tracer using block, sends a query through the injected IDatabase (mostly
 * from GatewayQueriesResource), and maps each row by column position into a PMHX, Meds, Allergy or
 * LookupValue object before returning an array. The PMHX methods come in Normal and ICD9 forms and
 * the meds methods in Simple and Extended forms; IsICD9Layout and IsExtendedLayout return the
 * stored layout settings that go with those names. Inserts share one sequence: turn identity
 * insert on, compute the next id as the table maximum plus one, insert with that explicit id, and
 * turn identity insert off in a finally block. Deletes and updates return true only when at least
 * one row changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Data.SqlCE;
using System.Data.SqlServerCe;
using telviRo.Framework;


namespace telviRo.Data.Gateways
{
    /// <summary>
    /// Its only state is the database reference set in the constructor, so calls share nothing else
    /// between them.
    /// </summary>
    class PMHXMedsAllergyGateway : IPMHXMedsAllergyGateway
    {
        /// <summary>
        /// Used by every method for every command; it is assigned once and never replaced.
        /// </summary>
        IDatabase database;

        /// <summary>
        /// PMHXMedsAllergyGateway constructor.
        /// </summary>
        public PMHXMedsAllergyGateway(IDatabase database)
        {
            // The argument is stored without a check, so a null database surfaces as a
            // NullReferenceException on the first method call, not here.
            this.database = database;
        }


        /// <summary>
        /// Used to check PMHX layout type.
        /// </summary>
        /// <returns>PMHX layout type.</returns>
        public decimal IsICD9Layout()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-IsICD9Layout"))
            {
                // The scalar is returned as a raw decimal, not reduced to a bool, so the caller
                // decides how to read it; for example, a stored 0 comes back as 0m.
                return this.database.CreateCommand(GatewayQueriesResource.GetPMHXLayoutQuery).AsScalar<decimal>();
            }
        }

        /// <summary>
        /// Used to check Meds layout type.
        /// </summary>
        /// <returns>True if Extended Layout Type.</returns>
        public bool IsExtendedLayout()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-IsExtendedLayout"))
            {
                // Any value above zero counts as the extended layout: a stored 2 gives true, while
                // 0 or a negative value gives false.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsLayoutQuery).AsScalar<decimal>() > Decimal.Zero;
            }
        }


        /// <summary>
        /// Used to get PMHX/Procedure details for Normal Layout.
        /// </summary>
        /// <param name="prid">Primary Key supplied</param>
        /// <returns>PMHX/Procedure details.</returns>
        public PMHX[] GetPMHXDetailsForNormalLayout(decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetPMHXDetailsForNormalLayout"))
            {
                // Columns are read by position (0 row id, 1 name, 2 id). Prid is copied from the
                // argument rather than read from the row, so every returned item carries the PRID
                // that was asked for.
                return this.database.CreateCommand(GatewayQueriesResource.GetPMHXDetailsForNormalLayoutQuery).
                        AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsResult(p => new PMHX
                        {
                            PmhxId = p.GetValue<Int32>(0),
                            Name = p.GetValue<string>(1),
                            Id = p.GetValue<decimal>(2),
                            Prid = prid
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get PMHX details for ICD9 Layout.
        /// </summary>
        /// <param name="prid">Primary Key supplied</param>
        /// <returns>PMHX details.</returns>
        public PMHX[] GetPMHXDetailsForIcd9Layout(decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetPMHXDetailsForIcd9Layout"))
            {
                // First of three queries whose results are concatenated: the rows returned by the
                // ICD9 layout query, with the type code read from column 3.
                List<PMHX> pmhxList = this.database.CreateCommand(GatewayQueriesResource.GetPMHXDetailsForICD9LayoutQuery)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AsResult(p => new PMHX
                                {
                                    Icd9Id = p.GetValue<Int32>(0),
                                    Name = p.GetValue<string>(1),
                                    Id = p.GetValue<decimal>(2),
                                    Icd9Type = p.GetValue<string>(3)
                                }).ToList();

                if(pmhxList==null)
                {
                    pmhxList = new List<PMHX>();
                }

                // Second source: rows from the ICD9 short query for the same PRID. Here the id
                // column is read as Int32, while the first query reads it as decimal.
                List<PMHX> icd9DescList = this.database.CreateCommand(GatewayQueriesResource.GetPMHXDetailsForICD9ShortLayoutQuery)
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AsResult(p => new PMHX
                                {
                                    Icd9Id = p.GetValue<Int32>(0),
                                    Name = p.GetValue<string>(1),
                                    Id = p.GetValue<Int32>(2),
                                    Icd9Type = p.GetValue<string>(3)
                                }).ToList();

                // Third source: PT_PMHX rows for this PRID whose coded column equals -99. The
                // query selects the constants -99 and '' as the last two columns, so each of these
                // items gets Id -99 and an empty Icd9Type.
                List<PMHX> pmhxListNonCoded = this.database.CreateCommand("SELECT sql_pt_pmhx_id,PMHX_NAME,-99,'' from pt_pmhx where coded=-99 and pt_pmhx.prid = @PRID")
                                .AddParameter("@PRID", SqlDbType.Decimal, prid)
                                .AsResult(p => new PMHX
                                {
                                    Icd9Id = p.GetValue<Int32>(0),
                                    Name = p.GetValue<string>(1),
                                    Id = p.GetValue<Int32>(2),
                                    Icd9Type = p.GetValue<string>(3)
                                }).ToList();

                // The appends fix the result order: all rows from the first query, then the
                // short-query rows, then the -99 rows. For example, 2 + 1 + 3 rows give a six-item
                // array in that order.
                if (icd9DescList != null)
                {
                    
                    pmhxList.AddRange(icd9DescList);
                }

                if (pmhxListNonCoded != null)
                {

                    pmhxList.AddRange(pmhxListNonCoded);
                }

                return pmhxList.ToArray();
            }
        }

        /// <summary>
        /// Used to get PMHX details (description) for Normal Layout.
        /// </summary>
        /// <returns>PMHX details.</returns>
        public PMHX[] GetPMHXSearchDetailsForNormalLayout()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetPMHXSearchDetailsForNormalLayout"))
            {
                // Takes no PRID, so it returns the whole search list rather than one record's
                // entries; column 0 is the name and column 1 the id.
                return this.database.CreateCommand(GatewayQueriesResource.GetPMHXSearchDetailsForNormalLayoutQuery)
                        .AsResult(p => new PMHX
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<decimal>(1)
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get PMHX search details for ICD10 Layout.
        /// </summary>
        /// <returns>PMHX search details (description and id).</returns>
        public PMHX[] GetPMHXSearchDetailsForICD10Layout()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetPMHXSearchDetailsForICD10Layout"))
            {
                // Every item is tagged with Icd9Type "T". The ICD9 and ICD9-short searches below
                // tag theirs "F" and "S", so merged search results can still be told apart by
                // source.
                return this.database.CreateCommand(GatewayQueriesResource.GetPMHXSearchDetailsForICD10Layout)
                        .AsResult(p => new PMHX
                        {
                            Name = p.GetValue<string>(0),
                            Id= p.GetValue<Int32>(1),
                            Icd9Type="T"
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get PMHX/Procedure search details for ICD9 Layout.
        /// </summary>
        /// <returns>PMHX/Procedure search details.</returns>
        public PMHX[] GetPMHXSearchDetailsForIcd9Layout()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetPMHXSearchDetailsForIcd9Layout"))
            {
                // A second, nested tracer wraps the query itself, so this call produces an outer
                // and an inner trace entry.
                using (var tracer1 = new Framework.Tracer("PMHX Search Details"))
                {
                    // Maps six columns by position: row id, id, parent id, code, name and hidden
                    // flag. Every item is tagged Icd9Type "F".
                    return this.database.CreateCommand(GatewayQueriesResource.GetPMHXSearchDetailsForICD9LayoutQuery)
                            .AsResult(p => new PMHX
                            {
                                Icd9Id = p.GetValue<Int32>(0),
                                Id = p.GetValue<decimal>(1),
                                ParentId = p.GetValue<decimal>(2),
                                Scode = p.GetValue<string>(3),
                                Name = p.GetValue<string>(4),
                                Hidden = p.GetValue<decimal>(5)
                                ,
                                Icd9Type="F"
                            }).ToArray();
                }
            }
        }

        /// <summary>
        /// Used to get PMHX/Procedure search details for ICD9 Short Layout.
        /// </summary>
        /// <returns>PMHX/Procedure search details.</returns>
        public PMHX[] GetPMHXSearchDetailsForIcd9LayoutShort()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetPMHXSearchDetailsForIcd9Layout"))
            {
                // The column order differs from the full ICD9 search (code, name, then id read as
                // Int32), and every item is tagged Icd9Type "S".
                return this.database.CreateCommand(GatewayQueriesResource.GetPMHXSearchDetailsForICD9ShortLayoutQuery)
                        .AsResult(p => new PMHX
                        {
                            Scode = p.GetValue<string>(0),
                            Name = p.GetValue<string>(1),
                            Id = p.GetValue<Int32>(2),
                            Icd9Type="S"
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get Meds details for Simple Layout.
        /// </summary>
        /// <param name="prid">Primary Key supplied</param>
        /// <returns>Meds details.</returns>
        public Meds[] GetMedsDetailsForSimpleLayout(decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetMedsDetailsForSimpleLayout"))
            {
                // Same shape as the normal-layout PMHX read: row id, name and id by position, with
                // Prid copied from the argument.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsDetailsForSimpleLayoutQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsResult(p => new Meds()
                        {
                            MedsId = p.GetValue<Int32>(0),
                            Name = p.GetValue<string>(1),
                            Id = p.GetValue<decimal>(2),
                            Prid = prid
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get Meds details for Extended Layout.
        /// </summary>
        /// <param name="prid">Primary Key supplied</param>
        /// <returns>Meds details.</returns>
        public Meds[] GetMedsDetailsForExtendedLayout(decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetMedsDetailsForExtendedLayout"))
            {
                // Reads eleven columns by position. Prid comes from column 6 of the row, not from
                // the argument, and Ptid from column 7. Dose (3), DoseUnit (9) and Route (10) go
                // through GetNullableDecimalValue so that empty fields become null.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsDetailsForExtendedLayoutQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsResult(p => new Meds()
                        {
                            MedsId = p.GetValue<Int32>(0),
                            Coded = p.GetValue<decimal>(1),
                            CodedName = p.GetValue<string>(2),
                            Dose = GetNullableDecimalValue(p.GetValue(3)),
                            DoseUnitName = p.GetValue<string>(4),
                            MedName = p.GetValue<string>(5),
                            Prid = p.GetValue<decimal>(6),
                            Ptid = p.GetValue<decimal>(7),
                            RouteName = p.GetValue<string>(8),
                            DoseUnit = GetNullableDecimalValue(p.GetValue(9)),
                            Route = GetNullableDecimalValue(p.GetValue(10))
                        }).ToArray();
            }
        }

        /// <summary>
        /// Converts a field to a nullable decimal: if the field's safe string form is null or
        /// empty, the result is null; otherwise the field is converted with GetDecimal. For
        /// example, an empty dose field gives null, while a field holding 2.5 is converted to a
        /// decimal.
        /// </summary>
        private static decimal? GetNullableDecimalValue(object field)
        {
            return string.IsNullOrEmpty(field.ToSafeString()) ? (decimal?)null : field.GetDecimal();
        }

        /// <summary>
        /// Used to get meds search details from lookup tables.
        /// </summary>
        /// <returns>Meds details.</returns>
        public Meds[] GetMedsSearchDetails()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetMedsSearchDetails"))
            {
                // Lookup list for medication names: column 0 is the name and column 1 the id, with
                // no PRID filter.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsSearchDetailsQuery)
                        .AsResult(p => new Meds()
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<decimal>(1)
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get meds dose unit details from lookup tables.
        /// </summary>
        /// <returns>Meds details.</returns>
        public Meds[] GetMedsDoseUnitSearchDetails()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetMedsDoseUnitSearchDetails"))
            {
                // Same two-column shape as the medication search, but read through the dose-unit
                // query.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsDoseUnitSearchDetailsQuery)
                        .AsResult(p => new Meds()
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<decimal>(1)
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get meds route details from lookup tables.
        /// </summary>
        /// <returns>Meds details.</returns>
        public Meds[] GetMedsRouteSearchDetails()
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetMedsRouteSearchDetails"))
            {
                // Same two-column shape again, read through the route query.
                return this.database.CreateCommand(GatewayQueriesResource.GetMedsRouteSearchDetailsQuery)
                        .AsResult(p => new Meds()
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<decimal>(1)
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get Allergy details.
        /// </summary>
        /// <param name="prid">Primary Key supplied</param>
        /// <returns>Allergy details.</returns>
        public Allergy[] GetAllergyDetails(decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetAllergyDetails"))
            {
                // Allergy rows use a different column order from the PMHX and meds reads: name
                // first, then id, then the row id in column 2 as AllergyId.
                return this.database.CreateCommand(GatewayQueriesResource.GetAllergyDetailsQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsResult(p => new Allergy()
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<decimal>(1),
                            AllergyId = p.GetValue<Int32>(2)
                        }).ToArray();
            }
        }

        /// <summary>
        /// Used to get allergy search details from lookup tables.
        /// </summary>
        /// <returns>Allergy details.</returns>
        public Allergy[] GetAllergySearchDetails()
        {
            // Allergy search list: name in column 0 and id in column 1, with no PRID filter.
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetAllergySearchDetails"))
            {
                return this.database.CreateCommand(GatewayQueriesResource.GetAllergySearchDetailsQuery)
                        .AsResult(p => new Allergy()
                        {
                            Name = p.GetValue<string>(0),
                            Id = p.GetValue<decimal>(1)
                        }).ToArray();
            }
        }


        /// <summary>
        /// Used to get Emergency Info details.
        /// </summary>
        /// <param name="prid">Primary Key supplied.</param>
        /// <returns>Emergency Info details.</returns>
        public BasePMHXMedsAllergy GetEmergencyInfoFromPRMain(decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-GetEmergencyInfoFromPRMain"))
            {
                // FirstOrDefault keeps only the first row and returns null when the PRID has no
                // row, so callers must handle null. EmergencyInfo stays an untyped object, and
                // LASTORALINTAKE is read as a nullable DateTime.
                return this.database.CreateCommand(GatewayQueriesResource.GetEmergencyInfoFromPrMainQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsResult(p => new BasePMHXMedsAllergy()
                        {
                            EmergencyInfo = p.GetValue<object>(0),
                            LASTORALINTAKE = p.GetValue<DateTime?>(1),
                        }).FirstOrDefault();
            }
        }


        /// <summary>
        /// Used to Save PMHX details for Normal Layout.
        /// </summary>
        /// <returns>True if PMHX saved </returns>
        public bool InsertPMHXDetailsForNormalLayout(decimal prid, decimal coded, string name)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-InsertPMHXDetailsForNormalLayout"))
            {
                // The -1 is only an initial value; it is overwritten by the max-plus-one query
                // before the insert uses it.
                Int32 sql_pmhx_id = -1;
                // Identity insert must be on for the insert to write an explicit SQL_PT_PMHX_ID.
                // This call sits outside the try, so if it throws, the finally block never runs,
                // which is fine because nothing was switched on.
                this.database.CreateCommand("Set Identity_Insert PT_PMHX On").AsNonQuery();
                Int32 recordsAffected;
                try
                {
                    // The CASE covers an empty table, where MAX is NULL and the next id becomes 1;
                    // otherwise the next id is the maximum plus one. For example, existing ids 3
                    // and 7 give 8.
                    sql_pmhx_id = this.database.CreateCommand("Select CASE WHEN (Max(SQL_PT_PMHX_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PT_PMHX_ID) + 1 END From PT_PMHX").AsScalar<Int32>();
                    // Inserts the row with the computed id. The PRID, coded value and name are
                    // passed through unchanged.
                    recordsAffected = this.database.CreateCommand(GatewayQueriesResource.InsertPMHXDetailsForNormalLayoutQuery)
                         .AddParameter("@SQL_PT_PMHX_ID", SqlDbType.Int, sql_pmhx_id)
                         .AddParameter("@PRID", SqlDbType.Decimal, prid)
                         .AddParameter("@CODED", SqlDbType.Decimal, coded)
                         .AddParameter("@PMHX_NAME", SqlDbType.NVarChar, name)
                         .AsNonQuery();
                }
                finally
                {
                    // Runs even if the id query or the insert throws, so identity insert on
                    // PT_PMHX is switched back off. The exception then still propagates and the
                    // return below is skipped.
                    this.database.CreateCommand("Set Identity_Insert PT_PMHX Off").AsNonQuery();
                }
                // True when the insert reported at least one affected row.
                return recordsAffected > 0;
            }

        }

        /// <summary>
        /// Used to Delete PMHX details for Normal Layout.
        /// </summary>
        /// <returns>True if PMHX deleted </returns>
        public bool DeletePMHXDetailsForNormalLayout(Int32 pmhxId)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeletePMHXDetailsForNormalLayout"))
            {
                // Deletes a single row by its SQL_PT_PMHX_ID and returns false when no row has
                // that id.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeletePMHXDetailsForNormalLayoutQuery)
                        .AddParameter("@SQL_PT_PMHX_ID", SqlDbType.Int, pmhxId)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }


        /// <summary>
        /// Used to Delete PMHX details for Normal Layout.
        /// </summary>
        /// <returns>True if PMHX deleted </returns>
        public bool DeleteAllPMHXDetailsForNormalLayout(decimal? prId)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeleteAllPMHXDetailsForNormalLayout"))
            {
                // Removes every normal-layout PMHX row for the PRID. A record that had no rows
                // returns false, so false means nothing was deleted, not necessarily that the call
                // failed.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeleteAllPMHXDetailsForNormalLayout)
                        .AddParameter("@PRID", SqlDbType.Decimal, prId)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to save meds details for Simple Layout.
        /// </summary>
        /// <returns>True if Meds saved </returns>
        public bool InsertMedsDetailsForSimpleLayout(decimal prid, decimal coded, string name)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-InsertMedsDetailsForSimpleLayout"))
            {
                // Follows the same identity-insert and max-plus-one sequence as the PMHX insert,
                // here against PT_MEDS and SQL_PT_MEDS_ID.
                Int32 sql_meds_id = -1;
                database.CreateCommand("Set Identity_Insert PT_MEDS On").AsNonQuery();
                Int32 recordsAffected;
                try
                {
                    // An empty PT_MEDS table yields id 1; otherwise the id is the maximum plus
                    // one, for example 12 becomes 13.
                    sql_meds_id = this.database.CreateCommand("Select CASE WHEN (Max(SQL_PT_MEDS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PT_MEDS_ID) + 1 END From PT_MEDS").AsScalar<Int32>();
                    recordsAffected = this.database.CreateCommand(GatewayQueriesResource.InsertMedsDetailsForSimpleLayoutQuery)
                         .AddParameter("@SQL_PT_MEDS_ID", SqlDbType.Int, sql_meds_id)
                         .AddParameter("@PRID", SqlDbType.Decimal, prid)
                         .AddParameter("@CODED", SqlDbType.Decimal, coded)
                         .AddParameter("@MED_NAME", SqlDbType.NVarChar, name)
                         .AsNonQuery();
                }
                finally
                {
                    // Switches identity insert off even on failure, so a later insert's "On" call
                    // starts from the normal state.
                    this.database.CreateCommand("Set Identity_Insert PT_MEDS Off").AsNonQuery();
                }
                // True when at least one row was inserted.
                return recordsAffected > 0;
            }
        }


        /// <summary>
        /// Used to save meds details for Extended Layout.
        /// </summary>
        /// <returns>True if Meds added successfully. </returns>
        public bool InsertMedsDetailsForExtendedLayout(object name, object coded, object dose, object doseUnit, object prid, object route)
        {
            // Takes untyped values so that missing fields can be stored as NULL: every field
            // except prid goes through GetFieldValue, which turns a null argument into
            // DBNull.Value. For example, a null dose is written as a NULL @DOSE.
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-InsertMedsDetailsForExtendedLayout"))
            {
                Int32 sql_meds_id = -1;
                // Uses the same PT_MEDS identity sequence as the simple-layout insert, so rows
                // from both layouts draw ids from one max-plus-one series.
                database.CreateCommand("Set Identity_Insert PT_MEDS On").AsNonQuery();
                Int32 recordsAffected;
                try
                {
                    sql_meds_id = this.database.CreateCommand("Select CASE WHEN (Max(SQL_PT_MEDS_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PT_MEDS_ID) + 1 END From PT_MEDS").AsScalar<Int32>();
                    recordsAffected = this.database.CreateCommand(GatewayQueriesResource.InsertMedsDetailsForExtendedLayoutQuery)
                         .AddParameter("@SQL_PT_MEDS_ID", SqlDbType.Int, sql_meds_id)
                         .AddParameter("@MED_NAME", SqlDbType.NVarChar, GetFieldValue(name))
                         .AddParameter("@CODED", SqlDbType.Decimal, GetFieldValue(coded))
                         .AddParameter("@DOSE", SqlDbType.Decimal, GetFieldValue(dose))
                         .AddParameter("@DOSEUNIT", SqlDbType.Decimal, GetFieldValue(doseUnit))
                         .AddParameter("@PRID", SqlDbType.Decimal, prid)
                         .AddParameter("@ROUTE", SqlDbType.Decimal, GetFieldValue(route))
                         .AsNonQuery();
                }
                finally
                {
                    // Always switches identity insert on PT_MEDS back off, whether the insert
                    // succeeded or threw.
                    database.CreateCommand("Set Identity_Insert PT_MEDS Off").AsNonQuery();
                }
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Update Meds Details for Extended Layout.
        /// </summary>
        /// <returns>True if Meds details Updated successfully.</returns>
        public bool UpdateMedsDetailsForExtendedLayout(object medsId, object name, object coded, object dose, object doseUnit, object route)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-UpdateMedsDetailsForExtendedLayout"))
            {
                // Updates the row whose SQL_PT_MEDS_ID equals medsId, which is passed as given. A
                // null name, coded value, dose, dose unit or route is written as NULL through
                // GetFieldValue. Returns false when no row has that id.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.UpdateMedsDetailsForExtendedLayoutQuery)
                     .AddParameter("@SQL_PT_MEDS_ID", SqlDbType.Int, medsId)
                     .AddParameter("@MED_NAME", SqlDbType.NVarChar, GetFieldValue(name))
                     .AddParameter("@CODED", SqlDbType.Decimal, GetFieldValue(coded))
                     .AddParameter("@DOSE", SqlDbType.Decimal, GetFieldValue(dose))
                     .AddParameter("@DOSEUNIT", SqlDbType.Decimal, GetFieldValue(doseUnit))
                     .AddParameter("@ROUTE", SqlDbType.Decimal, GetFieldValue(route))
                     .AsNonQuery();
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Delete Meds details for Simple Layout.
        /// </summary>
        /// <returns>True if Meds deleted </returns>
        public bool DeleteMedsDetailsForSimpleLayout(Int32 medsId)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeleteMedsDetailsForSimpleLayout"))
            {
                // Deletes one medication row by its SQL_PT_MEDS_ID; returns false when the id
                // matches no row.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeleteMedsDetailsForSimpleLayoutQuery)
                        .AddParameter("@SQL_PT_MEDS_ID", SqlDbType.Int, medsId)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Delete all Meds details for Simple Layout.
        /// </summary>
        /// <returns>True if Meds deleted </returns>
        public bool DeleteAllMedsDetailsForSimpleLayout(decimal? prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeleteAllMedsDetailsForSimpleLayout"))
            {
                // Removes every medication row for the PRID. A record with no medications returns
                // false.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeleteAllMedsDetailsForSimpleLayoutQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Delete all Past Medical History details for ICD9 Layout.
        /// </summary>
        /// <returns>True if PMHX deleted </returns>
        public bool DeleteAllPMHXDetailsForICD9Layout(decimal? prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeleteAllPMHXDetailsForICD9Layout"))
            {
                // Clears every ICD9-layout PMHX row for the PRID, with the same meaning of false
                // as the other delete-all methods.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeleteAllPMHXDetailsForICD9LayoutQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }


        /// <summary>
        /// Used to save Allergy details.
        /// </summary>
        /// <returns>True if Allergy saved </returns>
        public bool InsertAllergyDetails(decimal prid, decimal coded, string name)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-InsertAllergyDetails"))
            {
                Int32 sql_Allergies_id = -1;
                // Same identity-insert sequence, here against PT_ALLERGIES and
                // SQL_PT_ALLERGIES_ID.
                this.database.CreateCommand("Set Identity_Insert PT_ALLERGIES On").AsNonQuery();
                Int32 recordsAffected;
                try
                {
                    // An empty table gives id 1; otherwise the id is the maximum plus one.
                    sql_Allergies_id = this.database.CreateCommand("Select CASE WHEN (Max(SQL_PT_ALLERGIES_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PT_ALLERGIES_ID) + 1 END From PT_ALLERGIES").AsScalar<Int32>();
                    recordsAffected = this.database.CreateCommand(GatewayQueriesResource.InsertAllergyDetailsQuery)
                         .AddParameter("@SQL_PT_ALLERGIES_ID", SqlDbType.Int, sql_Allergies_id)
                         .AddParameter("@PRID", SqlDbType.Decimal, prid)
                         .AddParameter("@CODED", SqlDbType.Decimal, coded)
                         .AddParameter("@ALLERGY_NAME", SqlDbType.NVarChar, name)
                         .AsNonQuery();
                }
                finally
                {
                    // Switches identity insert on PT_ALLERGIES back off, even when the insert
                    // throws.
                    this.database.CreateCommand("Set Identity_Insert PT_ALLERGIES Off").AsNonQuery();
                }
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Delete Allergy details.
        /// </summary>
        /// <returns>True if Allergy deleted </returns>
        public bool DeleteAllergyDetails(Int32 allergyId)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeleteAllergyDetails"))
            {
                // Deletes one allergy row by its SQL_PT_ALLERGIES_ID; returns false when nothing
                // matched.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeleteAllergyDetailsQuery)
                        .AddParameter("@SQL_PT_ALLERGIES_ID", SqlDbType.Int, allergyId)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Delete all Allergy details.
        /// </summary>
        /// <returns>True if Allergy deleted.</returns>
        public bool DeleteAllAllergyDetails(decimal? prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeleteAllAllergyDetails"))
            {
                // Removes all allergy rows for the PRID; returns false when the record had none.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeleteAllAllergyDetailsQuery)
                        .AddParameter("@PRID", SqlDbType.Decimal, prid)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }


        /// <summary>
        /// Used to Save PMHX/Procedure details for ICD9 Layout.
        /// </summary>
        /// <returns>True if PMHX/Procedure saved </returns>
        public bool InsertPMHXDetailsForICD9Layout(decimal prid, decimal id, string icd9Type)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-InsertPMHXDetailsForICD9Layout"))
            {
                Int32 sql_pmhx_icd9_id = -1;
                // Same identity-insert sequence, here against PT_PMHX_ICD9 and
                // SQL_PT_PMHX_ICD9_ID.
                this.database.CreateCommand("Set Identity_Insert PT_PMHX_ICD9 On").AsNonQuery();
                Int32 recordsAffected;
                try
                {
                    // An empty table gives id 1; otherwise the id is the maximum plus one.
                    sql_pmhx_icd9_id = this.database.CreateCommand("Select CASE WHEN (Max(SQL_PT_PMHX_ICD9_ID) + 1) IS NULL THEN 1 ELSE Max(SQL_PT_PMHX_ICD9_ID) + 1 END From PT_PMHX_ICD9").AsScalar<Int32>();
                    // Stores the selected entry's id and its type string as given, alongside the
                    // PRID.
                    recordsAffected = this.database.CreateCommand(GatewayQueriesResource.InsertPMHXDetailsForICD9LayoutQuery)
                         .AddParameter("@SQL_PT_PMHX_ICD9_ID", SqlDbType.Int, sql_pmhx_icd9_id)
                         .AddParameter("@PRID", SqlDbType.Decimal, prid)
                         .AddParameter("@ID", SqlDbType.Decimal, id)
                         .AddParameter("@TYPE", SqlDbType.NVarChar, icd9Type)
                         .AsNonQuery();
                }
                finally
                {
                    // Switches identity insert on PT_PMHX_ICD9 back off on every path.
                    this.database.CreateCommand("Set Identity_Insert PT_PMHX_ICD9 Off").AsNonQuery();
                }
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Used to Delete Past Medical History details for ICD9 Layout.
        /// </summary>
        /// <returns>True if PMHX deleted </returns>
        public bool DeletePMHXDetailsForICD9Layout(Int32 icd9Id)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeletePMHXDetailsForICD9Layout"))
            {
                // Deletes one ICD9 row by its SQL_PT_PMHX_ICD9_ID; returns false when nothing
                // matched.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeletePMHXDetailsForICD9LayoutQuery)
                        .AddParameter("@SQL_PT_PMHX_ICD9_ID", SqlDbType.Int, icd9Id)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }


        /// <summary>
        /// Used to Delete Past Medical History details by Id.
        /// </summary>
        /// <returns>True if PMHX deleted </returns>
        public bool DeletePMHXDetailsForNone(decimal Id)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-DeletePMHXDetailsForNone"))
            {
                // Unlike the other single-row deletes, this one binds a decimal @ID parameter
                // rather than a SQL_PT_..._ID row key.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.DeletePMHXDetailsForNone)
                        .AddParameter("@ID", SqlDbType.Decimal, Id)
                        .AsNonQuery();
                return recordsAffected > 0;
            }
        }


        /// <summary>
        /// Used to update Emergency Info on primary form.
        /// </summary>
        /// <returns>True if Emergency Info form Updated.</returns>
        public bool UpdatePRMainForPMHX(object emergencyInfo, DateTime? lastOralIntake, decimal prid)
        {
            using (var tracer = new Framework.Tracer("PMHXMedsAllergyGateway-UpdatePRMainForPMHX"))
            {
                // Both nullable inputs go through GetFieldValue. A null DateTime? boxes to a null
                // reference, so ?? replaces it with DBNull.Value and LASTORALINTAKE is cleared.
                // The emergency info is sent as an Int parameter.
                Int32 recordsAffected = this.database.CreateCommand(GatewayQueriesResource.UpdatePrMainForPMHXQuery)
                     .AddParameter("@EMERG_INFO_FORM", SqlDbType.Int, GetFieldValue(emergencyInfo))
                     .AddParameter("@LASTORALINTAKE", SqlDbType.DateTime, GetFieldValue(lastOralIntake))
                     .AddParameter("@PRID", SqlDbType.Decimal, prid)
                     .AsNonQuery();
                // True when at least one row for the PRID was updated.
                return recordsAffected > 0;
            }
        }

        /// <summary>
        /// Turns a null reference into DBNull.Value so the parameter writes SQL NULL; any other
        /// value is returned unchanged.
        /// </summary>
        private static object GetFieldValue(object field)
        {
            return field ?? DBNull.Value;
        }
        
        /// <summary>
        /// Used to get Lookup values
        /// </summary>
        /// <returns>Lookup details.</returns>
        public IEnumerable<LookupValue> GetLookupFor(string lookupType)
        {
            using (new Tracer("PMHXMedsAllergyGateway-GetLookupFor"))
            {
                // Stays empty when lookupType matches none of the cases, and that empty string is
                // what gets passed to CreateCommand.
                string query = string.Empty;
                // Matching is exact and case-sensitive, so "PertinentMedication" matches none of
                // the cases.
                switch (lookupType)
                {
                    case "PERTINENTMEDICATION":
                        query = LookupQueriesResource.PERTINENTMEDICATION;
                        break;
                    case "PERTINENTMEDHISTORY":
                        query = LookupQueriesResource.PERTINENTMEDHISTORY;
                        break;
                    case "PERTINENTALLERGIES":
                        query = LookupQueriesResource.PERTINENTALLERGIES;
                        break;
                }

                // Value is kept as object, so each lookup query decides its key type. ToArray runs
                // inside the using block, so the rows are read while the tracer is still active.
                return database.CreateCommand(query).
                        AsResult(r => new LookupValue
                        {
                            Display = r.GetValue<string>(0),
                            Value = r.GetValue<object>(1)
                        }).ToArray();
            }
        }
    }
}
