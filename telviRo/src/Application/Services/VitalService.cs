/*
 * Loads and saves patient-care rows for vitals, procedures and detail tables by building queries
 * on DataContext.Current, and passes lookups, sequences, medication lists and procedure-code
 * searches to the injected IVitalGateway. Most single-row readers filter one table by EventId,
 * Prid or both and take the first match. When nothing matches, they return that table's EmptyRow,
 * so the caller gets a row to fill in. Some readers add keys to the row: vitals split APGAR into
 * five values, and procedures spread FIELD3 into per-action entries. SaveVitals joins the five
 * APGAR values back before choosing insert or update.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using System.Collections.ObjectModel;

namespace telviRo.Application.Services
{
    /// <summary>
    /// Holds no state besides the gateway. Every method works against DataContext.Current at the
    /// time of the call, and each property read runs a fresh query.
    /// </summary>
    class VitalService : IVitalService
    {
        #region Privates & Constructors

        /// <summary>
        /// Set once by the constructor and never reassigned. Only the pass-through methods use it;
        /// table reads and writes go straight through DataContext.Current.
        /// </summary>
        private IVitalGateway vitalGateway;

        // Constants
        private const int numberOfActions = 13;
        /// <summary>
        /// SetWoundCareParameters fills its twelve keys only when FIELD3 splits into exactly this
        /// many comma-separated parts. Any other count leaves all of them null.
        /// </summary>
        private const int numberOfWoundCareActions = 12;
        /// <summary>
        /// Same role for SetOperationsParameters, which reads the same FIELD3 column and also needs
        /// exactly twelve parts.
        /// </summary>
        private const int numberOfOperationsActions = 12;

        /// <summary>
        /// The gateway is stored without a null check. A null gateway only fails later, with a
        /// NullReferenceException, when one of the pass-through methods is called.
        /// </summary>
        public VitalService(IVitalGateway vitalGateway)
        {
            this.vitalGateway = vitalGateway;
        }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Returns the vitals row for an event, optionally narrowed to one provider record. Extra
        /// editing keys are added, and SetApgarParameters splits the packed APGAR column into five
        /// values. A null eventId skips both queries and yields a blank row. prid defaults to 0,
        /// which means no provider filter.
        /// </summary>
        public TableRow GetEditableVitals(decimal? eventId, decimal prid=0)
        {
            TableRow row = null;

            // With only an event id, the first PR_VITALS row carrying that EventId is used,
            // whichever PrId it has.
            if (eventId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_VITALS)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            // When prid is positive, this second query replaces the first result, even when it
            // returns null. For eventId 5 and prid 3, a stored row with EventId 5 and PrId 7 is
            // found above but discarded here, and the method returns a blank row instead.
            if (eventId != null && prid > 0)
            {
               row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_VITALS)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            PrId = prid
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            // The added keys are set on both found and blank rows, starting as null scores and an
            // unset pain highlight. Callers can bind to them without checking whether they exist.
            row = row ?? DataContext.Current.Query(TableStringDeclarations.PR_VITALS).SelectAllColumns().EmptyRow();
            row.Add(ColumnStringDeclarations.GCS_SCORE, (decimal?)null);
            row.Add(ColumnStringDeclarations.MENTAL_STATUS, (decimal?)null);
            row.Add(ColumnStringDeclarations.AIRWAY, (decimal?)null);
            row.Add(ColumnStringDeclarations.SKELETAL, (decimal?)null);
            row.Add(ColumnStringDeclarations.OPEN_WOUNDS, (decimal?)null);
            row.Add(ColumnStringDeclarations.PTS_SCORE, (decimal?)null);
            row.Add(PropertyStringDeclarations.HIGHLIGHT_PAIN, false);

            // Runs last so the split values come from the row actually returned. On a blank row
            // APGAR reads as empty, and all five values come out null.
            SetApgarParameters(ref row);

            return row;
        }

        /// <summary>
        /// Each read runs a new query on SERVICES with no filter and returns the first row, or a
        /// blank row when the table is empty. Nothing is cached between reads.
        /// </summary>
        public TableRow Services
        {
            get
            {
                TableRow row = null;
                // No Where clause is applied, so when the table holds several rows, whichever
                // comes first is returned.
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.SERVICES)
                        .SelectAllColumns()
                        .AsRows()
                        .FirstOrDefault();
                if (row == null)
                {
                    return DataContext
                        .Current
                        .Query(TableStringDeclarations.SERVICES)
                        .SelectAllColumns()
                        .EmptyRow();
                }
                return row;
            }
        }

        /// <summary>
        /// Pass-through to the gateway; the query string is handed over unchanged.
        /// </summary>
        public IEnumerable<LookupValue> GetLookup(string query)
        {
            return vitalGateway.GetLookup(query);
        }

        /// <summary>
        /// Looks up the neonatal row by patient id. A null id skips the query and, like a missing
        /// row, yields the blank PT_NEONATAL row.
        /// </summary>
        public TableRow GetNeonatal(decimal? ptidObject)
        {
            TableRow row = null;

            if (ptidObject != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PT_NEONATAL)
                        .SelectAllColumns()
                        .Where(new
                        {
                            Ptid = ptidObject.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PT_NEONATAL)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        #endregion

        #region Privates.

        /// <summary>
        /// Splits the packed APGAR text into PULSE, RESPIRATION, ACTIVITY, IRRITABILITY and
        /// APPEARANCE, the same order SetAPGARValue joins them in. The text must split into exactly
        /// five comma parts; otherwise all five keys are null. Each non-empty part is parsed by
        /// Convert.ToDecimal in the current culture, so a non-numeric part throws FormatException.
        /// Example: "2,1,,2,0" gives 2, 1, null, 2 and 0, while "2,1,2" gives five nulls.
        /// </summary>
        static void SetApgarParameters(ref TableRow row)
        {
            // Convert.ToString turns a null or DBNull value into an empty string. That splits into
            // a single empty part, which fails the five-part check.
            var apgarParameters = Convert.ToString(row["APGAR"]).Split(',');
            var condition = apgarParameters.Length == 5;
            // The length flag is tested before indexing, and && short-circuits, so a short array
            // is never indexed past its end. Testing t[i] first would throw
            // IndexOutOfRangeException on a one-part split.
            System.Func<bool, int, string[], decimal?> apgarDecimalFunc = (b, i, t) =>
            {
                decimal? returnValue = null;
                if (b == true && !string.IsNullOrEmpty(Convert.ToString(t[i])))
                {
                    returnValue = Convert.ToDecimal(t[i]);
                }
                return returnValue;
            };

            // Indexes 0 to 4 must stay in the order SetAPGARValue writes. Otherwise saved values
            // come back under the wrong names.
            row.Add(ColumnStringDeclarations.PULSE, apgarDecimalFunc(condition, 0, apgarParameters));
            row.Add(ColumnStringDeclarations.RESPIRATION, apgarDecimalFunc(condition, 1, apgarParameters));
            row.Add(ColumnStringDeclarations.ACTIVITY, apgarDecimalFunc(condition, 2, apgarParameters));
            row.Add(ColumnStringDeclarations.IRRITABILITY, apgarDecimalFunc(condition, 3, apgarParameters));
            row.Add(ColumnStringDeclarations.APPEARANCE, apgarDecimalFunc(condition, 4, apgarParameters));
        }

        /// <summary>
        /// Spreads the comma-separated FIELD3 text into thirteen keys by membership, not position.
        /// Each key holds its own name when that exact text is one of the parts, and null
        /// otherwise. The match is whole-part and case-sensitive: "MAST_I" does not set MAST, and
        /// "collar" or " Collar" does not set Collar. Example: "Collar,KED" sets Collar and KED and
        /// leaves the other eleven null. Unlike the wound care and operations readers, there is no
        /// count check.
        /// </summary>
        static void SetImmobilizationParameters(ref TableRow row)
        {
            var immobilizationParameters = Convert.ToString(row[ColumnStringDeclarations.FIELD3]).Split(',');
            // Enumerable.Contains on the array compares each part with default string equality,
            // which is ordinal and case-sensitive.
            System.Func<string, string[], string> immobilizationStringFunc = (i, t) =>
            {
                string returnValue = null;
                if (t.Contains(i))
                {
                    returnValue = i;
                }
                return returnValue;
            };

            row.Add("LBB", immobilizationStringFunc("LBB", immobilizationParameters));
            row.Add("PID", immobilizationStringFunc("PID", immobilizationParameters));
            row.Add("CID", immobilizationStringFunc("CID", immobilizationParameters));
            row.Add("Traction", immobilizationStringFunc("Traction", immobilizationParameters));
            row.Add("Collar", immobilizationStringFunc("Collar", immobilizationParameters));
            row.Add("Splint", immobilizationStringFunc("Splint", immobilizationParameters));
            row.Add("KED", immobilizationStringFunc("KED", immobilizationParameters));
            row.Add("MAST", immobilizationStringFunc("MAST", immobilizationParameters));
            row.Add("SBB", immobilizationStringFunc("SBB", immobilizationParameters));
            row.Add("MAST_I", immobilizationStringFunc("MAST_I", immobilizationParameters));
            row.Add("Spine", immobilizationStringFunc("Spine", immobilizationParameters));
            row.Add("Restraints", immobilizationStringFunc("Restraints", immobilizationParameters));
            row.Add("Pharmalogical", immobilizationStringFunc("Pharmalogical", immobilizationParameters));
        }

        /// <summary>
        /// Spreads FIELD3 into twelve wound care keys by position. Only a split with exactly
        /// numberOfWoundCareActions parts fills anything. Each non-empty part is stored as its
        /// text, and an empty part as null. Example: "a" followed by eleven commas and "b" makes
        /// twelve parts. That sets COLDPACK to "a" and TASERBARBREMOVAL to "b", with the ten keys
        /// between them null. One comma more or fewer leaves all twelve null.
        /// </summary>
        static void SetWoundCareParameters(ref TableRow row)
        {
            var woundCareParameters = Convert.ToString(row[ColumnStringDeclarations.FIELD3]).Split(',');
            var condition = woundCareParameters.Length == numberOfWoundCareActions;

            // As in SetApgarParameters, the count flag guards the index. Here the part is kept as
            // a string instead of being parsed, so any text is accepted.
            System.Func<bool, int, string[], string> woundCareStringFunc = (b, i, t) =>
            {
                string returnValue = null;
                if (b == true && !string.IsNullOrEmpty(Convert.ToString(t[i])))
                {
                    returnValue = t[i].ToSafeString();
                }
                return returnValue;
            };

            // Positions 0 to 11 decide the key, so this order must match the order in which FIELD3
            // was written for wound care.
            row.Add(ColumnStringDeclarations.COLDPACK, woundCareStringFunc(condition, 0, woundCareParameters));
            row.Add(ColumnStringDeclarations.HOTPACK, woundCareStringFunc(condition, 1, woundCareParameters));
            row.Add(ColumnStringDeclarations.PATIENTWARMING, woundCareStringFunc(condition, 2, woundCareParameters));
            row.Add(ColumnStringDeclarations.DIRECTPRESSURE, woundCareStringFunc(condition, 3, woundCareParameters));
            row.Add(ColumnStringDeclarations.HEMOSTATICAGENT, woundCareStringFunc(condition, 4, woundCareParameters));
            row.Add(ColumnStringDeclarations.IRRIGATION, woundCareStringFunc(condition, 5, woundCareParameters));
            row.Add(ColumnStringDeclarations.OCCLUSIVEDRESSING, woundCareStringFunc(condition, 6, woundCareParameters));
            row.Add(ColumnStringDeclarations.TOURNIQUETAPPLIED, woundCareStringFunc(condition, 7, woundCareParameters));
            row.Add(ColumnStringDeclarations.TOURNIQUETUSED, woundCareStringFunc(condition, 8, woundCareParameters));
            row.Add(ColumnStringDeclarations.ESCAROTOMY, woundCareStringFunc(condition, 9, woundCareParameters));
            row.Add(ColumnStringDeclarations.JOINTREDUCTION, woundCareStringFunc(condition, 10, woundCareParameters));
            row.Add(ColumnStringDeclarations.TASERBARBREMOVAL, woundCareStringFunc(condition, 11, woundCareParameters));
        }

        /// <summary>
        /// Reads the same FIELD3 column with the same positional, twelve-part rule as
        /// SetWoundCareParameters, but maps the parts to the operations keys. When both run on one
        /// row, as in the default branch of GetEditableProcedures, a twelve-part FIELD3 fills both
        /// key sets from the same values.
        /// </summary>
        static void SetOperationsParameters(ref TableRow row)
        {
            var woundCareParameters = Convert.ToString(row[ColumnStringDeclarations.FIELD3]).Split(',');
            var condition = woundCareParameters.Length == numberOfOperationsActions;

            System.Func<bool, int, string[], string> woundCareStringFunc = (b, i, t) =>
            {
                string returnValue = null;
                if (b == true && !string.IsNullOrEmpty(Convert.ToString(t[i])))
                {
                    returnValue = t[i].ToSafeString();
                }
                return returnValue;
            };

            // Indexes 0 to 11 map in this order. Changing it changes which operations entry each
            // stored part lands in.
            row.Add(ColumnStringDeclarations.HearingPrecautions, woundCareStringFunc(condition, 0, woundCareParameters));
            row.Add(ColumnStringDeclarations.SafetyRestraints, woundCareStringFunc(condition, 1, woundCareParameters));
            row.Add(ColumnStringDeclarations.LoadedCold, woundCareStringFunc(condition, 2, woundCareParameters));
            row.Add(ColumnStringDeclarations.OffloadCold, woundCareStringFunc(condition, 3, woundCareParameters));
            row.Add(ColumnStringDeclarations.PatientMonitoring, woundCareStringFunc(condition, 4, woundCareParameters));
            row.Add(ColumnStringDeclarations.Environmental, woundCareStringFunc(condition, 5, woundCareParameters));
            row.Add(ColumnStringDeclarations.SeizurePrecautions, woundCareStringFunc(condition, 6, woundCareParameters));
            row.Add(ColumnStringDeclarations.LoadHot, woundCareStringFunc(condition, 7, woundCareParameters));
            row.Add(ColumnStringDeclarations.OffloadHot, woundCareStringFunc(condition, 8, woundCareParameters));
            row.Add(ColumnStringDeclarations.PediStretcher, woundCareStringFunc(condition, 9, woundCareParameters));
            row.Add(ColumnStringDeclarations.TimeOut, woundCareStringFunc(condition, 10, woundCareParameters));
            row.Add(ColumnStringDeclarations.SafetyBrief, woundCareStringFunc(condition, 11, woundCareParameters));
        }

        /// <summary>
        /// Patient main row by Ptid. A null id or no match returns the blank PT_MAIN row.
        /// </summary>
        public TableRow GetPTMain(decimal? ptidObject)
        {
            TableRow row = null;

            if (ptidObject != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PT_MAIN)
                        .SelectAllColumns()
                        .Where(new
                        {
                            Ptid = ptidObject.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PT_MAIN)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Same pattern on PR_MAIN, keyed by Prid.
        /// </summary>
        public TableRow GetPRMain(decimal? pridObject)
        {
            TableRow row = null;

            if (pridObject != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_MAIN)
                        .SelectAllColumns()
                        .Where(new
                        {
                            Prid = pridObject.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_MAIN)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// The id is not nullable, so 0 stands for no id and yields the blank TB_PRCATEGORY row
        /// without querying.
        /// </summary>
        public TableRow GetPRCATEGORY(decimal categoryId)
        {
            TableRow row = null;
            if (categoryId != 0)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.TB_PRCATEGORY)
                        .SelectAllColumns()
                        .Where(new
                        {
                            ID = categoryId
                        })
                        .AsRows()
                        .FirstOrDefault();
            }
            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.TB_PRCATEGORY)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Each read returns the first TB_DATAPOINTS row with no filter, or a blank row when there
        /// is none.
        /// </summary>
        public TableRow DataPoints
        {
            get
            {
                TableRow row = null;
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.TB_DATAPOINTS)
                        .SelectAllColumns()
                        .AsRows()
                        .FirstOrDefault();
                if (row == null)
                {
                    return DataContext
                        .Current
                        .Query(TableStringDeclarations.TB_DATAPOINTS)
                        .SelectAllColumns()
                        .EmptyRow();
                }
                return row;
            }
        }

        /// <summary>
        /// Reads the procedure row for an event by EventId alone, or a blank row. It then adds the
        /// per-action keys chosen by procedureName. The match is exact and case-sensitive. Any
        /// other name, including null, falls to the default branch, which adds all three key sets.
        /// </summary>
        public TableRow GetEditableProcedures(decimal? eventId, string procedureName)
        {
            TableRow row = null;

            if (eventId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PROCEDURES)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            // Both found and blank rows go through the switch, so the added keys exist either way.
            // On a blank row FIELD3 is empty, and every added key is null.
            row = row ?? DataContext.Current.Query(TableStringDeclarations.PR_PROCEDURES).SelectAllColumns().EmptyRow();

            switch (procedureName)
            {
                case "Immobilization":
                    SetImmobilizationParameters(ref row);
                    break;
                case "Wound Care":
                    SetWoundCareParameters(ref row);
                    break;
                case "Operations":
                    SetOperationsParameters(ref row);
                    break;
                // Immobilization matches by membership, while the other two match by position. One
                // FIELD3 value can therefore fill keys in more than one set here.
                default:
                    SetImmobilizationParameters(ref row);
                    SetWoundCareParameters(ref row);
                    SetOperationsParameters(ref row);
                    break;
            }
            return row;
        }

        /// <summary>
        /// Deletes rhythm rows matching the given row and returns true when at least one row was
        /// affected. Zero matches returns false rather than throwing.
        /// </summary>
        public bool DeleteRhythms(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS_RHYTHM)
                    .Delete(row)
                    .AsNonQuery() > 0;
        }

        /// <summary>
        /// Inserts into PR_VITALS_RHYTHM and returns true when the statement affected at least one
        /// row.
        /// </summary>
        public bool InsertRhythms(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS_RHYTHM)
                    .Insert(row)
                    .AsNonQuery() > 0;
        }

        /// <summary>
        /// Returns every rhythm row for the event and provider record. Both ids must have values:
        /// Value on a null nullable throws InvalidOperationException before any query runs.
        /// </summary>
        public DataTable GetRhythms(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS_RHYTHM).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        /// <summary>
        /// Single-row counterpart of GetRhythms: the first match or a blank row. There is no null
        /// guard, so both ids are required.
        /// </summary>
        public TableRow GetEditableRhythms(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            row = DataContext
                .Current
                .Query(TableStringDeclarations.PR_VITALS_RHYTHM)
                .SelectAllColumns()
                .Where(new
                {
                    EventId = eventId.Value,
                    Prid = prid.Value
                })
                .AsRows()
                .FirstOrDefault();

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VITALS_RHYTHM)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// PR_PROC_DECISION holds entries told apart by Id. GetEditableDECToManage and
        /// GetEditableAbaondoned read the same table with Id fixed to 1 and 2. All three ids are
        /// required here.
        /// </summary>
        public TableRow GetDecisionToManage(decimal? eventId, decimal? Id, decimal? prid)
        {
            TableRow row = null;

            row = DataContext.Current.Query(TableStringDeclarations.PR_PROC_DECISION).SelectAllColumns()
                .Where(new { EventId = eventId.Value, Id = Id.Value, Prid = prid.Value }).AsRows().FirstOrDefault();
            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_DECISION)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Fetal assessment row by EventId only. A null id or no match yields a blank row.
        /// </summary>
        public TableRow GetEditableFetalAssessment(decimal? eventId)
        {
            TableRow row = null;

            if (eventId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_FETAL_ASSESSMENT)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }
            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_FETAL_ASSESSMENT)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Reads TB_NHTSA_RESPONSETO by Id, naming the table by literal rather than through
        /// TableStringDeclarations. The blank-row fallback uses the same literal, so both paths
        /// share one table.
        /// </summary>
        public TableRow GetEditableResponse(decimal? id)
        {
            TableRow row = null;

            if (id != null)
            {
                row = DataContext
                        .Current
                        .Query("TB_NHTSA_RESPONSETO")
                        .SelectAllColumns()
                        .Where(new
                        {
                            Id = id.Value,
                        })
                        .AsRows()
                        .FirstOrDefault();
            }
            if (row == null)
            {
                return DataContext
                    .Current
                    .Query("TB_NHTSA_RESPONSETO")
                    .SelectAllColumns()
                    .EmptyRow();
            }

            return row;
        }

        /// <summary>
        /// Convenience overload: a null identity column makes inserts use the plain AsNonQuery
        /// call.
        /// </summary>
        public bool SaveVitals(TableRow row, string tableName, string criteriaColumn)
        {
            return SaveVitals(row, tableName, criteriaColumn, null);
        }

        /// <summary>
        /// Saves a row to any table, using criteriaColumn as the key. APGAR is rebuilt first when
        /// the table is PR_VITALS. If the row's value under the upper-cased key is null, the row is
        /// inserted. Otherwise rows where criteriaColumn, as passed, equals that value are updated.
        /// Example: criteriaColumn "Id" reads row key "ID"; null inserts, and 42 updates where Id
        /// is 42. Returns true when at least one row was affected, so an update matching nothing
        /// returns false.
        /// </summary>
        public bool SaveVitals(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            // Must run before the insert or update. That way the saved APGAR text reflects the
            // five split values edited on screen, not the text loaded earlier.
            SetAPGARValue(ref row, tableName);

            int assetsProcessed;

            // if no value, Insert else Update
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                // When the caller names an identity column, the insert goes through the AsNonQuery
                // overload that takes that column.
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    assetsProcessed = DataContext.Current.Query(tableName)
                        .Insert(row).AsNonQuery();
                }
                else
                {
                    assetsProcessed = DataContext.Current.Query(tableName)
                        .Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // The where clause uses criteriaColumn as passed, while the value is read through
                // its upper-cased name. Both must refer to the same column.
                assetsProcessed = DataContext.Current.Query(tableName).Update(row)
                                            .Where(new Dictionary<string, object>
                                                    {
                                                        {criteriaColumn, row.Value(criteriaColumn.ToUpper())}
                                                    }).AsNonQuery();
            }

            return assetsProcessed > 0;
        }

        /// <summary>
        /// Saves a row whose CODE column decides the action. With no key value, it inserts only
        /// when CODE is not null; otherwise it touches nothing and returns false. With a key value,
        /// a non-empty CODE updates the row by key, and an empty or null CODE deletes it. The two
        /// tests differ: an empty-string CODE passes the insert test, but takes the delete path
        /// when a key exists. Unlike SaveVitals, APGAR is not rebuilt.
        /// </summary>
        public bool SavePRNegative(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int assetsProcessed;

            // if no value, Insert else Update
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                if (row.Value("CODE") != null)
                {
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        assetsProcessed = DataContext.Current.Query(tableName)
                            .Insert(row).AsNonQuery();
                    }
                    else
                    {
                        assetsProcessed = DataContext.Current.Query(tableName)
                            .Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
                    }
                }
                else
                {
                    // Zero here makes the method return false without any database call.
                    assetsProcessed = 0;
                }
                
            }
            else
            {
                if (!string.IsNullOrEmpty(row.Value("CODE").ToSafeString()))
                {
                    assetsProcessed = DataContext.Current.Query(tableName).Update(row)
                                            .Where(new Dictionary<string, object>
                                                    {
                                                        {criteriaColumn, row.Value(criteriaColumn.ToUpper())}
                                                    }).AsNonQuery();
                }
                else
                {
                    // Clearing CODE on an existing row removes that row instead of saving an empty
                    // value.
                    assetsProcessed = DataContext.Current.Query(tableName).Delete(row)
                                            .Where(new Dictionary<string, object>
                                                    {
                                                        {criteriaColumn, row.Value(criteriaColumn.ToUpper())}
                                                    }).AsNonQuery();
                }
            }

            return assetsProcessed > 0;
        }

        /// <summary>
        /// Joins PULSE, RESPIRATION, ACTIVITY, IRRITABILITY and APPEARANCE with commas into APGAR,
        /// in the order SetApgarParameters reads them. This happens only when tableName upper-cased
        /// equals PR_VITALS. Null fields become empty parts, so nulls survive the round trip: PULSE
        /// 2 with the rest null is written as "2,,,," and read back as 2 and four nulls.
        /// </summary>
        static void SetAPGARValue(ref TableRow row, string tableName)
        {
            if (tableName.ToUpper() == TableStringDeclarations.PR_VITALS)
            {
                row["APGAR"] = Convert.ToString(row[ColumnStringDeclarations.PULSE])
                                        + ","
                                        + Convert.ToString(row[ColumnStringDeclarations.RESPIRATION])
                                        + ","
                                        + Convert.ToString(row[ColumnStringDeclarations.ACTIVITY])
                                        + ","
                                        + Convert.ToString(row[ColumnStringDeclarations.IRRITABILITY])
                                        + ","
                                        + Convert.ToString(row[ColumnStringDeclarations.APPEARANCE]);
            }
        }

        /// <summary>
        /// The delete helpers below share one shape. Each deletes rows matching the given row from
        /// one table and reports whether anything was affected.
        /// </summary>
        public bool DeleteComplications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_COMPLICATIONS)
                    .Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Removes airway intubation complications from their own table, separate from the general
        /// PR_PROC_COMPLICATIONS rows.
        /// </summary>
        public bool DeleteAirwwayIntubationComplications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY)
                    .Delete(row).AsNonQuery() > 0;
        }

        public bool DeleteECGMethods(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS_ECGMETHOD)
                    .Delete(row).AsNonQuery() > 0;
        }

        public bool DeleteQualifiers(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_GCS_QUALIFIER)
                    .Delete(row).AsNonQuery() > 0;
        }

        public bool DeleteIndications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR)
                    .Delete(row).AsNonQuery() > 0;
        }

        public bool DeleteRationales(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VENT_CHANGE_RATIONALE)
                    .Delete(row).AsNonQuery() > 0;
        }

        public bool DeleteReasons(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_AIRWAY_FAIL)
                    .Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Removes safety brief rows. Their reader is GetEditableSafetyBrief, just as JC time-out
        /// rows removed below are read by GetEditableJCTimeOut and GetJCTimeOutSchema.
        /// </summary>
        public bool DeleteSafetyBrief(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_SAFETYBRIEF)
                    .Delete(row).AsNonQuery() > 0;
        }

        public bool DeleteJCTimeOut(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_JC_TIMEOUT)
                    .Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// The insert helpers below mirror the delete helpers table for table. Each returns true
        /// when at least one row was inserted.
        /// </summary>
        public bool InsertComplications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_COMPLICATIONS)
                    .Insert(row).AsNonQuery() > 0;
        }

        public bool InsertAirwayIntubationComplications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY)
                    .Insert(row).AsNonQuery() > 0;
        }

        public bool InsertECGMethods(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS_ECGMETHOD)
                    .Insert(row).AsNonQuery() > 0;
        }

        public bool InsertQualifiers(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_GCS_QUALIFIER)
                    .Insert(row).AsNonQuery() > 0;
        }

        public bool InsertIndications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR)
                    .Insert(row).AsNonQuery() > 0;
        }

        public bool InsertRationales(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VENT_CHANGE_RATIONALE)
                    .Insert(row).AsNonQuery() > 0;
        }

        public bool InsertReasons(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_AIRWAY_FAIL)
                    .Insert(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Writes to PR_PROC_DECISION. InsertAbandoned writes the same table, so the kind of entry
        /// stored depends only on the row passed; it is read back by Id 1 or 2.
        /// </summary>
        public bool InsertDecisionToManage(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_DECISION)
                    .Insert(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Same table and same statement as InsertDecisionToManage.
        /// </summary>
        public bool InsertAbandoned(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_DECISION)
                    .Insert(row).AsNonQuery() > 0;
        }
        /// <summary>
        /// DeleteDecisionToManage and DeleteAbandoned both delete from PR_PROC_DECISION. Which
        /// entries go depends only on the row passed.
        /// </summary>
        public bool DeleteDecisionToManage(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_DECISION)
                    .Delete(row).AsNonQuery() > 0;
        }
        public bool DeleteAbandoned(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_DECISION)
                    .Delete(row).AsNonQuery() > 0;
        }
        /// <summary>
        /// Deletes matching PR_VITALS rows and returns true when at least one was removed.
        /// </summary>
        public bool DeleteVitals(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS).Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// ToList enumerates the gateway's result at this point, before it is wrapped in a new
        /// ObservableCollection for binding.
        /// </summary>
        public ObservableCollection<Medications> GetMedications(decimal eventId, decimal prid)
        {
            return new ObservableCollection<Medications>(vitalGateway.GetMedications(eventId, prid).ToList());
        }

        /// <summary>
        /// Same wrapping for the pertinent medications list.
        /// </summary>
        public ObservableCollection<Medications> GetPertinentMedications(decimal eventId, decimal prid)
        {
            return new ObservableCollection<Medications>(vitalGateway.GetPertinentMedications(eventId, prid).ToList());
        }

        /// <summary>
        /// Pass-through: the query text goes to the gateway unchanged, and the decimal result comes
        /// back as is.
        /// </summary>
        public decimal GetISCCTVAlue(string query)
        {
            return vitalGateway.GetISCCTVAlue(query);
        }

        /// <summary>
        /// Complication row keyed by event, provider record and MedField. A missing id, or a null
        /// or empty medField, skips the query and returns a blank row.
        /// </summary>
        public TableRow GetEditableComplications(decimal? eventId, decimal? prid, string medField)
        {
            TableRow row = null;

            if (eventId != null && prid != null && !(string.IsNullOrEmpty(medField)))
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PROC_COMPLICATIONS)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value,
                            MedField = medField
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_COMPLICATIONS)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Blood product row keyed by Action_Seq, Prid and Pta. Only seq and prid are checked
        /// before querying. pta must also have a value whenever both are set, or Value throws
        /// InvalidOperationException.
        /// </summary>
        public TableRow GetEditableBloodProducts(decimal? seq, decimal? prid, decimal? pta)
        {
            TableRow row = null;

            if (seq != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_BLOOD_PRODUCTS)
                        .SelectAllColumns()
                        .Where(new
                        {
                            Action_Seq = seq.Value,
                            Prid = prid.Value,
                            Pta = pta.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_BLOOD_PRODUCTS)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;

        }

        /// <summary>
        /// Airway complication row by EventId and Prid, with a blank row when either id is null or
        /// nothing matches.
        /// </summary>
        public TableRow GetEditableAirwayIntubationComplications(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value,
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// This and the next three readers query without a null check, so both ids are required.
        /// With both set, they return the first match or a blank row.
        /// </summary>
        public TableRow GetEditableQualifiers(decimal? eventId, decimal? prid)
        {
            TableRow row = DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_GCS_QUALIFIER)
                    .SelectAllColumns()
                    .Where(new
                    {
                        EventId = eventId.Value,
                        Prid = prid.Value,
                    })
                    .AsRows()
                    .FirstOrDefault();

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_GCS_QUALIFIER)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        public TableRow GetEditableECGMethods(decimal? eventId, decimal? prid)
        {
            TableRow row = DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VITALS_ECGMETHOD)
                    .SelectAllColumns()
                    .Where(new
                    {
                        EventId = eventId.Value,
                        Prid = prid.Value,
                    })
                    .AsRows()
                    .FirstOrDefault();

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VITALS_ECGMETHOD)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        public TableRow GetEditableIndications(decimal? eventId, decimal? prid)
        {
            TableRow row = DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR)
                    .SelectAllColumns()
                    .Where(new
                    {
                        EventId = eventId.Value,
                        Prid = prid.Value,
                    })
                    .AsRows()
                    .FirstOrDefault();

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        public TableRow GetEditableRationale(decimal? eventId, decimal? prid)
        {
            TableRow row = DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VENT_CHANGE_RATIONALE)
                    .SelectAllColumns()
                    .Where(new
                    {
                        EventId = eventId.Value,
                        Prid = prid.Value,
                    })
                    .AsRows()
                    .FirstOrDefault();

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VENT_CHANGE_RATIONALE)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        public TableRow GetEditableReasonFails(decimal? eventId, decimal? prid)
        {
            TableRow row = DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_AIRWAY_FAIL)
                    .SelectAllColumns()
                    .Where(new
                    {
                        EventId = eventId.Value,
                        Prid = prid.Value,
                    })
                    .AsRows()
                    .FirstOrDefault();

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_AIRWAY_FAIL)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// The list readers from here return every matching row as a DataTable, where the
        /// GetEditable readers return only the first. Both ids are required.
        /// </summary>
        public DataTable GetComplications(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_COMPLICATIONS).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        public DataTable GetAirwayIntubationComplications(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        public DataTable GetECGMethods(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VITALS_ECGMETHOD).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        public DataTable GetQualifiers(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_GCS_QUALIFIER).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        public DataTable GetIndications(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        public DataTable GetRationales(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_VENT_CHANGE_RATIONALE).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        public DataTable GetReasonFails(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROC_AIRWAY_FAIL).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        /// <summary>
        /// Immobilization site row by event and provider record, falling back to a blank row.
        /// </summary>
        public TableRow GetEditableImmobilizationSite(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_IMMOB_SITE)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value,
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_IMMOB_SITE)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Same pattern on PR_WOUNDCARE_SITE.
        /// </summary>
        public TableRow GetEditableWoundCareSite(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_WOUNDCARE_SITE)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value,
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_WOUNDCARE_SITE)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// All immobilization site rows for the event and provider record; both ids are required.
        /// </summary>
        public DataTable GetImmobilizationSite(decimal? eventId, decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_IMMOB_SITE).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value,
                        })
                        .AsTable();
        }

        /// <summary>
        /// All wound care site rows for the event and provider record; both ids are required.
        /// </summary>
        public DataTable GetWoundCareSite(decimal? eventId, decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_WOUNDCARE_SITE).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value,
                        })
                        .AsTable();
        }

        /// <summary>
        /// Immobilization assessment row, or a blank row when either id is null or nothing matches.
        /// </summary>
        public TableRow GetEditableImmobilizationAssessment(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_IMMOB_ASSESSMENT)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_IMMOB_ASSESSMENT)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Unlike the other single-row readers, this has no blank-row fallback. It returns null
        /// when no TB_PAINSCALE row has the Id, and a null Id throws InvalidOperationException.
        /// </summary>
        public TableRow GetPainScaleScore(decimal? Id)
        {
            return DataContext
                        .Current
                        .Query(TableStringDeclarations.TB_PAINSCALE)
                        .SelectAllColumns()
                        .Where(new
                        {
                            Id = Id.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
        }

        /// <summary>
        /// All immobilization assessment rows for the event and provider record.
        /// </summary>
        public DataTable GetImmobilizationAssessment(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_IMMOB_ASSESSMENT).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        /// <summary>
        /// All registry candidate rows for the event and provider record.
        /// </summary>
        public DataTable GetRegistryCandidate(decimal? eventId, decimal? pridObject)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_REGISTRY_CANDIDATE).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsTable();
        }

        /// <summary>
        /// First registry candidate row, or a blank row when either id is null or nothing matches.
        /// </summary>
        public TableRow GetEditableRegistryCandidate(decimal? eventId, decimal? pridObject)
        {
            TableRow row = null;

            if (eventId != null && pridObject != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_REGISTRY_CANDIDATE)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_REGISTRY_CANDIDATE)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Ventilator row by event and provider record, or a blank row.
        /// </summary>
        public TableRow GetEditableVentilator(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_VENT)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VENT)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Reads PR_VENT by provider record alone with PROCEDURE_ID fixed to 1. The first such row
        /// for that prid is returned, whatever its event.
        /// </summary>
        public TableRow GetEditablePTAVentilator(decimal? prid)
        {
            TableRow row = null;

            if (prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_VENT)
                        .SelectAllColumns()
                        .Where(new
                        {
                            PROCEDURE_ID = 1,
                            PRID = prid.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_VENT)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// The registry candidate, immobilization and wound care insert and delete helpers below
        /// each return true when at least one row was affected.
        /// </summary>
        public bool InsertPotentialRegistry(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_REGISTRY_CANDIDATE).Insert(row).AsNonQuery() > 0;
        }

        public bool DeletePotentialRegistry(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_REGISTRY_CANDIDATE).Delete(row).AsNonQuery() > 0;
        }
        
        public bool InsertImmobilizationSite(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_IMMOB_SITE).Insert(row).AsNonQuery() > 0;
        }

        public bool DeleteImmobilizationSite(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_IMMOB_SITE).Delete(row).AsNonQuery() > 0;
        }

        public bool InsertImmobilizationAssessment(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_IMMOB_ASSESSMENT).Insert(row).AsNonQuery() > 0;
        }

        public bool DeleteImmobilizationAssessment(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_IMMOB_ASSESSMENT).Delete(row).AsNonQuery() > 0;
        }

        public bool InsertWoundCareSite(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_WOUNDCARE_SITE).Insert(row).AsNonQuery() > 0;
        }

        public bool DeleteWoundCareSite(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_WOUNDCARE_SITE).Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Pain quality row plus three editing keys: two flags starting false and an empty comment
        /// string. The keys are added whether the row was found or blank, so the caller never has
        /// to test for them.
        /// </summary>
        public TableRow GetEditablePainQuality(decimal? eventId, decimal? pridObject)
        {
            TableRow row = null;

            if (eventId != null && pridObject != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PAIN_QUALITY)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            row = row ?? DataContext.Current.Query(TableStringDeclarations.PR_PAIN_QUALITY).SelectAllColumns().EmptyRow();
            row.Add("CANCOMMENTOVERWRITEVISIBLE", false);
            row.Add("ISCOMMENTOVERWRITE", false);
            row.Add("COMMENTSTRING", string.Empty);

            return row;
        }

        /// <summary>
        /// Reads only the listed intubation columns. The blank-row fallback is built from the same
        /// list, so found and blank rows have the same shape.
        /// </summary>
        public TableRow GetEditableIntubation(decimal? eventId, decimal? prId)
        {
            TableRow row = null;
            // PRID, EVENTID and SQL_PR_PROC_INTUBATION_ID are in the list, so a found row carries
            // its ids along with the edited columns.
            string[] selectedColumns = new string[]{ColumnStringDeclarations.MALLAMPATI, ColumnStringDeclarations.SELLICK_MANUEVER, ColumnStringDeclarations.LARYNGOSCOPIC, ColumnStringDeclarations.STYLET, ColumnStringDeclarations.CUFF_FILL, ColumnStringDeclarations.CUFF_FILL_QUANTITY, ColumnStringDeclarations.LARYNGOSCOPIC_BLADE, ColumnStringDeclarations.PRID, ColumnStringDeclarations.EVENTID, ColumnStringDeclarations.SQL_PR_PROC_INTUBATION_ID};
            if (eventId != null && prId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PROC_INTUBATION)
                        .Select(selectedColumns)
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prId.Value,
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_INTUBATION)
                    .Select(selectedColumns)
                    .EmptyRow();
            }
            return row;
        }


        /// <summary>
        /// Decision entry with Id 1 for the event and provider record, or a blank row.
        /// </summary>
        public TableRow GetEditableDECToManage(decimal? eventId, decimal? prId)
        {
            TableRow row = null;

            if (eventId != null && prId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PROC_DECISION)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prId.Value,
                            Id = 1
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_DECISION)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Same table and filter as GetEditableDECToManage, but with Id 2.
        /// </summary>
        public TableRow GetEditableAbaondoned(decimal? eventId, decimal? prId)
        {
            TableRow row = null;

            if (eventId != null && prId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PROC_DECISION)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prId.Value,
                            Id = 2
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_PROC_DECISION)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// First row of CMDFAC_PAIN_QUALITY_LABELS with no filter, or a blank row when the table is
        /// empty.
        /// </summary>
        public TableRow GetPainQualityLabels()
        {
            TableRow row = null;
            row = DataContext
                        .Current
                        .Query(TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS)
                        .SelectAllColumns()
                        .AsRows()
                        .FirstOrDefault();
            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Deletes from PR_PROCEDURES, the same table GetEditableProcedures reads.
        /// </summary>
        public bool DeleteMedications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PROCEDURES).Delete(row).AsNonQuery() > 0;
        }


        /// <summary>
        /// Deletes from PR_NEGATIVE and returns true when at least one row was removed.
        /// </summary>
        public bool DeletePertinentMedications(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_NEGATIVE).Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Pass-through to the gateway with the drop-down number.
        /// </summary>
        public IEnumerable<LookupValue> GetPainQualityLookup(decimal dropDownNumber)
        {
            return vitalGateway.GetPainQualityLookup(dropDownNumber);
        }

        /// <summary>
        /// The gateway does the deletion; its return value is passed back unchanged.
        /// </summary>
        public bool DeleteScaleId(decimal? prid, decimal? IdentityColumn)
        {
            return vitalGateway.DeleteScaleId(prid, IdentityColumn);
        }

        /// <summary>
        /// IABP maintenance row by provider record and sequence, or a blank row. The nullable
        /// sequence goes into the filter as is, while prid goes through Value after the null check.
        /// </summary>
        public TableRow GetEditableIabpMaintenance(decimal? prid, decimal? sequenceId)
        {
            TableRow row = null;

            if (prid != null && sequenceId != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_IABP)
                        .SelectAllColumns()
                        .Where(new
                        {
                            Prid = prid.Value,
                            Sequence = sequenceId
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_IABP)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Sequence values come from the gateway; this layer adds nothing.
        /// </summary>
        public decimal? GetCriticalCareSequence(decimal? prid)
        {
            return vitalGateway.GetCriticalCareSequence(prid);
        }

        public decimal? GetBloodAdminSequence(decimal? prid, decimal? pta)
        {
            return vitalGateway.GetBloodAdminSequence(prid,pta);
        }


        /// <summary>
        /// The procedure name and all nine field strings go to the gateway unchanged.
        /// </summary>
        public decimal? GetNEMSIS3ProcedureCode(string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9)
        {
            return vitalGateway.GetNEMSIS3ProcedureCode(Procedure, Field1, Field2, Field3, Field4, Field5, Field6, Field7, Field8, Field9);
        }

        public DataTable GetNEMSIS3ProcedureCodeSearch(string Command, string Procedure, string Field1, string Field2, string Field3, string Field4, string Field5, string Field6, string Field7, string Field8, string Field9)
        {
            return vitalGateway.GetNEMSIS3ProcedureCodeSearch(Command, Procedure, Field1, Field2, Field3, Field4, Field5, Field6, Field7, Field8, Field9);
        }

        /// <summary>
        /// Safety brief row, or a blank row when either id is null or nothing matches.
        /// </summary>
        public TableRow GetEditableSafetyBrief(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_SAFETYBRIEF)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_SAFETYBRIEF)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// Returns every matching PR_JC_TIMEOUT row as a DataTable rather than a single row. Both
        /// ids are required.
        /// </summary>
        public DataTable GetEditableJCTimeOut(decimal? eventId, decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_JC_TIMEOUT).SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value
                        })
                        .AsTable();
        }

        /// <summary>
        /// Single-row form of the JC time-out read: the first match or a blank row. Callers get the
        /// table's columns even when nothing is stored.
        /// </summary>
        public TableRow GetJCTimeOutSchema(decimal? eventId, decimal? prid)
        {
            TableRow row = null;

            if (eventId != null && prid != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_JC_TIMEOUT)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = prid.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            if (row == null)
            {
                return DataContext
                    .Current
                    .Query(TableStringDeclarations.PR_JC_TIMEOUT)
                    .SelectAllColumns()
                    .EmptyRow();
            }
            return row;
        }

        /// <summary>
        /// The gateway methods from here to GetEditablePainScale are passed through unchanged.
        /// </summary>
        public IEnumerable<LookupValue> GetCriticalCareStaffAction(decimal? prid)
        {
            return vitalGateway.GetCriticalCareStaffAction(prid);
        }

        public IEnumerable<LookupValue> GetCriticalCareAction()
        {
            return vitalGateway.GetCriticalCareAction();
        }

        public IEnumerable<LookupValue> GetProcedures(decimal prid, bool isHideByStaff)
        {
            return vitalGateway.GetProcedures(prid, isHideByStaff);
        }

        public IEnumerable<LookupValue> GetAssessedBy(decimal? prid)
        {
            return vitalGateway.GetAssessedBy(prid);
        }

        public IEnumerable<LookupValue> GetProcedureCrewId(decimal? prid)
        {
            return vitalGateway.GetProcedureCrewId(prid);
        }

        public IEnumerable<LookupValue> GetProcedureRationaleId(string cmdfacId)
        {
            return vitalGateway.GetProcedureRationaleId(cmdfacId);
        }

        public DataTable GetEventIDFromProcedures(string procedureName, DateTime dt, decimal? prid)
        {
            return vitalGateway.GetEventIDFromProcedures(procedureName, dt, prid);
        }

        /// <summary>
        /// Table form of the pain scale read, done through the gateway. The two-argument overload
        /// further down reads PR_PAINSCALE directly and returns one row.
        /// </summary>
        public DataTable GetEditablePainScale(decimal? eventId, decimal? pridObject, string FieldCriteria, decimal? ScaleId)
        {
            return vitalGateway.GetEditablePainScale(eventId, pridObject ,FieldCriteria ,ScaleId);
        }

        /// <summary>
        /// Generic reader: every row of tableName matching the criteria dictionary.
        /// </summary>
        public DataTable GetDataTable(string tableName, Dictionary<string, dynamic> criteria)
        {
            return DataContext
                    .Current
                    .Query(tableName)
                    .SelectAllColumns()
                    .Where(criteria)
                    .AsTable();
        }

        /// <summary>
        /// A null column list gives a blank row with every column; otherwise only the named columns
        /// are included.
        /// </summary>
        public TableRow GetBlankTableRow(string tableName, string[] columns)
        {
            if (columns == null)
            {
              return DataContext
                         .Current
                         .Query(tableName)
                         .SelectAllColumns()
                         .EmptyRow();
            }

            return DataContext
                    .Current
                    .Query(tableName)
                    .Select(columns)
                    .EmptyRow();
                    
        }

        /// <summary>
        /// Pass-through that returns the gateway's text for the given code.
        /// </summary>
        public string GetNemsis3ProcedureCodeText(decimal Nemsis3Code)
        {
            return vitalGateway.GetNemsis3ProcedureCodeText(Nemsis3Code);
        }

        /// <summary>
        /// Pain scale row with an empty COMMENTSTRING key added, whether the row was found or
        /// blank.
        /// </summary>
        public TableRow GetEditablePainScale(decimal? eventId, decimal? pridObject)
        {
            TableRow row = null;

            if (eventId != null && pridObject != null)
            {
                row = DataContext
                        .Current
                        .Query(TableStringDeclarations.PR_PAINSCALE)
                        .SelectAllColumns()
                        .Where(new
                        {
                            EventId = eventId.Value,
                            Prid = pridObject.Value
                        })
                        .AsRows()
                        .FirstOrDefault();
            }

            row = row ?? DataContext.Current.Query(TableStringDeclarations.PR_PAINSCALE).SelectAllColumns().EmptyRow();
            row.Add("COMMENTSTRING", string.Empty);

            return row;
        }

        /// <summary>
        /// Generic single-row reader. It filters by criteria when there are keys, otherwise takes
        /// the first row of the whole table, and falls back to a blank row. criteria must not be
        /// null, since Keys is read first.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, dynamic> criteria)
        {
            TableRow row;
            // An empty dictionary skips the where clause, so with no criteria the result is
            // whichever row comes first.
            if (criteria.Keys.Count > 0)
            {
                row = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault();
            }
            else
            {
                row = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
            }

            if (row != null)
            {
                return row;
            }
            return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// The pertinent procedure and medication reads below are handled wholly by the gateway.
        /// </summary>
        public DataTable GetPertinentProcedureRecord(decimal? prid, decimal? eventId)
        {
            return vitalGateway.GetPertinentProcedureRecord(prid, eventId);
        }

        public DataTable GetPertinentProcedureRecordFromTable()
        {
            return vitalGateway.GetPertinentProcedureRecordFromTable();
        }

        public DataTable GetPertinetMedicationID(decimal? eventId, decimal? prid)
        {
            return vitalGateway.GetPertinetMedicationID(eventId, prid);
        }

        #endregion
    }
}
