/*
 * Copies a patient record, received as a DataSet of tables, into the local SQL Server Compact
 * database under one local PRID. The constructor opens the connection and copies the incoming
 * DataSet, and SetPRID must be called before ProcessPatientImport because GetPRID throws on zero.
 * ProcessPatientImport sends each incoming table through an import method that loads the matching
 * local rows, overwrites or replaces them in memory, and adds the result to newPatientInfo. Tables
 * it handles by name are removed from the working copy, so its final loop only picks up the rest.
 * CommitChanges then writes every staged table back, and pr_main is updated with the new PTID and
 * the subscriber flag.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using System.Configuration;

namespace meldaRel
{
    public class PatientImportHandler
    {
        private SqlCeConnection objCeConn = null;
        private DataSet webDS = null;
        private UInt64 newPTID = 0;
        private int patientPrid = 0;
        /// <summary>
        /// Matches column names made of "SQL", then letters or underscores, then "ID". Matching
        /// columns get fresh numbers from GetNextIdentity instead of the web values.
        /// </summary>
        private Regex identityRegex = new Regex("SQL[A-Za-z_]+ID"); //if a column contains this regex then it is an identity column.
        /// <summary>
        /// Staging set. Each import method adds one table here, storing in
        /// ExtendedProperties["SQL"] the query it was filled from, so CommitChanges can rebuild an
        /// adapter. Staged table names must be unique, because DataSet.Tables.Add throws on a
        /// duplicate name.
        /// </summary>
        private DataSet newPatientInfo = new DataSet();
        /// <summary>
        /// Set once in the constructor. When true, PR_PTMAIN and PR_PTRELATIVES are used; when
        /// false, PT_MAIN and PT_RELATIVES are used.
        /// </summary>
        private bool PR_PTMAIN_ACTIVE = false;

        /// <summary>
        /// The caller's DataSet is copied, so the tables removed during import leave it unchanged.
        /// </summary>
        public PatientImportHandler(SqlCeConnection mConn, DataSet mDS, String DLLversion)
        {
            objCeConn = mConn;
            if (objCeConn.State != ConnectionState.Open)
            {
                objCeConn.Open();
            }
            webDS = mDS.Copy();

            Version ver = Assembly.GetEntryAssembly().GetName().Version;

            if (ConfigurationManager.AppSettings["PR_PTMAIN_VERSION"] != null && ver.CompareTo(new Version(ConfigurationManager.AppSettings["PR_PTMAIN_VERSION"].ToString())) >= 0)
                PR_PTMAIN_ACTIVE = true;
        }

        public void SetPRID(int prid)
        {
            patientPrid = prid;
        }

        /// <summary>
        /// Zero means no provider has been set, so the method throws rather than import rows under
        /// PRID 0.
        /// </summary>
        public int GetPRID()
        {
            if (patientPrid == 0)
                throw new ComConfigurationException("Patient PRID is zero");
            return patientPrid;
        }

        /// <summary>
        /// The ptid argument filters and fills the child tables, while newPTID is read from the
        /// first PT_MAIN row. Returns true on success. Any failure is rethrown with the last step
        /// label and the XML of everything staged so far.
        /// </summary>
        public bool ProcessPatientImport(int ptid, int isSubscriber)
        {
            // Label of the step reached, appended to the exception message in the catch block.
            String lastStatement = "";
            try
            {
                List<String> cols = new List<String>();

                bool relativeMain = false;
                bool relativeSubscriber = false;

                // Read first, so a missing PRID fails before any table is touched.
                int prid = GetPRID();

                // Throws when PT_MAIN is absent or empty, and also when PTID is not a non-negative
                // integer. The catch block wraps the error.
                newPTID = Convert.ToUInt64(webDS.Tables["PT_MAIN"].Rows[0]["PTID"].ToString());
                lastStatement = "convert ptid";

                /*
                 * Patient Main
                 */

                if (PR_PTMAIN_ACTIVE)
                    ImportPRPTMain();
                else
                    ImportPTMain();
                // Removed so the catch-all loop at the end does not import PT_MAIN a second time.
                webDS.Tables.Remove("PT_MAIN");

                // Both flags are taken before any table is removed. A table that is present but
                // empty sets neither flag.
                if (webDS.Tables.Contains("PT_RELATIVES") && webDS.Tables["PT_RELATIVES"].Rows.Count > 0)
                    relativeMain = true;
                if (webDS.Tables.Contains("PT_MAIN_RELATIVES") && webDS.Tables["PT_MAIN_RELATIVES"].Rows.Count > 0)
                    relativeSubscriber = true;
 
                // In this mode PT_RELATIVES is removed only when it had rows. An empty
                // PT_RELATIVES is therefore still passed to ImportBasic by the final loop.
                if (PR_PTMAIN_ACTIVE)
                {
                    // ImportPRPTRelatives reads both tables, so it runs only when both exist.
                    if (relativeMain && webDS.Tables.Contains("PT_MAIN_RELATIVES"))
                    {
                        lastStatement = "import new pr pt relatives";
                        ImportPRPTRelatives();
                    }
                    if (relativeMain)
                        webDS.Tables.Remove("PT_RELATIVES");
                    if (webDS.Tables.Contains("PT_MAIN_RELATIVES"))
                        webDS.Tables.Remove("PT_MAIN_RELATIVES");
                }
                else
                {
                    // PT_MAIN_RELATIVES rows are upserted into PT_MAIN by PTID. After that, the
                    // PT_RELATIVES rows replace the local rows for this ptid.
                    if (relativeSubscriber)
                    {
                        lastStatement = "import relative main";
                        ImportRelativeMain();
                        webDS.Tables.Remove("PT_MAIN_RELATIVES");
                    }
                    if (relativeMain)
                    {
                        lastStatement = "import relative " + ptid;
                        // The "PT" mode with prid 0 filters local rows by ptid only, and leaves
                        // PRID as it came from the web.
                        ImportBasic("PT_RELATIVES", ptid, 0, "PT");
                        webDS.Tables.Remove("PT_RELATIVES");
                    }
                }

                /*
                 * Patient Med List
                 */
                if (webDS.Tables.Contains("PT_MEDS") && webDS.Tables["PT_MEDS"].Rows.Count > 0)
                {
                    lastStatement = "import meds";
                    // "PRPT" replaces the local rows that match both prid and ptid, and stamps
                    // this provider's PRID on every new row.
                    ImportBasic("PT_MEDS", ptid, prid, "PRPT");
                    webDS.Tables.Remove("PT_MEDS");
                }

                /*
                 * Patient Allergies
                 */

                if (webDS.Tables.Contains("PT_ALLERGIES") && webDS.Tables["PT_ALLERGIES"].Rows.Count > 0)
                {
                    lastStatement = "import allergies";
                    ImportBasic("PT_ALLERGIES", ptid, prid, "PRPT");
                    webDS.Tables.Remove("PT_ALLERGIES");
                }

                /*
                * Patient PMHX
                */

                if (webDS.Tables.Contains("PT_PMHX") && webDS.Tables["PT_PMHX"].Rows.Count > 0)
                {
                    lastStatement = "import pmhx";
                    ImportBasic("PT_PMHX", ptid, prid, "PRPT");
                    webDS.Tables.Remove("PT_PMHX");
                }

                /*
                 * Patient PMHX ICD9
                 */
                if (webDS.Tables.Contains("PT_PMHX_ICD9") && webDS.Tables["PT_PMHX_ICD9"].Rows.Count > 0)
                {
                    lastStatement = "import icd9";
                    // ICD9 rows are matched by prid alone; ptid 0 plays no part in the "PR"
                    // filter.
                    ImportBasic("PT_PMHX_ICD9", 0, prid, "PR");
                    webDS.Tables.Remove("PT_PMHX_ICD9");
                }

                /*
                 * Patient Billing
                 */
                if (webDS.Tables.Contains("PT_BILLING") && webDS.Tables["PT_BILLING"].Rows.Count > 0)
                {
                    lastStatement = "import ptbilling";
                    ImportBasic("PT_BILLING", ptid, prid, "PRPT");
                    webDS.Tables.Remove("PT_BILLING");
                }

                // Any table left over is imported with "PRPT" when it has a PRID column, and with
                // "PT" otherwise. Names already staged are skipped, so nothing is staged twice.
                foreach (DataTable dt in webDS.Tables)
                {
                    String tableName = dt.TableName;
                    if (!newPatientInfo.Tables.Contains(tableName.ToUpper()))
                    {
                        lastStatement = "import other " + tableName;
                        if (dt.Columns.Contains("PRID"))
                            ImportBasic(tableName, ptid, prid, "PRPT");
                        else
                            ImportBasic(tableName, ptid, 0, "PT");
                    }
                }

                // Commit everything
                CommitChanges();

                /*
                 * Update PRMAIN w/ new PTID
                 */
                lastStatement = "update prmain";
                // Runs after CommitChanges and links this provider's pr_main row to the imported
                // patient's PTID.
                using (SqlCeCommand cmdUpdatePrMain = new SqlCeCommand("update pr_main set ptid = " + newPTID + " where prid = " + prid, objCeConn))
                {
                    cmdUpdatePrMain.ExecuteNonQuery();
                }

                lastStatement = "update subscriber";
                // Stores the caller's subscriber flag on the same pr_main row.
                using (SqlCeCommand cmdUpdateSub = new SqlCeCommand("update pr_main set subscriber = " + isSubscriber + " WHERE prid = " + prid, objCeConn))
                {
                    cmdUpdateSub.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Every exception, including those already wrapped by the import helpers, is
                // wrapped again. The message carries the step label and the staged data as XML.
                throw new ComConfigurationException(ex.ToString() + Environment.NewLine + lastStatement + Environment.NewLine + newPatientInfo.GetXml());
            }
            return true;
        }

        /// <summary>
        /// Writes the staged tables back in the order they were added. For each one, the adapter is
        /// rebuilt from its stored query, and the rows marked Deleted, Added or Modified become
        /// DELETEs, INSERTs or UPDATEs.
        /// </summary>
        private void CommitChanges()
        {
            SqlCeCommand cmd;
            String s1 = "";
            foreach (DataTable dt in newPatientInfo.Tables)
            {
                SetIdentityInsert(dt, "ON");
                using (SqlCeDataAdapter da = new SqlCeDataAdapter(dt.ExtendedProperties["SQL"].ToString(), objCeConn))
                {
                    SqlCeCommandBuilder cb = new SqlCeCommandBuilder(da);
                    DataTable existing = new DataTable(dt.TableName);
                    da.Fill(existing);
                    existing.Merge(dt, false, MissingSchemaAction.Add);

                    // s1 keeps the latest insert text, for the error message only.
                    cmd = cb.GetInsertCommand(); s1 = cb.GetInsertCommand().CommandText;

                    try
                    {
                        // The builder's insert leaves out the identity column. So the text is
                        // rewritten to add it as the first column and the first parameter: "[T]
                        // (a, b) ... VALUES (@p1, @p2)" becomes "[T] ([SQLX_ID], a, b) ... VALUES
                        // (@SQLX_ID, @p1, @p2)". This depends on the builder's text containing "]
                        // (" and "VALUES (".
                        if (dt.ExtendedProperties.Contains("IDENTITYSET"))
                        {
                            // The builder's parameters are copied out and cleared, so they can be
                            // added to the new command.
                            SqlCeParameter[] parms = new SqlCeParameter[cmd.Parameters.Count];
                            cmd.Parameters.CopyTo(parms, 0);
                            cmd.Parameters.Clear();
                            SqlCeCommand updateWithID = new SqlCeCommand(cb.GetInsertCommand().CommandText, objCeConn);
                            String IDName = dt.ExtendedProperties["IDENTITYSET"].ToString();
                            updateWithID.CommandText = updateWithID.CommandText.Replace("] (", "] ([" + IDName + "], ");
                            updateWithID.CommandText = updateWithID.CommandText.Replace("VALUES (", "VALUES (@" + IDName + ", ");
                            s1 = updateWithID.CommandText;
                            // Bound to the identity column, so each row sends the number assigned
                            // in ImportBasic or ImportPRPTRelatives.
                            SqlCeParameter newParm = new SqlCeParameter("@" + IDName, System.Data.SqlDbType.Int, 4, IDName);
                            updateWithID.Parameters.Add(newParm);
                            for (int i = 0; i < parms.Length; i++)
                            {
                                updateWithID.Parameters.Add(parms[i]);
                            }
                            s1 = updateWithID.CommandText;
                            da.InsertCommand = updateWithID;
                        }
                        da.Update(dt);
                    }
                    catch (SqlCeException ex)
                    {
                        // The message includes the table's rows as XML and the insert text that
                        // was used.
                        throw new ComCommunicationsException("Problem saving: " + ConvertDataTableToString(dt) + ":" + s1 + ":" + ex.Message);
                    }
                }
                SetIdentityInsert(dt, "OFF");
            }
        }

        /// <summary>
        /// Acts only on tables that carry the IDENTITYSET flag. Any "]" in the table name is
        /// doubled before the name goes inside brackets.
        /// </summary>
        private void SetIdentityInsert(DataTable dt, String onoff)
        {
            if (dt.ExtendedProperties.Contains("IDENTITYSET"))
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SET IDENTITY_INSERT [" + dt.TableName.Replace("]", "]]") + "] " + onoff, objCeConn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns max+1, or 1 for an empty table through coalesce. For example, a max of 41 gives
        /// 42. Callers query once and then count up locally for the rest of their rows.
        /// </summary>
        private UInt64 GetNextIdentity(String colName, String TableName)
        {
            UInt64 nextIdentity = 0;
            String MaxSELECT = "SELECT coalesce(max(" + colName + ")+1,1) FROM [" + TableName.Replace("]", "]]") + "]";

            SqlCeCommand cmdMax = new SqlCeCommand(MaxSELECT, objCeConn);
            if (cmdMax.ExecuteScalar() == null)
            {
                throw new ComConfigurationException("Error getting Identity Value: " + colName + " in " + TableName);
            }
            nextIdentity = Convert.ToUInt64(cmdMax.ExecuteScalar().ToString());
            return nextIdentity;
        }

        /// <summary>
        /// Upserts the single PR_PTMAIN row for the current PRID. Every column that also exists in
        /// the first incoming PT_MAIN row is copied.
        /// </summary>
        private void ImportPRPTMain()
        {
            DataTable localTable = new DataTable("PR_PTMAIN");
            String qryString = "SELECT * FROM PR_PTMAIN WHERE PRID = " + GetPRID();
            localTable.ExtendedProperties["SQL"] = qryString;

            SqlCeDataAdapter da = new SqlCeDataAdapter(qryString, objCeConn);
            SqlCeCommandBuilder cb = new SqlCeCommandBuilder(da);
            da.Fill(localTable);

            DataRow dr;
            // An existing row is edited in place and later becomes an UPDATE. Without one, a new
            // row becomes an INSERT. If several local rows exist, only the first is touched.
            dr = localTable.Rows.Count > 0 ? localTable.Rows[0] : localTable.NewRow();
            foreach (DataColumn dc in localTable.Columns)
            {
                if (webDS.Tables["PT_MAIN"].Columns.Contains(dc.ColumnName))
                    dr[dc.ColumnName] = webDS.Tables["PT_MAIN"].Rows[0][dc.ColumnName];
            }

            // PR_PTMAIN must have these three columns, or the assignment throws.
            dr["PT_FROM_WEB"] = 1;
            dr["PTID"] = newPTID;
            dr["PRID"] = GetPRID();

            if (localTable.Rows.Count == 0)
                localTable.Rows.Add(dr);
            newPatientInfo.Tables.Add(localTable);

        }

        /// <summary>
        /// Same upsert as ImportPRPTMain, but it looks up PT_MAIN by newPTID and sets no PRID or
        /// PTID itself.
        /// </summary>
        private void ImportPTMain()
        {
            DataTable localTable = new DataTable("PT_MAIN");
            String qryString = "SELECT * FROM PT_MAIN WHERE PTID = " + newPTID;
            localTable.ExtendedProperties["SQL"] = qryString;

            SqlCeDataAdapter da = new SqlCeDataAdapter(qryString, objCeConn);
            SqlCeCommandBuilder cb = new SqlCeCommandBuilder(da);
            da.Fill(localTable);

            DataRow dr;
            dr = localTable.Rows.Count > 0 ? localTable.Rows[0] : localTable.NewRow();
            foreach (DataColumn dc in localTable.Columns)
            {
                if (webDS.Tables["PT_MAIN"].Columns.Contains(dc.ColumnName))
                    dr[dc.ColumnName] = webDS.Tables["PT_MAIN"].Rows[0][dc.ColumnName];
            }

            dr["PT_FROM_WEB"] = 1;

            if (localTable.Rows.Count == 0)
                localTable.Rows.Add(dr);
            newPatientInfo.Tables.Add(localTable);
        }

        /// <summary>
        /// Replaces rows instead of merging them. Every local row matching the filter is marked
        /// deleted, then every incoming row is added as new, so committing leaves exactly the web
        /// rows. A type other than "PR", "PT" or "PRPT" adds no WHERE clause and marks the whole
        /// table.
        /// </summary>
        private void ImportBasic(String tableName, int ptid, int prid, String type)
        {
            // The staged table takes the uppercase name, which is what the final loop of
            // ProcessPatientImport checks against.
            String tn = tableName.ToUpper();
            DataTable webTable = webDS.Tables[tn];
            UInt64 nextIdentity = 0;
            String qryString = "SELECT * FROM [" + tableName.Replace("]", "]]") + "]";
            String whereClause = "";
            switch (type)
            {
                case "PR" :
                    whereClause = whereClause + " WHERE prid = " + prid;
                    break;
                case "PT" :
                    whereClause = whereClause + " WHERE ptid = " + ptid;
                    break;
                case "PRPT" :
                    whereClause = whereClause + " WHERE prid = " + prid + " AND ptid = " + ptid;
                    break;
            }
            qryString = qryString + whereClause;
            DataTable localTable = new DataTable(tn);
            localTable.ExtendedProperties["SQL"] = qryString;
            SqlCeDataAdapter da = new SqlCeDataAdapter(qryString, objCeConn);
            SqlCeCommandBuilder cb = new SqlCeCommandBuilder(da);
            da.Fill(localTable);
            foreach (DataRow dr in localTable.Rows)
            {
                // Delete only marks the row, which stays in the table until changes are accepted.
                // The adapter therefore issues a DELETE for it on commit.
                dr.Delete();
            }

            try
            {
                foreach (DataRow dr in webTable.Rows)
                {
                    DataRow newDr = localTable.NewRow();
                    foreach (DataColumn dc in localTable.Columns)
                    {
                        if (webDS.Tables[tn].Columns.Contains(dc.ColumnName))
                            newDr[dc.ColumnName.ToUpper()] = dr[dc.ColumnName.ToUpper()];

                        // Identity columns ignore the web value. The first row queries max+1 and
                        // later rows count up, so with a max of 41 three rows get 42, 43 and 44.
                        if (identityRegex.Match(dc.ColumnName).Success)
                        {
                            if (nextIdentity == 0)
                                nextIdentity = GetNextIdentity(dc.ColumnName, dc.Table.TableName);
                            else
                                nextIdentity++;

                            newDr[dc.ColumnName] = nextIdentity;
                            // Tells SetIdentityInsert and CommitChanges which column to insert
                            // explicitly.
                            localTable.ExtendedProperties["IDENTITYSET"] = dc.ColumnName;
                        }
                    }
                    // For "PT", the PRID from the web row, if there is one, is kept.
                    if (type.Equals("PR") || type.Equals("PRPT"))
                        newDr["PRID"] = prid;

                    if (newDr.Table.Columns.Contains("PT_FROM_WEB"))
                    {
                        newDr["PT_FROM_WEB"] = 1;
                    }
                    localTable.Rows.Add(newDr);
                }
                // Staged only after every row is built. On failure, the partial table is put into
                // a throwaway DataSet so its XML can go into the exception.
                newPatientInfo.Tables.Add(localTable);
            }
            catch (Exception ex)
            {
                DataSet localDS = new DataSet();
                localDS.Tables.Add(localTable);
                throw new ComConfigurationException(ex.ToString() + Environment.NewLine + localDS.GetXml());
            }


        }

        /// <summary>
        /// Rebuilds PR_PTRELATIVES for the current PRID. All local rows for the provider are marked
        /// deleted, and then each PT_MAIN_RELATIVES row produces one new row.
        /// </summary>
        private void ImportPRPTRelatives()
        {
            UInt64 nextIdentity = 0;
            using (DataTable localTable = GetExistingRelatives("PR_PTRELATIVES"))
            {
                foreach (DataRow dr in localTable.Rows)
                {
                    dr.Delete();
                }

                foreach (DataRow dr in webDS.Tables["PT_MAIN_RELATIVES"].Rows)
                {
                    DataRow newDr = localTable.NewRow();
                    // Picks the first link row naming this relative on either side. For relative
                    // PTID 7, this is a row whose PTID or RELATED_PTID is 7. If there is no such
                    // row, indexing [0] throws.
                    DataRow relativesDr = webDS.Tables["PT_RELATIVES"].Select("PTID = " + dr["PTID"] + " OR RELATED_PTID = " + dr["PTID"])[0];

                    foreach (DataColumn dc in localTable.Columns)
                    {
                        if (webDS.Tables["PT_MAIN_RELATIVES"].Columns.Contains(dc.ColumnName))
                            newDr[dc.ColumnName] = dr[dc.ColumnName];

                        // Runs after the PT_MAIN_RELATIVES copy, so a column found in both tables
                        // takes the PT_RELATIVES value.
                        if (webDS.Tables["PT_RELATIVES"].Columns.Contains(dc.ColumnName))
                            newDr[dc.ColumnName] = relativesDr[dc.ColumnName];

                        if (identityRegex.Match(dc.ColumnName).Success)
                        {
                            if (nextIdentity == 0)
                                nextIdentity = GetNextIdentity(dc.ColumnName, dc.Table.TableName);
                            else
                                nextIdentity++;

                            newDr[dc.ColumnName] = nextIdentity;
                            localTable.ExtendedProperties["IDENTITYSET"] = dc.ColumnName;
                        }
                    }

                    newDr["PT_FROM_WEB"] = 1;
                    // Written last, so RELATED_PTID always holds the relative's own PTID and PRID
                    // always holds this provider's, whatever was copied above.
                    newDr["RELATED_PTID"] = dr["PTID"];
                    newDr["PRID"] = GetPRID();

                    localTable.Rows.Add(newDr);
                }
                newPatientInfo.Tables.Add(localTable);
            }

        }

        /// <summary>
        /// Upserts each relative into PT_MAIN by PTID. The staged table is named PT_MAIN_RELATIVES
        /// by GetExistingRelatives, so it does not clash with the PT_MAIN table already staged,
        /// while its query still reads PT_MAIN.
        /// </summary>
        private void ImportRelativeMain()
        {
            using (DataTable localTable = GetExistingRelatives("PT_MAIN"))
            {
                foreach (DataRow ds in webDS.Tables["PT_MAIN_RELATIVES"].Rows)
                {
                    // When a match exists, that row is updated; otherwise a new row is added and
                    // becomes an INSERT.
                    DataRow[] checkExist = localTable.Select("PTID = " + ds["PTID"].ToString());
                    DataRow dr = checkExist.Length > 0 ? checkExist[0] : localTable.NewRow();
                    foreach (DataColumn dc in localTable.Columns)
                    {
                        if (webDS.Tables["PT_MAIN_RELATIVES"].Columns.Contains(dc.ColumnName))
                            dr[dc.ColumnName] = ds[dc.ColumnName];
                    }
                    dr["PT_FROM_WEB"] = 1;
                    if (checkExist.Length == 0)
                        localTable.Rows.Add(dr);
                }
                newPatientInfo.Tables.Add(localTable);
            }

        }

        /// <summary>
        /// Serializes a table to XML for error messages.
        /// </summary>
        private static string ConvertDataTableToString(DataTable dt)
        {
            System.IO.StringWriter writer = new System.IO.StringWriter();
            dt.WriteXml(writer);
            return writer.ToString();
        }

        /// <summary>
        /// Each PTID goes through UInt64 and back, so "0012" becomes "12". A non-numeric value
        /// throws a FormatException.
        /// </summary>
        private string[] ExtractRelatedPTIDList(DataTable dt)
        {
            List<string> ptidList = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                ptidList.Add(Convert.ToUInt64(dr["PTID"].ToString()).ToString());
            }
            return ptidList.ToArray();
        }

        /// <summary>
        /// PR_PTRELATIVES is filtered by PRID. Any other table is filtered by the relatives' PTIDs,
        /// and falls back to "PTID = 0" when there are none.
        /// </summary>
        private DataTable GetExistingRelatives(String relativeMainTable)
        {
            String qryString = "SELECT * FROM " + relativeMainTable + " WHERE ";
            if (relativeMainTable.Equals("PR_PTRELATIVES"))
                qryString = qryString + " PRID = " + GetPRID();
            else
            {
                String[] relativesPTIDs = ExtractRelatedPTIDList(webDS.Tables["PT_MAIN_RELATIVES"]);
                qryString += relativesPTIDs.Length > 0 ? "PTID IN (" + String.Join(",", relativesPTIDs) + ")" : "PTID = 0";
                // Renames the returned table only; the query keeps the original table name.
                relativeMainTable = "PT_MAIN_RELATIVES";
            }
            DataTable localTable = new DataTable(relativeMainTable);
            localTable.ExtendedProperties["SQL"] = qryString;
            SqlCeDataAdapter da = new SqlCeDataAdapter(qryString, objCeConn);
            SqlCeCommandBuilder cb = new SqlCeCommandBuilder(da);
            da.Fill(localTable);
            return localTable;

        }
    }
}
