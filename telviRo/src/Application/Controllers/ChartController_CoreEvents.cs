/*
 * Persists edited chart rows by routing each one on its table name to a save path, and keeps the
 * hospital procedure selections in step with the rows stored for them. SaveTableRowThread is the
 * entry point. It stamps the patient id through CheckPTID, then either saves the row held in
 * Tables through ChartService or handles assessment selections and crew specially: for those it
 * compares the edited values with what is stored and issues only the inserts and updates that are
 * needed. State is shared through the Tables dictionary, the cached allPrAssessSelectData,
 * chartCrewList and pageGroups. The procedure methods read and write PR_HOSP_UPDATE_PROCEDURES
 * directly through DataContext, and SaveProcedures reuses that table's row in Tables as a scratch
 * record for every delete and insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.Controllers
{
    public partial class ChartController
    {

        #region Thread controle

        /// <summary>
        /// Entry point for saving one edited row. The argument must be a TableRow, since the cast
        /// result is used without a null check. The row passed in picks the branch, but most
        /// branches save the row held in Tables under the table's name rather than the argument
        /// itself.
        /// </summary>
        private void SaveTableRowThread(object row)
        {
            // Saves run one at a time, under the lock shared with SaveDataTableThread, and nothing
            // runs while the chart is uploading. A call raised while another save is running waits
            // for it and then saves.
            lock (saveLock)
            {
            // While an upload is in progress the call returns without saving and nothing is
            // queued, so the edit is written only if a later save runs.
            if (!FenveVoContext.Current.IsChartUploading)
            {
                var r = row as TableRow;
                // CheckPTID is keyed on the alias, not on TableName. It writes the chart's PTID
                // into the row before any branch reads it.
                r=CheckPTID(r.TableAliasName, r);
                var tabName = r.TableName;
                var identCol = r.IdentityColumn;

                // For PR_NABC, semicolons in CV_ART become commas, so "a;b" is stored as "a,b".
                // The row then reaches the generic save at the end of the chain.
                if (tabName.Equals(TableStringDeclarations.PR_NABC))
                {
                    r["CV_ART"] = r["CV_ART"].ToSafeString().Replace(";", ",");
                }
                // On page group "11", the current VALUENEUROLOGICAL and VALUEMENTAL entries are
                // passed to SavePRAssess, and ChartService never saves this row itself.
                if (r.TableName.ToSafeString() == TableStringDeclarations.PR_ASSESS_SELECT && pageGroups == "11")
                {
                    // Stored selections are loaded only while allPrAssessSelectData is null, so
                    // the OLDVALUE columns are filled once and later saves on this page reuse the
                    // cached table. The branch for other page groups reassigns this field on each
                    // call.
                    if (Tables.ContainsKey(TableStringDeclarations.PR_ASSESS_SELECT) && allPrAssessSelectData==null)
                    {
                        allPrAssessSelectData=ChartService.GetDataTable(TableStringDeclarations.PR_ASSESS_SELECT,
                                                  new Dictionary<string, object>()
                                                      {
                                                          {ColumnStringDeclarations.PRID, ChartDetails.PRID}
                                                      });

                        string mental = string.Empty;
                        string neurological = string.Empty;

                        // Stored rows are folded into one semicolon-terminated string per type.
                        // Rows (MENTAL, A), (NEURO, B), (MENTAL, C) give mental "A;C;" and
                        // neurological "B;". TYPE is upper-cased before the comparison, and rows
                        // of any other type are ignored.
                        allPrAssessSelectData.Rows.Cast<DataRow>().ForEach(dataRow =>
                                                    {
                                                        if (dataRow["TYPE"].ToSafeString().ToUpper() == StringDeclarations.MENTAL)
                                                        {
                                                            mental = mental + dataRow["VALUE"].ToSafeString() + ";";
                                                        }
                                                        if (dataRow["TYPE"].ToSafeString().ToUpper() == StringDeclarations.NEURO)
                                                        {
                                                            neurological = neurological + dataRow["VALUE"].ToSafeString() + ";";

                                                        }
                                                    }); 
                        // The old values are kept on the row in Tables next to the new ones; this
                        // method never reads them back.
                        Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.OLDVALUEMENTAL] = mental;
                        Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.OLDVALUENEUROLOGICAL] = neurological;
                    }

                    string neurologicalValue = Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.VALUENEUROLOGICAL].ToSafeString();
                    string mentalValue = Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.VALUEMENTAL].ToSafeString();
                    
                    // Both types are passed on even when blank, unlike the branch below, which
                    // skips a blank value.
                    SavePRAssess(neurologicalValue, StringDeclarations.NEURO);
                    SavePRAssess(mentalValue, StringDeclarations.MENTAL);
                }
                else if (r.TableName.ToSafeString() == TableStringDeclarations.PR_ASSESS_SELECT)
                {
                    // Outside page group "11", selections are saved only for a partial chart, and
                    // a full chart saves nothing for this table here. The stored selections are
                    // reloaded on every call, and the OLDVALUE columns are not refreshed.
                    if (!ViewModel.IsFullChart)
                    {
                        allPrAssessSelectData = ChartService.GetDataTable(TableStringDeclarations.PR_ASSESS_SELECT,
                                                  new Dictionary<string, object>()
                                                      {
                                                          {ColumnStringDeclarations.PRID, ChartDetails.PRID}
                                                      });

                        string neurologicalValue = Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.VALUENEUROLOGICAL].ToSafeString();
                        if (!string.IsNullOrWhiteSpace(neurologicalValue))
                        {
                            SavePRAssess(neurologicalValue, StringDeclarations.NEURO);
                        }
                        string mentalValue = Tables[TableStringDeclarations.PR_ASSESS_SELECT][ColumnStringDeclarations.VALUEMENTAL].ToSafeString();
                        if (!string.IsNullOrWhiteSpace(mentalValue))
                        {
                            SavePRAssess(mentalValue, StringDeclarations.MENTAL);
                        }
                    }
                }
                else if (r.TableName.ToSafeString() == TableStringDeclarations.PR_ASSESS)
                {
                    // PR_ASSESS is written only on page group "11". On any other page group the
                    // call does nothing for it.
                    if (pageGroups == "11")
                    {
                        ChartService.SaveTableRow(Tables[tabName], tabName, identCol, string.Empty);
                    }
                }
                else if (r.TableName.ToSafeString() == TableStringDeclarations.PR_PAYMENT)
                {
                    // The chart's PRID is stamped on the payment row first, so the save carries
                    // the current chart's id.
                    Tables[tabName][ColumnStringDeclarations.PRID] = ChartDetails.PRID;
                    ChartService.SaveTableRow(Tables[tabName], tabName, identCol, string.Empty);
                }
                else if (r.TableName.ToSafeString() == TableStringDeclarations.PR_CREW && pageGroups == "11")
                {

                    // The slot flags below come from chartCrewList as it stands after this call.
                    // The same list also decides update versus insert in every check that follows.
                    GetCrew();

                    // Pn and Sn tell whether stored crew slot n (1 to 4) is at level P or S. At
                    // most one flag of each pair is true.
                    bool P1 = false;
                    bool P2 = false;
                    bool S1 = false;
                    bool S2 = false;
                    bool P3 = false, P4 = false, S3 = false, S4 = false;
                    

                    if (chartCrewList.Count > 0)
                    {
                        foreach (Crew c in chartCrewList)
                        {
                            if (c.Id == 1)
                            {
                                // Levels compare case-insensitively, so "p" counts as P. An entry
                                // with any other level leaves both flags as they were. A later
                                // entry for the same Id overrides an earlier one, and Ids outside
                                // 1 to 4 are ignored.
                                if (c.PS.ToSafeString().ToUpper() == "P")
                                {
                                    P1 = true;
                                    S1 = false;
                                }
                                else if (c.PS.ToSafeString().ToUpper() == "S")
                                {
                                    S1 = true;
                                    P1 = false;
                                }
                            }
                            else if (c.Id == 2)
                            {
                                if (c.PS.ToSafeString().ToUpper() == "P")
                                {
                                    P2 = true;
                                    S2 = false;
                                }
                                else if (c.PS.ToSafeString().ToUpper() == "S")
                                {
                                    S2 = true;
                                    P2 = false;
                                }
                            }
                            else if (c.Id == 3)
                            {
                                if (c.PS.ToSafeString().ToUpper() == "P")
                                {
                                    P3 = true;
                                   S3 = false;
                                }
                                else if (c.PS.ToSafeString().ToUpper() == "S")
                                {
                                    S3 = true;
                                    P3 = false;
                                }
                            }
                                
                            
                            else if (c.Id == 4)
                            {
                                if (c.PS.ToSafeString().ToUpper() == "P")
                                {
                                    P4 = true;
                                    S4 = false;
                                }
                                else if (c.PS.ToSafeString().ToUpper() == "S")
                                {
                                    S4 = true;
                                    P4 = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With an empty list all flags are false, so every checked box below
                        // differs from its flag and leads to an insert.
                        P1 = false;
                        P2 = false;
                        S1 = false;
                        S2 = false;
                        P3 = false;
                        P4 = false;
                        S3 = false;
                        S4 = false;
                    }

                    // Convert.ToBoolean turns a null value into false and parses "True" or "False"
                    // text without regard to case. Text of any other form throws FormatException,
                    // which releases the lock and ends the save.
                    var P1Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW1PRECEPTOR"));
                    var P2Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW2PRECEPTOR"));
                    var S1Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW1STUDENT"));
                    var S2Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW2STUDENT"));
                    var P3Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW3PRECEPTOR"));
                    var P4Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW4PRECEPTOR"));
                    var S3Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW3STUDENT"));
                    var S4Checkbox = Convert.ToBoolean(r.Value("ISCHECKEDCREW4STUDENT"));

                    // A write happens only when the stored level and the checkbox differ. An
                    // existing slot is updated and a missing one is inserted. The level written
                    // is the checked box's, and is cleared when neither box is checked.
                    if (P1 != P1Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 1).Count() > 0)
                        {
                            // Example: when P1Checkbox is true the level is "P", whatever
                            // S1Checkbox holds. When only S1Checkbox is true it is "S", and when
                            // both are false it is empty.
                            crewService.UpdateCrewLevel(P1Checkbox ? "P" : S1Checkbox ? "S" : string.Empty, 1, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P1Checkbox ? "P" : S1Checkbox ? "S" : string.Empty, 1, ChartDetails.PRID);
                        }
                    }

                    // This runs after the preceptor check, using the same list loaded before both
                    // writes. If both P1 and S1 differ, the slot gets the same level twice. When
                    // slot 1 is not in the list, it is also inserted twice.
                    if (S1 != S1Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 1).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P1Checkbox ? "P" : S1Checkbox ? "S" : string.Empty, 1, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P1Checkbox ? "P" : S1Checkbox ? "S" : string.Empty, 1, ChartDetails.PRID);
                        }
                    }

                    // Slots 2 to 4 follow the slot 1 pattern, each pair checked against its own
                    // flags and its own Id in the list.
                    if (P2 != P2Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 2).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P2Checkbox ? "P" : S2Checkbox ? "S" : string.Empty, 2, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P2Checkbox ? "P" : S2Checkbox ? "S" : string.Empty, 2, ChartDetails.PRID);
                        }
                    }

                    if (S2 != S2Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 2).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P2Checkbox ? "P" : S2Checkbox ? "S" : string.Empty, 2, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P2Checkbox ? "P" : S2Checkbox ? "S" : string.Empty, 2, ChartDetails.PRID);
                        }
                    }

                   if (P3 != P3Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 3).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P3Checkbox ? "P" : S3Checkbox ? "S" : string.Empty, 3, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P3Checkbox ? "P" : S3Checkbox ? "S" : string.Empty, 3, ChartDetails.PRID);
                        }
                    }

                    if (S3 != S3Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 3).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P3Checkbox ? "P" : S3Checkbox ? "S" : string.Empty, 3, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P3Checkbox ? "P" : S3Checkbox ? "S" : string.Empty, 3, ChartDetails.PRID);
                        }
                    }

                    if (P4 != P4Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 4).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P4Checkbox ? "P" : S4Checkbox ? "S" : string.Empty, 4, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P4Checkbox ? "P" : S4Checkbox ? "S" : string.Empty, 4, ChartDetails.PRID);
                        }
                    }

                    if (S4 != S4Checkbox)
                    {
                        if (chartCrewList.Where(c => c.Id == 4).Count() > 0)
                        {
                            crewService.UpdateCrewLevel(P4Checkbox ? "P" : S4Checkbox ? "S" : string.Empty, 4, ChartDetails.PRID);
                        }
                        else
                        {
                            crewService.InsertCrewLevel(P4Checkbox ? "P" : S4Checkbox ? "S" : string.Empty, 4, ChartDetails.PRID);
                        }
                    }
                    // A blank role selection counts as "0", so blank and "0" are the same value in
                    // the comparison below. Example: a blank SELECTEDCREW1ROLE with a stored role
                    // of "0" writes nothing.
                    var role1 = (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW1ROLE].ToSafeString())) ? Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW1ROLE].ToSafeString() : "0";
                    var role2 = (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW2ROLE].ToSafeString())) ? Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW2ROLE].ToSafeString() : "0";
                    var role3 = (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW3ROLE].ToSafeString())) ? Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW3ROLE].ToSafeString() : "0";
                    var role4 = (!string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW4ROLE].ToSafeString())) ? Tables[TableStringDeclarations.PR_CREW][ColumnStringDeclarations.SELECTEDCREW4ROLE].ToSafeString() : "0";

                    // The stored role is taken from the first list entry with that Id and
                    // converted by ToSafeString before the comparison.
                    var crew1Role = chartCrewList.Where(id => id.Id == 1).Select(role => role.Role).FirstOrDefault().ToSafeString();
                    var crew2Role = chartCrewList.Where(id => id.Id == 2).Select(role => role.Role).FirstOrDefault().ToSafeString();
                    var crew3Role = chartCrewList.Where(id => id.Id == 3).Select(role => role.Role).FirstOrDefault().ToSafeString();
                    var crew4Role = chartCrewList.Where(id => id.Id == 4).Select(role => role.Role).FirstOrDefault().ToSafeString();

                       // A role is written only when it differs from the stored one. It is
                       // inserted when the slot is absent from chartCrewList and updated
                       // otherwise: the same rule as the level block, with the test in the
                       // opposite order.
                       if (crew1Role != role1)
                        {
                            if (chartCrewList.Where(id => id.Id == 1).Count() == 0)
                            {
                                crewService.InsertCrewRole(role1, 1, ChartDetails.PRID);
                            }
                            else
                            {
                                crewService.UpdateCrewRole(role1, 1, ChartDetails.PRID);
                            }
                        }

                        if(crew2Role != role2)
                        {
                            if (chartCrewList.Where(id => id.Id == 2).Count() == 0)
                            {
                                crewService.InsertCrewRole(role2, 2, ChartDetails.PRID);
                            }
                            else
                            {
                                crewService.UpdateCrewRole(role2, 2, ChartDetails.PRID);
                            }
                        }

                        if( crew3Role != role3)
                        {
                            if (chartCrewList.Where(id => id.Id == 3).Count() == 0)
                            {
                                crewService.InsertCrewRole(role3, 3, ChartDetails.PRID);
                            }
                            else
                            {
                                crewService.UpdateCrewRole(role3, 3, ChartDetails.PRID);
                            }
                        }

                        if(crew4Role != role4)
                        {
                            if (chartCrewList.Where(id => id.Id == 4).Count() == 0)
                            {
                                crewService.InsertCrewRole(role4, 4, ChartDetails.PRID);
                            }
                            else
                            {
                                crewService.UpdateCrewRole(role4, 4, ChartDetails.PRID);
                            }
                        }
                    
                }

                else if (tabName.ToUpper() == "PR_PRIOR_MEDS")
                {
                    var PRID_ORIGVALUE = r.GetOriginalValue("PRID").ToSafeString();
                    var PRID = r.Value("PRID").ToSafeString();
                    // Stored medication rows are looked up by the chart's PRID and this row's
                    // MEDSEQ to decide which identity the save carries.
                    chkPRIDInPR_PRIOR_MEDS = ChartService.GetDataTable(TableStringDeclarations.PR_PRIOR_MEDS, new Dictionary<string, object>()
                                                                                                                    {
                                                                                                                        { ColumnStringDeclarations.PRID, ChartDetails.PRID },
                                                                                                                        { ColumnStringDeclarations.MEDSEQ, r.Value("MEDSEQ")}
                                                                                                                    });

                    // When no stored row matches, the identity column is cleared so the row is
                    // saved without one. Otherwise it takes SQL_PR_PRIOR_MEDS_ID from the matches.
                    // With several matches the last one read wins, because each pass overwrites
                    // the same column.
                    if (chkPRIDInPR_PRIOR_MEDS != null && chkPRIDInPR_PRIOR_MEDS.Rows.Count == 0)
                    {
                        Tables[TableStringDeclarations.PR_PRIOR_MEDS][ColumnStringDeclarations.SQL_PR_PRIOR_MEDS_ID] = null;
                    }
                    else
                    {
                        chkPRIDInPR_PRIOR_MEDS.Rows.Cast<DataRow>().ForEach(dataRow =>
                                                                                {
                                                                                    Tables[TableStringDeclarations.PR_PRIOR_MEDS][ColumnStringDeclarations.SQL_PR_PRIOR_MEDS_ID] = dataRow["SQL_PR_PRIOR_MEDS_ID"].ToSafeString();
                                                                                });
                    }
                    ChartService.SaveTableRow(Tables[tabName], tabName, identCol, string.Empty);
                }
                else if ((r.TableAliasName == "PR_ADDRESSREC") || (r.TableAliasName == "PR_ADDRESSREF"))
                {
                    // The two address aliases are separate entries in Tables. The row is therefore
                    // fetched by its alias but saved under the row's TableName.
                    ChartService.SaveTableRow(Tables[r.TableAliasName], tabName, identCol, string.Empty);
                }
                
                else
                {
                    // Every other table saves the row held in Tables under its TableName, with an
                    // empty final argument, the same call the simple branches above make.
                    ChartService.SaveTableRow(Tables[tabName], tabName, identCol, string.Empty);
                }
            }
            }
        }

        #endregion

        /// <summary>
        /// The switch matches the name passed in exactly and is case-sensitive. For each listed
        /// table the row's PTID is set to the chart's PTID. The same instance is changed in place
        /// and returned, so the caller's reassignment keeps the same object, and unlisted names
        /// pass through untouched.
        /// </summary>
        public TableRow CheckPTID(string TableName, TableRow row)
        {
            var newRow = row;
            switch (TableName)
            {
                case "PT_IMMUNE":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                case "PT_BILLING":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                case "PT_NPP":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                    case "PR_PT_EMPLOYER":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                case "PT_MEDS":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                    case "PT_MEDDETAILS":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                    case "PT_RELATIVES":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                    case "PT_MAIN":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                    case "PR_DNR":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                case "PR_PTRACE":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;
                case "PR_PT_PMHX_OBTAINED_FROM":
                    newRow["PTID"] = ChartDetails.PTID;
                    break;

            }

            return newRow;
        }

        #region Treatment procedures
        /// <summary>
        /// Joins the IDs of the chart's stored type "E" procedures, each followed by
        /// StringDelimiter. IDs 5 and 9 give "5", delimiter, "9", delimiter, and no rows give an
        /// empty string. SaveProcedures writes this string back after it syncs.
        /// </summary>
        protected override string GetAllProcedures()
        {
            using (new Tracer("FollowupController-GetAllProcedures"))
            {
                var allHospitalProcedures = new System.Text.StringBuilder();
                foreach (DataRow r in GetProcedures(ChartDetails.PRID, "E").Rows)
                {
                    allHospitalProcedures.Append(r[ColumnStringDeclarations.ID].ToSafeString());
                    allHospitalProcedures.Append(StringDeclarations.StringDelimiter);
                }

                return allHospitalProcedures.ToString();
            }
        }

        /// <summary>
        /// Same join as GetAllProcedures but over type "H" rows, which SaveProcedures never inserts
        /// or deletes.
        /// </summary>
        protected override string GetAllHospitalProcedures()
        {
            using (new Tracer("FollowupController-GetAllHospitalProcedures"))
            {

                var allHospitalProcedures = new System.Text.StringBuilder();
                foreach (DataRow r in GetProcedures(ChartDetails.PRID, "H").Rows)
                {
                    allHospitalProcedures.Append(r[ColumnStringDeclarations.ID].ToSafeString());
                    allHospitalProcedures.Append(StringDeclarations.StringDelimiter);
                }

                return allHospitalProcedures.ToString();
            }
        }

        /// <summary>
        /// Returns true when the insert affected at least one row; a count of zero gives false.
        /// </summary>
        public bool InsertProcedure(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES).Insert(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Returns true when at least one row was deleted.
        /// </summary>
        public bool DeleteProcedure(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES).Delete(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Reads all columns of PR_HOSP_UPDATE_PROCEDURES for one chart and one type. prid must
        /// hold a value, because reading Value on an empty nullable throws
        /// InvalidOperationException.
        /// </summary>
        public DataTable GetProcedures(decimal? prid,string type)
        {

            return DataContext.Current.Query(TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES).SelectAllColumns().Where(new { PRID = prid.Value, TYPE = type }).AsTable();
        }


        /// <summary>
        /// Makes the stored type "E" procedures match the delimited selection in
        /// SELECTED_HOSP_PROCEDURE_VALUE, then writes the resulting ID list to the row's ID column.
        /// Example: stored IDs 1 and 2 with a selection of "2", delimiter, "3" deletes 1, inserts 3
        /// and leaves 2.
        /// </summary>
        private void SaveProcedures()
        {
            // Change notifications on the row are held off while it serves as a scratch record for
            // each delete and insert, and are turned back on at the end.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES].IsStopRaiseChange = true;
            var allProcedures = GetProcedures(ChartDetails.PRID,"E");
            // Empty entries are dropped, so a trailing delimiter adds no ID. A blank selection
            // yields no IDs, and every stored E procedure is then deleted.
            var procedures = Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE].ToSafeString().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // PRID is set once here and stays on the scratch row for every delete and insert
            // below.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.PRID] = ChartDetails.PRID;

            // Stored rows whose ID is not selected are deleted one at a time, with the scratch row
            // carrying that row's identity and ID.
            allProcedures.Rows.Cast<DataRow>().ForEach(r =>
            {
                if (procedures.Count(n => n == r[ColumnStringDeclarations.ID].ToSafeString()) == 0 && r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID]!=null)
                {
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID] =r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID];
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                    DeleteProcedure(Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES]);
                }
            });

            // Selected IDs not found among the rows loaded before the deletes are inserted with a
            // cleared identity and TYPE "E".
            procedures.ForEach(v =>
            {
                if (allProcedures.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                {
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID] = v;
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID] = null;
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.TYPE] = "E";

                    InsertProcedure(Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES]);
                }
            });

            // The stored list is read again after the writes. GetAllProcedures rebuilds the ID
            // column from the database rather than from the selection, so the order is the
            // query's.
            allProcedures = GetProcedures(ChartDetails.PRID,"E");
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID] = GetAllProcedures();

            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES].IsStopRaiseChange = false;

        }

        #endregion

    }
}
