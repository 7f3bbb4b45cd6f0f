/*
 * Wraps one SQL Server Compact database file at a given path: the constructor only builds a
 * connection string, and Create makes the file, opens its permissions and adds a MOBILEDB_INFO
 * control table with a single seed row. Most queries open a short-lived connection of their own,
 * while GetCommandID, GetRegionID, GetServiceID(conn) and GetIdColumn work on a connection the
 * caller passes in. ImportLocalDataFromTable instead uses the shared _connection, so
 * OpenConnection must run before it and CloseConnection after. It builds its column list through
 * GetColumnsInLocalTable, which reads the local schema through GetColumnsFromLocalTable.
 * GetServiceSettings keeps the services rows in a field after its first successful load.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Data.SqlServerCe;
using System.Security.AccessControl;
using System.Security.Principal;

//============================================================
// Title: mobileDatabase.cs
// Last Update: 08/24/2016
// Parent Class: 
// Namespace: meldaRel
//
// A class for mobileDatabase utilities
//
//============================================================

namespace meldaRel
{
    class mobileDatabase
    {
        /// <summary>
        /// Assigned only inside Create; when Create never ran it stays null and the finalizer's
        /// Dispose call throws into its empty catch.
        /// </summary>
        private SqlCeEngine mobileEngine;
        private string _databasePath;
        private string _connectionString;
        /// <summary>
        /// Shared connection opened by OpenConnection and read by ImportLocalDataFromTable;
        /// CloseConnection or the finalizer closes it.
        /// </summary>
        private SqlCeConnection _connection;
        private string dbKey = "<database-password>";
        /// <summary>
        /// Cache for GetServiceSettings: an empty table means not loaded yet, and any rows in it
        /// are returned without querying again.
        /// </summary>
        private DataTable serviceSettings = new DataTable("SERVICES");

        /// <summary>
        /// Touches no file: it only stores the path and builds the connection string, so call
        /// DatabaseExists or Create before running queries.
        /// </summary>
        public mobileDatabase(string dbPath)
        {
            _databasePath = dbPath;
            _connectionString = "Data Source = " + dbPath + ";File Mode=Read Write;Persist Security Info=False;password=" + dbKey;
        }

        /// <summary>
        /// Both calls share one try, so an exception from disposing the engine skips closing the
        /// connection; every failure here is swallowed.
        /// </summary>
        ~mobileDatabase()
        {
            try
            {
                mobileEngine.Dispose();
                _connection.Close();
            }
            catch { }
        }

        // Grants everyone modify rights on the database file
        private void setPermissions()
        {
            // The world SID is the well-known Everyone group; it needs no domain SID, hence the
            // null.
            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            // Reads the file's current ACL, adds an allow rule for Modify and writes it back, so
            // existing rules are kept.
            FileSecurity fSecurity = File.GetAccessControl(_databasePath);
            fSecurity.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Modify, AccessControlType.Allow));
            File.SetAccessControl(_databasePath, fSecurity);
        }

        // Deletes a file
        public void Delete()
        {
            // File.Delete does not throw when the file is already absent, so Create(true) also
            // works on a fresh path.
            File.Delete(_databasePath);
        }

        // Creates a database file (overloaded by overwrite or not)
        public void Create()
        {
            // Defaults to no overwrite, so an existing file makes Create throw instead of
            // replacing it.
            Create(false);
        }

        public void Create(bool allowOverwrite)
        {
            // test to see if connectionString is initialized. If not, throw error
            if (_connectionString == null)
            {
                throw new ComConfigurationException("Connection String not set. Call mobileDatabase constructor first");
            }

            // if allowOverwrite ON, delete the file, not just the db
            if (allowOverwrite) Delete();

            // exit if file exists by now
            if (DatabaseExists())
            {
                string message = String.Format("telviRo Database {0} already exists", _databasePath);
                throw new ComConfigurationException(message);
            }

            // create the database file itself
            mobileEngine = new SqlCeEngine(_connectionString);
            // create the database file itself
            mobileEngine.CreateDatabase();
            // set the file's security
            setPermissions();

            // A separate connection opens the newly created file to build the control table and is
            // disposed when this block ends.
            using (SqlCeConnection verify = new SqlCeConnection(_connectionString))
            {
                verify.Open();
                // create control tables
                string tb_sql = "CREATE TABLE [MOBILEDB_INFO] ([DatabaseCreated] int NULL, ";
                       // The control table tracks creation state, last update, the next script and
                       // table, percent complete and a device id.
                       tb_sql+= " [LastUpdate] nvarchar(50) NULL, [NextScript] int NULL, ";
                       tb_sql+= " [NextTable] nvarchar(100) NULL, [PercentComplete] int NULL, [DeviceID] int NULL)";
                using (SqlCeCommand create = new SqlCeCommand(tb_sql, verify))
                {
                    create.ExecuteNonQuery();
                    // Seeds exactly one row with DatabaseCreated and NextScript at -1; DeviceID is
                    // left out of the column list, so it stays NULL.
                    create.CommandText = "insert into mobiledb_info (DatabaseCreated, LastUpdate, NextScript, NextTable, PercentComplete) values (-1,NULL,-1,NULL,NULL)";
                    create.ExecuteNonQuery();
                }
                verify.Close();
            }
        }

        // Checks to see if a database exists
        public bool DatabaseExists()
        {
            // Checks only that the file is present, not that it is a readable database, so Create
            // treats any file at the path as existing.
            return File.Exists(_databasePath);
        }

        // returns the connection string
        public string GetConnectionString()
        {
            return _connectionString;
        }

        // Provide the name of the database
        public string GetName()
        {
            // Upper-cases the whole path before removing ".SDF", so "c:\data\app.sdf" gives
            // "C:\DATA\APP" and the folders stay in the name.
            return _databasePath.ToUpper().Replace(".SDF", "");
        }

        // Throws an exception if the DB does not exist
        public void ThrowIfNotExists()
        {
            if (!DatabaseExists())
            {
                throw new ComConfigurationException("Database: " + _databasePath + " does not exist.");
            }
        }

        //========================================================================
        // GetServiceSettings
        // returns a data table with the current Service settings
        //========================================================================
        public DataTable GetServiceSettings()
        {
            // When services has no rows, the cache stays empty and every call queries again; once
            // it is filled, later changes in the file are not seen.
            if (serviceSettings.Rows.Count < 1)
            {
                using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
                {
                    // A newly built connection is always Closed, so this always opens it.
                    if (objCeConn.State == ConnectionState.Closed) objCeConn.Open();
                    using (SqlCeDataAdapter da = new SqlCeDataAdapter("select * from services", objCeConn))
                    {
                        da.Fill(serviceSettings);
                    }
                }
                return serviceSettings;
            }
            else
            {
                return serviceSettings;
            }
        }

        /// <summary>
        /// Opens the caller's connection if it is closed and leaves it open afterwards;
        /// ExecuteScalar reads the first column of the first row, and Convert.ToInt32 turns a null
        /// (no rows) into 0.
        /// </summary>
        public int GetCommandID(SqlCeConnection objCeConn)
        {
            if (objCeConn.State == ConnectionState.Closed) objCeConn.Open();
            int ret = 0;
            using (SqlCeCommand CeCommand = new SqlCeCommand("select cmdfac_id from services", objCeConn))
            {
                ret = Convert.ToInt32(CeCommand.ExecuteScalar());
            }
            return ret;
        }

        //========================================================================
        // GetRegionID
        // returns the ID of the Region supported by the local db
        //========================================================================
        public int GetRegionID(SqlCeConnection objCeConn)
        {
            if (objCeConn.State == ConnectionState.Closed) objCeConn.Open();
            int ret = 0;
            using (SqlCeCommand CeCommand = new SqlCeCommand("select region_id from services", objCeConn))
            {
                ret = Convert.ToInt32(CeCommand.ExecuteScalar());
            }
            return ret;
        }

        //========================================================================
        // GetServiceID
        // returns the ID of the Service supported by the local db
        //========================================================================
        public int GetServiceID(SqlCeConnection objCeConn)
        {
            if (objCeConn.State == ConnectionState.Closed) objCeConn.Open();
            int ret = 0;
            using (SqlCeCommand CeCommand = new SqlCeCommand("select service_id from services", objCeConn))
            {
                // Calls ToString on the scalar before converting, so this form needs at least one
                // row in services, unlike GetCommandID and GetRegionID.
                ret = Convert.ToInt32(CeCommand.ExecuteScalar().ToString());
            }
            return ret;
        }

        //========================================================================
        // GetServiceID
        // returns the ID of the Service supported by the local db
        //========================================================================
        public int GetServiceID()
        {
            int ret = 0;
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                SqlCeCommand CeCommand = new SqlCeCommand("select service_id from services", objCeConn);
                ret = Convert.ToInt32(CeCommand.ExecuteScalar().ToString());
                objCeConn.Close();
            }
            return ret;
        }
        //========================================================================
        // GetLastUser
        // returns the ID of the latest user in the mbl database
        //========================================================================
        public int GetLastUser()
        {
            int ret = 0;
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                // Groups by dt and sorts descending, so the scalar is the highest user_id in the
                // latest dt; rows (dt 1, user 5), (dt 2, user 3), (dt 2, user 7) give 7. An empty
                // table yields null and the method returns 0.
                SqlCeCommand CeCommand = new SqlCeCommand("select max(user_id) from audit_all_mobile group by dt order by dt desc", objCeConn);
                object ceTest = CeCommand.ExecuteScalar();
                if (ceTest != null)
                {
                    ret = Convert.ToInt32(ceTest);
                }
                objCeConn.Close();
            }
            return ret;
        }
        //==============================================================
        // Function: GetIdColumn
        // Log_Utils stores the name of the id (i.e. prid) for a
        // given table name (abbreviation). This function returns
        // that ID field name.
        //==============================================================
        public string GetIdColumn(string tablename, SqlCeConnection objCeConn)
        {
            // Returned when tb_tb has no row for the abbreviation.
            string ret = "ID";
            string sql = "select pk_field from tb_tb where upper(abbr) = @abbr";
            using (SqlCeCommand CeSelectCommand = new SqlCeCommand(sql, objCeConn))
            {
                // Both sides are upper-cased, so the abbreviation matches regardless of case.
                CeSelectCommand.Parameters.AddWithValue("@abbr", tablename.ToUpper());
                // The connection must already be open because this method does not open it; the
                // query runs once to test for a row and again to read its value.
                if (CeSelectCommand.ExecuteScalar() != null)
                {
                    ret = CeSelectCommand.ExecuteScalar().ToString();
                }
            }
            return ret;
        }

        //========================================================================
        // Function: ChartExists
        // Determines if a chart exists in the mobile db
        // returns true if so, or false if not
        //========================================================================
        public bool ChartExists(UInt64 localprid)
        {
            bool ret = false;
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                // localprid is an unsigned integer, so only digits go into the SQL text.
                using (SqlCeCommand objCeCommandSt = new SqlCeCommand("SELECT prid FROM PR_MAIN WHERE prid=" + localprid.ToString(), objCeConn))
                {
                    object ceTest = objCeCommandSt.ExecuteScalar();
                    if (ceTest != null)
                    {
                        // Returns true only when a row exists and its prid text is not empty.
                        string val = objCeCommandSt.ExecuteScalar().ToString();
                        if (!String.IsNullOrEmpty(val))
                        {
                            ret = true;
                        }
                    }
                }
                objCeConn.Close();
            }
            return ret;
        }


        //========================================================================
        // Function: Lookup
        // Returns access to an SQL Server Ce Database table
        //========================================================================
        public DataRow[] Lookup(string tableName, string where = "1=1")
        {
            // The table name and where clause go into the SQL as given; the default "1=1" returns
            // every row, and Select() with no filter returns all filled rows as an array.
            DataTable ThisTable = new DataTable(tableName);
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                using (SqlCeDataAdapter objDataAdapter = new SqlCeDataAdapter("SELECT * FROM " + tableName + " WHERE " + where, objCeConn))
                {
                    objDataAdapter.Fill(ThisTable);
                }
                objCeConn.Close();
            }
            return ThisTable.Select();
        }

        //========================================================================
        // GetChartCount - returns the number of charts in the mbl database
        //========================================================================
        public int GetChartCount()
        {
            int ret = 0;
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                SqlCeCommand CeCommand = new SqlCeCommand("select count(prid) from pr_main", objCeConn);
                ret = Convert.ToInt32(CeCommand.ExecuteScalar().ToString());
                objCeConn.Close();
            }
            return ret;
        }

        //========================================================================
        // CheckPermission - Checks if the user is authorized to use this mod
        //========================================================================
        public bool CheckPermission(int privID, int userID)
        {
            bool ret = false;
            using (SqlCeConnection objCeConn = new SqlCeConnection(GetConnectionString()))
            {
                objCeConn.Open();
                // Joins the user's roles to the privileges each role grants; a count above zero
                // means at least one of the user's roles holds privID.
                string alpSql = string.Format("select count(r.role_id) from sec_role_user sru, sec_role r, sec_role_priv srp where sru.user_id={0} and sru.role_id = r.role_id "
                                            +    " and r.role_id = srp.role_id and srp.priv_id = {1}", userID.ToString(), privID);
                using (SqlCeCommand alpExists = new SqlCeCommand(alpSql, objCeConn))
                {
                    int alpCount = (int)alpExists.ExecuteScalar();
                    if (alpCount > 0) ret = true;
                }
                objCeConn.Close();
            }
            return ret;
        }

        //========================================================================
        // LogDB - logs application commentary for debugging
        //========================================================================
        public void LogDB(string message)
        {
            // Set up text to log
            string line = "";

            // Add message and timestamp
            line = DateTime.Now + ": " + message + Environment.NewLine;

            // Write to db log file
            TextWriter tsw = TextWriter.Synchronized(new StreamWriter("DBLog.txt", true));
            // Appends to DBLog.txt in the current working directory, opening and closing the file
            // on every call.
            tsw.Write(line);
            tsw.Close();
            tsw.Dispose();
        }
        public DataTable GetDataTable(string tableName)
        {
            // Passes null column names, which the other overload ignores and always selects every
            // column.
            return GetDataTable(tableName, null);
        }

        // columnNames is not used
        public DataTable GetDataTable(string tableName, string[] columnNames)
        {
            string sql = "select * from " + tableName;

            DataTable ret = new DataTable(tableName);
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                using (SqlCeDataAdapter objDataAdapter = new SqlCeDataAdapter(sql, objCeConn))
                {
                    objDataAdapter.Fill(ret);
                }
            }
            return ret;
        }

        //========================================================================
        // ColumnExists
        // Scans the local table columns and looks for the column in question
        //========================================================================
        public bool ColumnExists(string tablename, string columnname)
        {
            bool ret = false;
            DataTable colData = new DataTable();
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                // Fill opens and closes the connection itself when it is closed; table and column
                // names are compared upper-cased, so the check ignores case.
                SqlCeDataAdapter da = new SqlCeDataAdapter(
                    @"select table_name, column_name, data_type from information_schema.columns 
                    where upper(table_name)=@tablename and upper(column_name)=@columnname", objCeConn);
                da.SelectCommand.Parameters.AddWithValue("@tablename", tablename.ToUpper());
                da.SelectCommand.Parameters.AddWithValue("@columnname", columnname.ToUpper());
                da.Fill(colData);
                if (colData.Rows.Count > 0) ret = true;
            }
            return ret;
        }

        //========================================================================
        // CreateColumn
        // Adds a nullable column of the given data type to a local table
        //========================================================================
        public void CreateColumn(string tablename, string columnname, string datatype)
        {
            DataTable colData = new DataTable();
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                objCeConn.Open();
                // Adds the column as nullable so existing rows can take it, holding NULL; only the
                // table name is upper-cased, and the column name and type go in as given.
                SqlCeCommand executeSQL = new SqlCeCommand(string.Format(@"alter table {0} add {1} {2} null;", 
                                                           tablename.ToUpper(), columnname, datatype), objCeConn);
                executeSQL.ExecuteNonQuery();
                objCeConn.Close();
            }
        }


        //========================================================================
        // SpecialCaseCorrectTable
        // This method takes care of datatype problems found in SqlServerCe. 
        // Any column which is Varbinary or image is transposed properly for mbl
        //========================================================================
        public void SpecialCaseCorrectTable(DataSet localTables)
        {
            DataTable colData = new DataTable();
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                // Lists every image or varbinary column in the local database once, then matches
                // them per table below.
                SqlCeDataAdapter da = new SqlCeDataAdapter("select table_name, column_name, data_type from information_schema.columns where data_type='image' or data_type='varbinary'", objCeConn);
                da.Fill(colData);
            }
            // DataColumn.DataType can't be changed once a table holds data, so run this on the
            // DataSet's tables before they are filled.
            for (int z = 0; z < localTables.Tables.Count; z++)
            {
                DataTable mdbTable = localTables.Tables[z];

                // The DataSet table name is upper-cased to match the table names in the schema
                // list.
                DataRow[] columns = colData.Select("TABLE_NAME = '" + mdbTable.TableName.ToUpper() + "'");
                if (columns.Length > 0)
                {
                    foreach (DataRow col in columns)
                    {
                        // Both image and varbinary columns become byte arrays, and only when the
                        // DataSet table actually has that column.
                        if (col["DATA_TYPE"].Equals("image") && mdbTable.Columns.Contains(col["COLUMN_NAME"].ToString()))
                            mdbTable.Columns[col["COLUMN_NAME"].ToString()].DataType = System.Type.GetType("System.Byte[]");

                        if (col["DATA_TYPE"].Equals("varbinary") && mdbTable.Columns.Contains(col["COLUMN_NAME"].ToString()))
                            mdbTable.Columns[col["COLUMN_NAME"].ToString()].DataType = System.Type.GetType("System.Byte[]");
                    }
                }
            }
        }

        /// <summary>
        /// Replaces _connection with a new open connection on each call.
        /// </summary>
        public void OpenConnection()
        {
            _connection = new SqlCeConnection(_connectionString);
            _connection.Open();
        }
        public void CloseConnection()
        {
            // Swallows failures, including a null _connection when OpenConnection was never
            // called.
            try
            {
                _connection.Close();
            }
            catch { }
        }
        //========================================================================
        // ImportLocalDataFromTable
        // Inserts records from the data in passed data table.
        // Returns integer - Does not return success, but count of rows added.
        //========================================================================
        public int ImportLocalDataFromTable(DataTable fillTable)
        {
            // Set to 1 after Update succeeds, so the result is 0 for an empty table and 1
            // otherwise, whatever the number of rows.
            int inserted = 0;

            string sql = "";
            string tableName = "";
            string columns = "";

            if (fillTable.Rows.Count > 0)
            {
                XmlDocument colNames = GetColumnsInLocalTable(fillTable);
                XmlNodeList tmpCols = colNames.SelectNodes("/RESULTS/COLUMNS");
                // The COLUMNS element holds the comma-joined, bracketed names found in both
                // tables; fillTable columns missing locally are left out.
                columns = tmpCols[0].InnerXml;
                tableName = fillTable.TableName;

                // First, need to clear the local table to import new...
                sql = "DELETE FROM " + tableName;
                // Clears every existing row first so the import replaces the table's contents
                // instead of merging with them.
                using (SqlCeCommand CeCommand = new SqlCeCommand(sql, _connection))
                {
                    CeCommand.ExecuteNonQuery();
                }
                // The SELECT names only the shared columns, so the builder's INSERT writes just
                // those columns.
                sql = "SELECT " + columns + " FROM " + tableName;

                // Now create an insert command on the data table
                SqlCeDataAdapter insertAdapter = new SqlCeDataAdapter(sql, _connection);
                SqlCeCommandBuilder commands = new SqlCeCommandBuilder(insertAdapter);
                // SqlCeCommandBuilder derives the INSERT from the SELECT's schema; the adapter
                // needs it set before Update.
                insertAdapter.InsertCommand = commands.GetInsertCommand();
                try
                {
                    // import updated records into the database.
                    insertAdapter.Update(fillTable);
                    // DataAdapter.Update sends only rows in the Added state, so fillTable rows
                    // that were accepted or loaded unchanged are not inserted.
                    insertAdapter.Dispose();
                    inserted = 1;
                }
                catch (Exception e) { throw new ComConfigurationException("Problem inserting rows into " + tableName + ". " + e.Message + " SQL: " + sql + "DS: " + fillTable.DataSet.GetXml()); }
            }
            return inserted;
        }

        //========================================================================
        // GetColumnsFromLocalTable
        // Performs a SELECT TOP(1) * and returns the columns of the table
        // selected
        //========================================================================
        public DataColumnCollection GetColumnsFromLocalTable(string tableName)
        {
            DataTable columnCheck = new DataTable();
            using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
            {
                try
                {
                    // TOP(1) only fetches the schema; Fill adds the columns even when the table
                    // has no rows.
                    SqlCeDataAdapter da = new SqlCeDataAdapter("select top(1) * from " + tableName.ToUpper(), objCeConn);
                    da.Fill(columnCheck);
                    
                }
                catch (SqlCeException e)
                {
                    // A missing local table is not an error here: an empty column collection comes
                    // back, and every fillTable column then counts as missing.
                    if (e.Message.Contains("specified table does not exist")) { }
                    else
                        throw new ComCommunicationsException(e.Message);
                }
            }
            return columnCheck.Columns;
        }

        //========================================================================
        // GetColumnsInLocalTable
        // Compare columns in the local table to the columns in the dataset.
        // throw out any that don't agree
        //========================================================================
        public XmlDocument GetColumnsInLocalTable(DataTable fillTable)
        {
            XmlDocument ret = new XmlDocument();
            XmlElement root = ret.CreateElement("RESULTS");
            ret.AppendChild(root);
            string allcolumns = "";

            DataColumnCollection nextTableColumns = fillTable.Columns;

            DataColumnCollection localColumns = GetColumnsFromLocalTable(fillTable.TableName);
            try
            {
                using (SqlCeConnection objCeConn = new SqlCeConnection(_connectionString))
                {
                    // String together the column names of mtch values...
                    for (int i = 0; i < nextTableColumns.Count; i++)
                    {
                        if (localColumns.Contains(nextTableColumns[i].ColumnName))
                        {
                            // Each match adds ",[Name] "; with matches A and B the text is ",[A]
                            // ,[B] ", and Substring(1) below makes it "[A] ,[B] ".
                            allcolumns = allcolumns + ",[" + nextTableColumns[i].ColumnName.ToString() + "] ";
                        }
                        else
                        {
                            // Each unmatched column is recorded as RESULTS/MISSINGCOLUMN with
                            // TABLE and COLUMN children, both upper-cased.
                            XmlElement result = ret.CreateElement("MISSINGCOLUMN");
                            ret.DocumentElement.AppendChild(result);
                            XmlElement tbl = ret.CreateElement("TABLE");
                            XmlElement cl = ret.CreateElement("COLUMN");
                            XmlText namtbl = ret.CreateTextNode(fillTable.TableName.ToUpper());
                            XmlText nam = ret.CreateTextNode(nextTableColumns[i].ColumnName.ToUpper().ToString());
                            result.AppendChild(tbl);
                            result.AppendChild(cl);
                            tbl.AppendChild(namtbl);
                            cl.AppendChild(nam);
                        }
                    }
                    // With no matching columns the string is empty, so Substring(1) throws and the
                    // catch rethrows it as a ComConfigurationException.
                    allcolumns = allcolumns.Substring(1);
                }
            }
            catch (Exception e)
            {
                throw new ComConfigurationException(e.Message + ". localColumnns: " + localColumns.Count.ToString() + "Columns: " + allcolumns + " Table: " + fillTable.TableName + "Dataset: " + fillTable.DataSet.GetXml());
            }
            // A single COLUMNS element is appended after all MISSINGCOLUMN elements;
            // ImportLocalDataFromTable reads the first one.
            XmlElement allCol = ret.CreateElement("COLUMNS");
            XmlText strAllCol = ret.CreateTextNode(allcolumns);
            ret.DocumentElement.AppendChild(allCol);
            allCol.AppendChild(strAllCol);
            return ret;
        }
    }
}
