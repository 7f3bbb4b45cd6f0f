/*
 * Loads one record and its linked rows from a SQL Server Compact database into a DataSet named
 * "PCR", then serves derived tables, view exports and XML code-table annotations built from it.
 * The constructor reads the PR/PT column list from information_schema, and LoadPCR uses that list
 * to load one table per PR table keyed by the record ID. When the main row has a PTID, it also
 * loads one table per PT table keyed by that patient ID. It then adds relatives and billing rows
 * and adjusts a few values. Every later call reads PR_MAIN row 0, so a successful load must come
 * first. AddAttributes also needs InitializeReporting to have filled the report column list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Xml;

namespace meldaRel
{
    /// <summary>
    /// The caller supplies the connection, and this class never opens or closes it, so it must stay
    /// open for every query made here.
    /// </summary>
    public class MobileDataSet
    {
        /// <summary>
        /// Replaced with a new DataSet on each LoadPCR call, so references taken from GetDataSet
        /// before a reload keep the old data.
        /// </summary>
        private DataSet ds;
        private SqlCeConnection ceConn;
        /// <summary>
        /// Set by StripAttributesFromNode together with currentOuterXML, and read only for the log
        /// line NodeMatchesCondition writes when a condition names a missing column.
        /// </summary>
        private XmlNode currentNode = null;
        /// <summary>
        /// Table names taken from every schema row in schema order, upper-cased by the query.
        /// </summary>
        public List<string> tableNameList;
        /// <summary>
        /// Pairs of upper-cased table and column names; loopPCRTables chooses which tables to load
        /// from it.
        /// </summary>
        private DataTable schemaData = new DataTable("information_schema");
        /// <summary>
        /// Stays empty until InitializeReporting runs, and AddAttributes finds no work while it is
        /// empty.
        /// </summary>
        private DataTable reportData = new DataTable("tb_rpt_columns");
        /// <summary>
        /// Filled once by GetViewData and then returned as-is on later calls.
        /// </summary>
        private DataSet viewData = new DataSet("VIEWS");
        private string currentOuterXML = "";
        /// <summary>
        /// Used both as the DataSet name and as the root element in the XPath AddAttributes builds,
        /// so the XML passed there must use this root.
        /// </summary>
        string DatasetName = "PCR";
        /// <summary>
        /// These are the same seven tables for which LoadTableData's metaonly branch loads sizes
        /// instead of binary contents. The array itself is returned by GetImageTables, so callers
        /// share it.
        /// </summary>
        private string[] PRimageTables = { "PR_BLOB", "PR_BURNS_ANNOTATION", "PR_EXAM_DRAWING", "PR_FORMS_CUSTOM_PDF", "PR_FORMS_SIGNATURE", "PR_INKNOTES", "PR_FORM_STANDARD_SIG" };


        public MobileDataSet(ulong prid, SqlCeConnection objCeConn)
        {
            ceConn = objCeConn;
            // Under SQL LIKE, '_' matches any single character, so these patterns take any name
            // starting with PR or PT that has at least three characters.
            string schemaSQL = "select upper(table_name) table_name, upper(column_name) column_name from information_schema.columns ";
            schemaSQL += " where (table_name like 'PR_%' or table_name like 'PT%_') ";
            schemaSQL += " and table_name not in ('PT_PROTOCOL_ACTION') ";
            schemaSQL += " order by table_name, column_name";
            SqlCeDataAdapter da = new SqlCeDataAdapter(schemaSQL, ceConn);
            da.Fill(this.schemaData);
            this.tableNameList = DistinctValues(this.schemaData, "table_name");
            da.Dispose();
            // This runs last because LoadPCR selects tables from schemaData; an unknown record ID
            // makes the constructor throw.
            this.LoadPCR(prid);
        }

        public DataSet GetDataSet()
        {
            return ds;
        }

        /// <summary>
        /// Returns a copy, so callers can change it without touching the loaded record.
        /// </summary>
        public DataTable GetPRMain()
        {

            return ds.Tables["PR_MAIN"].Copy();
        }

        /// <summary>
        /// The value is converted through its string form, so an empty PARENT_PRID becomes "" and
        /// Convert.ToUInt64 throws a FormatException.
        /// </summary>
        public ulong GetParentPRID()
        {

            return Convert.ToUInt64(ds.Tables["PR_MAIN"].Rows[0]["PARENT_PRID"].ToString());
        }

        /// <summary>
        /// Only the schema and report tables are released, and any exception is swallowed; the
        /// record DataSet, view data and connection are left as they are.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.schemaData.Dispose();
                this.reportData.Dispose();
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Only rows with print_flag 1 are kept, and V_ view names are accepted as well as PR and
        /// PT tables; AddAttributes later uses only the C and S data types from this list.
        /// </summary>
        public void InitializeReporting()
        {
            string reportSQL = "select id, upper(table_name) table_name, upper(column_name) column_name, upper(data_type) data_type, code_table, ";
            reportSQL += " upper(custom_where) custom_where, data_in_parent, code_table_driver ";
            reportSQL += " from tb_rpt_columns ";
            reportSQL += " where (table_name like 'PR_%' or table_name like 'PT%_' or table_name like 'V_%') ";
            reportSQL += " and print_flag= 1 ";
            reportSQL += " order by table_name, column_name";
            SqlCeDataAdapter da = new SqlCeDataAdapter(reportSQL, ceConn);
            da.Fill(this.reportData);
            da.Dispose();
        }

        public string[] GetImageTables()
        {
            return this.PRimageTables;
        }

       
        /// <summary>
        /// Returns the tick count LoadPCR stored as a string, and throws when PR_MAIN is missing or
        /// has no row.
        /// </summary>
        public string GetUTCOffset()
        {
            string offset = "";
                 
            if ((ds.Tables.Contains("PR_MAIN")) && (ds.Tables["PR_MAIN"].Rows.Count > 0))
                offset = ds.Tables["PR_MAIN"].Rows[0]["UTCOffSet"].ToString();
            else
                throw new ComConfigurationException("Cannot obtain offset before loading PCR");

            return offset;
        }

        /// <summary>
        /// Builds one row in which each column takes the first non-null value found scanning
        /// PR_VITALS in row order, so different columns can come from different rows. For example,
        /// rows (BP null, HR 80) then (BP 120, HR 90) give BP 120, HR 80. With no rows, the single
        /// row is all nulls.
        /// </summary>
        public DataTable GetVitalsFirst()
        {
            DataTable vitalsFirst = ds.Tables["PR_VITALS"].Clone();
            vitalsFirst.TableName = "V_PR_VITALS_FIRST";

            DataRow newFirstVitalRow = vitalsFirst.NewRow();
            foreach (DataRow dr in ds.Tables["PR_VITALS"].Rows)
            {
                foreach (DataColumn dc in vitalsFirst.Columns)
                {
                    // Once a cell is filled it is never overwritten, which is what keeps the
                    // earliest value.
                    if (Convert.IsDBNull(newFirstVitalRow[dc.ColumnName]))
                    { if ((dr[dc.ColumnName] != null) && (!Convert.IsDBNull(dr[dc.ColumnName]))) { newFirstVitalRow[dc.ColumnName] = dr[dc.ColumnName]; } }
                }
            }
            vitalsFirst.Rows.Add(newFirstVitalRow);

            return vitalsFirst;
        }

        /// <summary>
        /// Every non-null value overwrites the one before it, so each column ends with the last
        /// non-null value in row order. With the rows above, this gives BP 120, HR 90.
        /// </summary>
        public DataTable GetVitalsLast()
        {
            DataTable vitalsLast = ds.Tables["PR_VITALS"].Clone();
            vitalsLast.TableName = "V_PR_VITALS_LAST";

            DataRow newLastVitalRow = vitalsLast.NewRow();
            foreach (DataRow dr in ds.Tables["PR_VITALS"].Rows)
            {
                foreach (DataColumn dc in vitalsLast.Columns)
                {
                    if (dr[dc.ColumnName] != null && !Convert.IsDBNull(dr[dc.ColumnName])) { newLastVitalRow[dc.ColumnName] = dr[dc.ColumnName]; }
                }
            }
            vitalsLast.Rows.Add(newLastVitalRow);

            return vitalsLast;
        }
        
        /// <summary>
        /// The view list is read and run only while viewData is empty, so a later LoadPCR for
        /// another record still returns views filtered for the first one.
        /// </summary>
        public DataSet GetViewData()
        {
            if (viewData.Tables.Count < 1)
            {
                string sql = "select name, view_text, export_type from tb_mdt_database_views";

                DataTable viewList = new DataTable();
                using (SqlCeDataAdapter da = new SqlCeDataAdapter(sql, ceConn))
                {
                    da.Fill(viewList);
                }
                foreach (DataRow dr in viewList.Rows)
                {
                    viewData.Tables.Add(AddViewResults(dr));
                }
            }
            return viewData;
        }


        /// <summary>
        /// Wraps the stored view text as a subquery aliased z and filters it by PR_MAIN row 0
        /// according to export_type. For example, type "8" with PRID 42 gives "SELECT * FROM (
        /// &lt;view_text&gt; ) z  WHERE  z.PRID = 42". Any type not listed gets no WHERE and
        /// returns every row.
        /// </summary>
        private DataTable AddViewResults(DataRow view) 
        {
            string dataSQL = view["view_text"].ToString();
            string zWhere = "";

            DataTable exportTable = new DataTable(view["name"].ToString());
            switch (view["export_type"].ToString())
            {
                case "8":
                    zWhere = " z.PRID = " + ds.Tables["PR_MAIN"].Rows[0]["PRID"].ToString();
                    break;
                case "9":
                    // A null PTID still produces valid SQL by comparing against -1 instead of
                    // leaving the value empty.
                    if (!Convert.IsDBNull(ds.Tables["PR_MAIN"].Rows[0]["PTID"]))
                        zWhere = " z.PTID = " + ds.Tables["PR_MAIN"].Rows[0]["PTID"].ToString() + "";
                    else
                        zWhere = " z.PTID = -1";
                    break;
                case "1": //Service
                    zWhere = " z.SERVICE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["SERVICE_ID"].ToString() + "";
                    break;
                case "2": //Command/Facility
                    zWhere = " z.CMDFAC_ID = " + ds.Tables["PR_MAIN"].Rows[0]["CMDFAC_ID"].ToString() + "";
                    break;
                case "3": //Region
                    zWhere = " z.REGION_ID = " + ds.Tables["PR_MAIN"].Rows[0]["REGION_ID"].ToString() + "";
                    break;
                case "4":
                    // Types 4, 5 and 6 match a row if its ID equals the service, command/facility
                    // or region ID together with the level letter S, C or R; they differ only in
                    // which z columns they compare.
                    zWhere = " (z.DEFINE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["SERVICE_ID"].ToString() + " AND z.DEFINE_LEVEL = 'S') OR (z.DEFINE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["CMDFAC_ID"].ToString() + " AND z.DEFINE_LEVEL = 'C') OR (z.DEFINE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["REGION_ID"].ToString() + " AND z.DEFINE_LEVEL = 'R')";
                    break;
                case "5":
                    zWhere = " (z.DEFINE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["SERVICE_ID"].ToString() + " AND z.DEFINE_TYPE = 'S') OR (z.DEFINE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["CMDFAC_ID"].ToString() + " AND z.DEFINE_TYPE = 'C') OR (z.DEFINE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["REGION_ID"].ToString() + " AND z.DEFINE_TYPE = 'R')";
                    break;
                case "6":
                    zWhere = " (z.SERVICE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["SERVICE_ID"].ToString() + " AND z.SERVICE_TYPE = 'S') OR (z.SERVICE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["CMDFAC_ID"].ToString() + " AND z.SERVICE_TYPE = 'C') OR (z.SERVICE_ID = " + ds.Tables["PR_MAIN"].Rows[0]["REGION_ID"].ToString() + " AND z.SERVICE_TYPE = 'R')";
                    break;
            }
            dataSQL = "SELECT * FROM ( " + dataSQL + " ) z ";
            if (!zWhere.Equals(""))
                dataSQL = dataSQL + " WHERE " + zWhere;
            Communications.LogPrint("VIEW SQL: " + dataSQL);
            
            SqlCeDataAdapter da = new SqlCeDataAdapter(dataSQL, ceConn);
            da.Fill(exportTable);
            Communications.LogPrint("TOTAL ROWS: " + exportTable.TableName + " " + exportTable.Rows.Count.ToString());
            // The name cell holds a string, so Equals compares its text. Only this view gets the
            // WRITEIMAGEDATA extended property for whatever consumes the exported tables.
            if (view["name"].Equals("V_PR_FORMSSIG_SIGS"))
            {
                exportTable.ExtendedProperties.Add("WRITEIMAGEDATA", "1");
            }
            return exportTable;
        }
        
        /// <summary>
        /// For each C or S report column, the method finds every /PCR/&lt;table&gt; element in the
        /// document and turns that element into a one-table DataSet. It looks up the code-table
        /// name for the column's value and sets it as a NAME attribute on the matching child
        /// element. tableName is overwritten with the current step, so the wrapped exception says
        /// where processing stopped.
        /// </summary>
        public void AddAttributes(XmlDocument xmlDoc)
        {
            string tableName = "";
            try
            {
                foreach (DataRow tbReportInfo in this.GetReportColumnCodeTableRows())
                {
                    string nodePath = tbReportInfo["table_name"].ToString();
                    tableName = nodePath;
                    foreach (XmlNode node in xmlDoc.SelectNodes("/" + DatasetName + "/" + nodePath))
                    {
                        tableName = "Getting Node";
                        DataSet dSet = this.ConvertNodeToDataSet(node);
                        // ReadXml on a single element with simple children yields one table named
                        // after the element, which is why only Tables[0] is used.
                        tableName = "Converting Node to Dataset " + dSet.Tables[0].TableName + " Report ID:" + tbReportInfo["id"].ToString();
                        string lookupValue = LookupCodeTableValue(dSet.Tables[0], tbReportInfo);
                        Communications.LogPrint("Attribute Value: " + lookupValue);
                        tableName = "LookupCodetableValue";
                        if (!string.IsNullOrEmpty(lookupValue))
                        {
                            // translate upper-cases each child's name before comparing, so the
                            // match ignores case, as the report column names were upper-cased by
                            // the SQL.
                            XmlNode targetNode = node.SelectSingleNode("*[translate(name(),'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ') = '" + tbReportInfo["column_name"].ToString().ToUpper() + "']");
                            tableName = "Select Single Node";
                            XmlNode attr = xmlDoc.CreateNode(XmlNodeType.Attribute, "NAME", "");
                            tableName = "Create Node";
                            attr.Value = lookupValue;
                            tableName = "Set Attribute Value";
                            // SetNamedItem replaces any existing NAME attribute, so running this
                            // again overwrites rather than duplicates.
                            targetNode.Attributes.SetNamedItem(attr);
                        }
                    }
                }
            
            }
            catch (Exception error)
            {
                throw new ComConfigurationException("Problem accessing chart data at " + tableName + Environment.NewLine + error.ToString());
            }
        }
        /// <summary>
        /// The order matters. PR tables load first, because the five PT history tables in
        /// LoadTableData are queried by PR_MAIN's prid. PT tables load next, then relatives are
        /// appended to PT_MAIN. Billing is reloaded, the offset column is added, names are synced,
        /// and CorrectMobileDBProblems runs last because it edits PR_MAIN row 0.
        /// </summary>
        public void LoadPCR(ulong localprid)
        {
            ulong ptid = 0;

            ds = new DataSet(DatasetName);

            //load pr_main for given prid
            loopPCRTables("R", localprid);

            if (ds.Tables["PR_MAIN"].Rows.Count < 1)
            {
                throw new ComConfigurationException("Patient Record #: " + localprid.ToString() + " does not exist");
            }
            //load lastest patient main
            if (!Convert.IsDBNull(ds.Tables["PR_MAIN"].Rows[0]["PTID"]))
            {
                // A null PTID leaves ptid at 0, which skips all patient tables and relatives
                // below.
                ptid = Convert.ToUInt64(ds.Tables["PR_MAIN"].Rows[0]["PTID"]); 
            }
            if (ptid != 0)
            {
                loopPCRTables("T", ptid);
                Communications.LogPrint("Relatives");
                getPTRelative(ptid);
            }

            // The PT loop loaded PT_BILLING by patient ID; it is dropped and refilled by record ID
            // so it holds only this record's billing rows.
            if (ds.Tables.Contains("PT_BILLING"))
            {
                ds.Tables.Remove("PT_BILLING");
            }

            Communications.LogPrint("Billing");
            getPTBilling(localprid);

            //Add UTC Time Of Record to the pr_main
            DataColumn col = new DataColumn("UTCOffSet");
            col.DataType = System.Type.GetType("System.String");
            ds.Tables["PR_MAIN"].Columns.Add(col);
            // Stored as a string of the tick count; GetUTCOffset returns it unchanged.
            ds.Tables["PR_MAIN"].Rows[0]["UTCOffSet"] = CEM.Base.TimeZoneTools.UtcOffsetTicks.ToString();

            //Process the PT_NAME table to get the latest Names
            DataRow[] searchRows = null;
            // Every PT_MAIN row, including relatives appended by getPTRelative, pushes its LNAME
            // and FNAME into each PT_NAME row with the same PTID and stamps DT with the current
            // local time.
            if (ds.Tables.Contains("PT_NAME"))
            {
                foreach (DataRow ptrow in ds.Tables["PT_MAIN"].Rows)
                {
                    searchRows = ds.Tables["PT_NAME"].Select("PTID = "+ptrow["PTID"]);
                    foreach (DataRow searchrow in searchRows)
                    {
                        Communications.LogPrint("Process PT Name "+ptrow["PTID"].ToString());

                        if (searchrow != null)
                        {
                            searchrow["LNAME"] = ptrow["LNAME"];
                            searchrow["FNAME"] = ptrow["FNAME"];
                            searchrow["DT"] = DateTime.Now;
                        }
                    }
                }
            }
            CorrectMobileDBProblems();
        }
        /// <summary>
        /// All failed checks are collected and thrown together as one message. The lower-case
        /// "pr_main" still finds PR_MAIN because DataSet table lookup falls back to a
        /// case-insensitive match.
        /// </summary>
        public void ValidateChart()
        {
            string errorMsg = "";


            if (ds.Tables["pr_main"].Rows[0]["base_id"].ToString() == "" || Convert.ToUInt64(ds.Tables["pr_main"].Rows[0]["base_id"].ToString()) == 0)
            {
                errorMsg += "Base must be selected for patient record processing. " + Environment.NewLine;
            }
            if (ds.Tables["pr_main"].Rows[0]["unit_id"].ToString() == "" || Convert.ToUInt64(ds.Tables["pr_main"].Rows[0]["unit_id"].ToString()) == 0)
            {
                errorMsg += "Unit must be selected for patient record processing. " + Environment.NewLine;
            }
            // The nested checks add the crew message only when crew1 through crew4 are all empty
            // or zero; since the values are unsigned, "<= 0" can only mean 0. A non-numeric value
            // throws a FormatException instead.
            if (ds.Tables["pr_main"].Rows[0]["crew1"].ToString() == "" || Convert.ToUInt64(ds.Tables["pr_main"].Rows[0]["crew1"].ToString()) <= 0)
            {
                if (ds.Tables["pr_main"].Rows[0]["crew2"].ToString() == "" || Convert.ToUInt64(ds.Tables["pr_main"].Rows[0]["crew2"].ToString()) <= 0)
                {
                    if (ds.Tables["pr_main"].Rows[0]["crew3"].ToString() == "" || Convert.ToUInt64(ds.Tables["pr_main"].Rows[0]["crew3"].ToString()) <= 0)
                    {
                        if (ds.Tables["pr_main"].Rows[0]["crew4"].ToString() == "" || Convert.ToUInt64(ds.Tables["pr_main"].Rows[0]["crew4"].ToString()) <= 0)
                        {
                            errorMsg += "At least one crew must be selected for patient record processing. " + Environment.NewLine;
                        }
                    }
                }
            }

            if (ds.Tables["pr_main"].Rows[0]["dt_disp"].ToString() == "")
            {
                errorMsg += "Dispatch Date must be completed before processing. Please open Times to verify and save." + Environment.NewLine;
            }
            if (!errorMsg.Equals(""))
            {
                throw new ComConfigurationException(errorMsg);
            }
        }
        /// <summary>
        /// tType chooses the key column: "R" gives "WHERE prid=&lt;id&gt;" and "T" gives "WHERE
        /// ptid=&lt;id&gt;". For example, PT_MAIN with id 17 and "T" gives "FROM PT_MAIN WHERE
        /// ptid=17". Any failure, including a bad removeCols name, is rethrown with the SQL text.
        /// </summary>
        public DataTable LoadTableData(string tableName, ulong id, string tType, string removeCols = "", bool metaonly=false)
        {
            
            string sql = "";
            string whereClause = "FROM " + tableName + " WHERE p" + tType + "id=" + id.ToString();
            DataTable tb = new DataTable(tableName);
            
            try
            {
                
                 
                switch (tableName)
                {
                    case "PT_ALLERGIES":
                    case "PT_MEDS":
                    case "PT_PMHX":
                    case "PT_NPP":
                    case "PT_PMHX_ICD9":
                        // These five tables are read by the loaded record's prid, ignoring id, so
                        // PR_MAIN must already be in ds.
                        sql = "SELECT * FROM " + tableName + " WHERE prid=" + ds.Tables["pr_main"].Rows[0]["prid"].ToString();
                        break;
                    default:
                        sql = "SELECT * " + whereClause;
                        break;
                }
                // For the seven image tables, the full select is replaced by chosen columns plus
                // datalength sizes, so binary contents are never loaded; other tables keep SELECT
                // *.
                if(metaonly)
                {
                    switch(tableName)
                    {
                        case "PR_BLOB":
                            sql = "SELECT file_size,define_level,deleted,cat_id,id,uploaded_by,name,datalength(contents) contents_size, uploaded_dt, isekgimport, prid, deleted_dt ,deleted_by " + whereClause;
                            break;
                        case"PR_BURNS_ANNOTATION":
                            sql = "SELECT datalength(contents) contents_size,datalength(imagedata) imagedata_size,type,prid " + whereClause;
                            break;
                        case "PR_EXAM_DRAWING":
                            sql = "SELECT datalength(drawing) drawing_size, datalength(imagedata_backrightangle) backright_size,datalength(imagedata_top) top_size,datalength(imagedata_bottom) bottom_size,  datalength(imagedata_front) front_size,datalength(imagedata_back) back_size,datalength(imagedata_leftside) leftside_size,  datalength(imagedata_rightside) rightside_size,datalength(imagedata_frontleftangle) frontleft_size, datalength(imagedata_frontrightangle) frontright_size,  datalength(imagedata_backleftangle) backleft_size,prid " + whereClause;
                            break;
                        case "PR_FORMS_CUSTOM_PDF":
                            sql = "SELECT form_id,lockform,dt,seq,prid,datalength(image) image_size,datalength(imagedata) imagedata_size " + whereClause;
                            break;
                        case "PR_FORMS_SIGNATURE":
                            sql = "SELECT prid,lockform,seq,datalength(signature) signature_size,form_id,signature_id,dt,datalength(imagedata) imagedata_size " + whereClause;
                            break;
                        case "PR_INKNOTES":
                            sql = "SELECT datalength(inknotes) inknotes_size,datalength(imagedata) imagedata_size,prid " + whereClause;
                            break;
                        case "PR_FORM_STANDARD_SIG":
                            sql = "SELECT title,address,name,dt,id,prid,datalength(signature) signature_size,type,mark,phone,crew,lockform " + whereClause;
                            break;
                    }
                }

                using (SqlCeDataAdapter da = new SqlCeDataAdapter(sql, ceConn))
                {
                    da.Fill(tb);

                    if (!string.IsNullOrEmpty(removeCols))
                    {
                        // removeCols is comma-separated with no trimming, and a name that is not
                        // in the result makes Columns.Remove throw.
                        foreach (string col in removeCols.Split(',')) { tb.Columns.Remove(col); }
                    }
                }
            }
            catch (Exception error)
            {
                throw new ComCommunicationsException(error.Message + " Table: " + tableName + ". ID: " + id.ToString() + " SQL: " + sql);
            }
            return tb;
        }
        /// <summary>
        /// Each PR_AIR_MODIFIER row becomes a PR_CMS_CODING row whose MODIFIER is that row's ID.
        /// The first row creates PR_CMS_CODING from an empty clone if it is missing, and later rows
        /// then find it. SECDURUNITS is mapped through two code tables. PARTIAL_CHART is shifted
        /// down by 2.
        /// </summary>
        private  void CorrectMobileDBProblems()
        {

            if (ds.Tables.Contains("PR_AIR_MODIFIER"))
            {
                foreach (DataRow airrow in ds.Tables["PR_AIR_MODIFIER"].Rows)
                {
                    if (ds.Tables.Contains("PR_CMS_CODING"))
                    {
                        DataRow newrow = ds.Tables["PR_CMS_CODING"].NewRow();
                        newrow["PRID"] = airrow["PRID"];
                        newrow["MODIFIER"] = airrow["ID"];
                        ds.Tables["PR_CMS_CODING"].Rows.Add(newrow);
                    }
                    else
                    {
                        DataTable newRatesTable = getTableClone("PR_CMS_CODING");
                        DataRow newRow = newRatesTable.NewRow();
                        newRow["PRID"] = airrow["PRID"];
                        newRow["MODIFIER"] = airrow["ID"];
                        newRatesTable.Rows.Add(newRow);
                        ds.Tables.Add(newRatesTable);
                    }
                }
            }

     
            if (ds.Tables["PR_MAIN"].Columns.Contains("SECDURUNITS"))
            {
                string secdurunits = ds.Tables["PR_MAIN"].Rows[0]["SECDURUNITS"].ToString();
                if (!string.IsNullOrEmpty(secdurunits))
                {
                    // The first lookup turns the stored ID into its NAME in TB_NHTSA_CCDURUNITS,
                    // and the second finds that NAME's ID in TB_NHTSA_SECDURUNITS. For example,
                    // stored 3 maps to name N, and if N has ID 7 in the second table, 7 is stored.
                    // If either lookup returns nothing, the value is left as it was.
                    string[] CTParams = { "TB_NHTSA_CCDURUNITS", "ID", "NAME" };
                    string tmpVal = DoCTLookupQuery(secdurunits, CTParams);
                    if (!tmpVal.Equals(""))
                    {
                        string[] CTParams2 = { "TB_NHTSA_SECDURUNITS", "NAME", "ID" };
                        string tmpVal2 = DoCTLookupQuery(tmpVal, CTParams2);
                        if (!tmpVal2.Equals(""))
                            ds.Tables["PR_MAIN"].Rows[0]["SECDURUNITS"] = Convert.ToUInt64(tmpVal2);
                    }
                }
            }


            //correct partial chart flag
            if (!ds.Tables["PR_MAIN"].Columns.Contains("PARTIAL_CHART"))
            {
                DataColumn col = new DataColumn("PARTIAL_CHART");
                col.DataType = System.Type.GetType("System.Int32");
                ds.Tables["PR_MAIN"].Columns.Add(col);
                ds.Tables["PR_MAIN"].Rows[0]["PARTIAL_CHART"] = 0;
            }
            // Empty becomes -2 and any number drops by 2, so a column added above as 0 also ends
            // at -2 and an existing 1 becomes -1. This runs once per load because ds is rebuilt
            // each time.
            if(ds.Tables["PR_MAIN"].Rows[0]["PARTIAL_CHART"].ToString() == "")
                ds.Tables["PR_MAIN"].Rows[0]["PARTIAL_CHART"] = -2;
            else
                ds.Tables["PR_MAIN"].Rows[0]["PARTIAL_CHART"] = Convert.ToInt32(ds.Tables["PR_MAIN"].Rows[0]["PARTIAL_CHART"].ToString()) - 2;
            

        }

        /// <summary>
        /// DataTable.Select LIKE treats '_' literally and '%' as a wildcard, so this takes tables
        /// named P&lt;tType&gt;_ that have a PRID or PTID column. A table with both columns appears
        /// twice, and the Contains check loads it only once. i and tableName are declared outside
        /// the try so the error message can name the failing table.
        /// </summary>
        private void loopPCRTables(string tType, ulong id)
        {
            string tableName = "";
            int i = 0;

            try
            {
                DataRow[] tableNameRows = schemaData.Select("(column_name='PRID' OR column_name='PTID') AND table_name like 'P"+tType+"_%'");
   
                for (i = 0; i <= tableNameRows.Length - 1; i++)
                {
                     
                    tableName = tableNameRows[i]["table_name"].ToString();
                    if (!ds.Tables.Contains(tableName))
                    {
                        ds.Tables.Add(LoadTableData(tableName, id, tType,"",true));
                    }
                }
            }
            catch (Exception error)
            {
                throw new ComConfigurationException(error.Message + " Tablename: " + tableName);
            }
        }
        /// <summary>
        /// The PRID = 0 query is only a way to get the column layout; Clone then returns that
        /// structure with no rows.
        /// </summary>
        private DataTable getTableClone(string tableName)
        {
            DataTable tb = new DataTable(tableName);
           
            using (SqlCeDataAdapter da = new SqlCeDataAdapter("SELECT * FROM " + tableName + " WHERE PRID = 0", ceConn))
            {
                da.Fill(tb);
            }
            return tb.Clone();
        }
        private void getPTBilling(ulong prid)
        {
            string sql = "SELECT * FROM PT_BILLING WHERE PRID = " + prid.ToString();
            using (SqlCeDataAdapter da = new SqlCeDataAdapter(sql, ceConn))
            {
                // Fill creates PT_BILLING in ds if it is absent, or appends to it otherwise.
                da.Fill(ds, "PT_BILLING");
            }
        }
        /// <summary>
        /// The union takes patients related in either direction, and its duplicate removal keeps a
        /// patient listed both ways only once. Each one is appended to PT_MAIN, any column PT_MAIN
        /// lacks is added first, and SQL_PT_MAIN_ID is never copied. Nothing happens when PT_MAIN
        /// was not loaded, since the table indexer then returns null.
        /// </summary>
        private void getPTRelative(ulong ptid)
        {

            DataRow dr = null;
            DataTable tb = null;
            DataSet ds2 = null;
            DataRow newRow = null;

            if (ds.Tables["PT_MAIN"] != null)
            {
                string sql = "SELECT a.* from PT_MAIN a, PT_RELATIVES b WHERE a.ptid = b.related_ptid AND b.ptid = " + ptid + " union select a.* from PT_MAIN a, PT_RELATIVES b  WHERE a.ptid = b.ptid AND b.related_ptid = " + ptid;

                 
                using (SqlCeDataAdapter da = new SqlCeDataAdapter(sql, ceConn))
                {
                    ds2 = new DataSet();
                    da.Fill(ds2);
                    tb = ds2.Tables[0];
                    foreach (DataRow drow in tb.Rows)
                    {
                        dr = drow;
                        newRow = ds.Tables["PT_MAIN"].NewRow();
                        foreach (DataColumn col in tb.Columns)
                        {
                            if ((ds.Tables["PT_MAIN"].Columns[col.ColumnName] == null) & !(col.ColumnName == "SQL_PT_MAIN_ID"))
                            {
                                DataColumn colNew = new DataColumn();
                                colNew.ColumnName = col.ColumnName;
                                colNew.DataType = col.DataType;
                                ds.Tables["PT_MAIN"].Columns.Add(colNew);
                            }
                            if (!(col.ColumnName == "SQL_PT_MAIN_ID"))
                            {
                                newRow[col.ColumnName] = dr[col.ColumnName];
                            }
                        }
                        ds.Tables["PT_MAIN"].Rows.Add(newRow);
                    }
 
                }
            }
        }
        /// <summary>
        /// Loads PT_RELATIVES rows for PT_MAIN row 0's patient in both directions into ds, and
        /// returns ds itself rather than a new DataSet.
        /// </summary>
        private DataSet getPTRelationsTable()
        {
            if (ds.Tables["PT_MAIN"] != null)
            {

                ulong ptid = Convert.ToUInt64(ds.Tables["PT_MAIN"].Rows[0]["PTID"].ToString());
                string sql = "SELECT b.* from PT_RELATIVES b WHERE b.ptid = " + ptid + " union select b.* from PT_RELATIVES b where b.related_ptid = " + ptid;
                using (SqlCeDataAdapter da = new SqlCeDataAdapter(sql, ceConn))
                {
                    da.Fill(ds, "PT_RELATIVES");
                }
            }
            return ds;
        }
        /// <summary>
        /// Returns the column's value as a string for each row, in row order.
        /// </summary>
        private List<string> DistinctValues(DataTable dt, string columnName)
        {
            return dt.Select().Select(row => row[columnName].ToString()).ToList();
        }
        private List<string> ColumnNames(string tableName)
        {
            // The name is compared exactly against the upper-cased schema names, so callers must
            // pass upper case.
            return schemaData.Select("table_name='"+tableName+"'").Select(row => row["column_name"].ToString()).ToList();
        }
        private DataRow[] GetReportColumnCodeTableRows()
        {
            return reportData.Select("data_type in ('C','S')");
        }
        /// <summary>
        /// Builds "table.pk.name" from tb_tb, using ID and NAME when a field is empty. For example,
        /// TB_X with an empty pk_field and name_field DESCR gives "TB_X.ID.DESCR". No matching abbr
        /// row makes Rows[0] throw.
        /// </summary>
        private string CorrectSearchCodeTable(string codetable)
        {
            DataTable records = new DataTable();
            string ctSQL = "select pk_field, name_field from tb_tb where upper(abbr) = @abbr";
            SqlCeDataAdapter da = new SqlCeDataAdapter(ctSQL, ceConn);
            da.SelectCommand.Parameters.AddWithValue("@abbr", codetable.ToUpper());
            da.Fill(records);
            if (!string.IsNullOrEmpty(records.Rows[0]["pk_field"].ToString()))
                codetable = codetable + "." + records.Rows[0]["pk_field"].ToString();
            else
            { codetable += ".ID"; }
            if (!string.IsNullOrEmpty(records.Rows[0]["name_field"].ToString()))
                codetable = codetable + "." + records.Rows[0]["name_field"].ToString();
            else
                codetable += ".NAME";
            da.Dispose();
            return codetable;
        }
        /// <summary>
        /// Attributes are stripped before ReadXml, so NAME attributes added earlier do not become
        /// extra columns. CaseSensitive false makes string comparisons in the later custom-where
        /// Select ignore case.
        /// </summary>
        private DataSet ConvertNodeToDataSet(XmlNode node)
        {
            DataSet pcrData = new DataSet(DatasetName);
            pcrData.CaseSensitive = false;
            MemoryStream stream = ConvertStringToStream(StripAttributesFromNode(node));
            pcrData.ReadXml(stream);
            stream.Dispose();
            return pcrData; 
        }
        private string StripAttributesFromNode(XmlNode node)
        {
            // Working on a deep clone leaves the document untouched. Only the node and its direct
            // child elements lose their attributes; deeper descendants keep theirs.
            XmlNode clonedNode = node.CloneNode(true);
                        
            clonedNode.Attributes.RemoveAll();
                      
            foreach (XmlNode subNode in clonedNode.ChildNodes)
            {
                if (subNode.NodeType == XmlNodeType.Element && subNode.Attributes.Count > 0)
                {
                    subNode.Attributes.RemoveAll();
                }
            }
            this.currentOuterXML = clonedNode.OuterXml;
            this.currentNode = node;
            return clonedNode.OuterXml;
        }
        /// <summary>
        /// The writer is flushed but not disposed, because disposing it would close the stream; the
        /// position is reset to 0 so ReadXml starts at the beginning.
        /// </summary>
        MemoryStream ConvertStringToStream(string text)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(text);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
        private string LookupCodeTableValue(DataTable singleRowDt, DataRow tbReportInfo)
        {
            bool useData = false;
            string results = "";
            if (tbReportInfo["custom_where"].ToString().Length > 0)
            {
                if (this.NodeMatchesCondition(singleRowDt, tbReportInfo["custom_where"].ToString()))
                {
                    useData = true;
                }
            }
            else
            {
                useData = true;
            }
            if (useData)
            {
                string CT = tbReportInfo["code_table"].ToString();
                string lookupColumn = tbReportInfo["column_name"].ToString();
                Communications.LogPrint("Lookup Column Name: " + lookupColumn);
                if (CT.ToUpper().StartsWith("V_"))
                    CT = tbReportInfo["code_table_driver"].ToString();

                if (singleRowDt.Columns.Contains(lookupColumn))
                {
                    string searchID = singleRowDt.Rows[0][lookupColumn].ToString();

                    if (tbReportInfo["data_type"].ToString().Equals("S") && !CT.Contains("."))
                    {
                        CT = CorrectSearchCodeTable(CT);
                    }
                    if (!string.IsNullOrEmpty(searchID) && !string.IsNullOrEmpty(CT))
                        results = DoCTLookupQuery(searchID, CT.Split('.'));
                }
            }
            return results;
        }
        private string DoCTLookupQuery(string searchID, string[] CTParams)
        {

            string CT = CTParams[0];
            string pkField = "ID";
            string nameField = "NAME";
            string result = "";

            if (CTParams.Length > 1)
                pkField = CTParams[1];
            if (CTParams.Length > 2)
                nameField = CTParams[2];


            // Only for this table, semicolons are treated as list separators, just like commas.
            if (searchID.Contains(";") && CT.ToLower().Equals("tb_nhtsa_ecglead"))
            {
                searchID = searchID.Replace(";", ",");
            }
            try
            {
                string sql;

                using (SqlCeCommand cmd = new SqlCeCommand())
                {
                    if (searchID.Contains(","))
                    {
                        string[] splitSearchID = searchID.Split(',');
                        string[] paramNames = new string[splitSearchID.Length];
                        for (int n = 0; n < splitSearchID.Length; n++)
                        {
                            paramNames[n] = "@id" + n.ToString();
                            cmd.Parameters.AddWithValue(paramNames[n], splitSearchID[n]);
                        }
                        string tmpString = string.Join(",", paramNames);
                        sql = string.Format("select {0} FROM {1} WHERE {2} in ({3})", nameField, CT, pkField, tmpString);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@id", searchID);
                        sql = String.Format("select {0} FROM {1} WHERE {2} = @id", nameField, CT, pkField);
                    }
                    // SQL Server Compact concatenates with "+", so "||" in a name-field expression
                    // is rewritten before running.
                    sql = sql.Replace("||", "+"); //For SQL CE

                    cmd.CommandText = sql;
                    cmd.Connection = ceConn;
                    object val = cmd.ExecuteScalar();
                    if (val != null)
                        result = val.ToString();
                }
            }
            catch (Exception ex)
            {
                // A missing code table is only logged and returns ""; any other failure is
                // rethrown with the table and search value.
                if (ex.ToString().Contains("table does not exist"))
                { Communications.LogPrint("CODETABLE DOES NOT EXIST " + CT); }
                else
                {
                    throw new ComConfigurationException("Problem doing code table lookup on " + CT + " via " + searchID + "." + ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the "$TABLE$." prefix so the condition names columns directly, then returns true
        /// if any row matches. A condition that names a column not present is logged and treated as
        /// no match. Other expression errors are rethrown, and the specific EvaluateException
        /// handler runs before the general one.
        /// </summary>
        private bool NodeMatchesCondition(DataTable table, string customWhere)
        {
            bool useData = false;

            try
            {
                customWhere = customWhere.Replace("$TABLE$.", "");
                Communications.LogPrint("New Custom Where: " + customWhere);
                DataRow[] matchedData = table.Select(customWhere);
                if (matchedData.Length != 0)
                    useData = true;
                else
                    useData = false;
            }
            catch (EvaluateException error)
            {
                if (error.Message.Contains("Cannot find column"))
                {
                    Communications.LogPrint("Not Found: " + table.TableName + " " + customWhere + " " + this.currentOuterXML + this.currentNode.Name);
                }
                else
                {
                    throw new ComCommunicationsException(error.ToString());
                }
            }
            catch (Exception error)
            {
                throw new ComConfigurationException("Problem with Custom Where. Table: " + table.TableName + " Where: " + customWhere + Environment.NewLine+error.ToString());
            }

            return useData;
        }
    }
}
