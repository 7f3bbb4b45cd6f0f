/*
 * Exercises meldaRel's mobileDatabase against a real SQL Server Compact file in a temporary folder
 * of its own. The constructor creates the database with the connection string mobileDatabase
 * builds, then runs the Schema DDL one statement at a time. Each test drives mobileDatabase's
 * import, lookup, permission, chart and catalog methods and checks both the values and the .NET
 * types they return. xUnit builds a new instance per test, so every test starts from an empty
 * database, and Dispose removes the folder. Execute and Services are helpers, one for
 * parameterised SQL, one for a downloaded-style SERVICES table.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using meldaRel;
using Xunit;

namespace telviRo.Tests.SqlServerCe
{
    /// <summary>
    /// The SQL Server Compact stand-in as meldaRel's mobileDatabase uses it: a database made with
    /// the connection string mobileDatabase builds (password and SQL Server Compact keywords), the
    /// schema in SQL Server Compact's DDL as the mobile server sends it, rows imported through
    /// ImportLocalDataFromTable's command builder, and mobileDatabase's own queries read back.
    /// </summary>
    public class MobileDatabaseTests : IDisposable
    {
        /// <summary>
        /// SQL Server Compact runs one statement per command, so statements are joined by
        /// "\r\nGO\r\n" and split in the constructor; the last one needs no trailing separator. The
        /// tables mix inline and ALTER TABLE constraints, an IDENTITY key, a getdate() default and
        /// an image column, so the tests can read those types back.
        /// </summary>
        private const string Schema =
            "CREATE TABLE [SERVICES] ([SERVICE_ID] numeric(18,0) NOT NULL, [CMDFAC_ID] numeric(18,0) NULL, [REGION_ID] numeric(18,0) NULL, " +
            "[NAME] nvarchar(50) NULL, [CREATED] datetime NULL, [ACTIVE] bit NULL, [LOGO] image NULL, CONSTRAINT [PK_SERVICES] PRIMARY KEY ([SERVICE_ID]))\r\nGO\r\n" +
            "CREATE TABLE [PR_MAIN] ([PRID] int IDENTITY (1,1) NOT NULL, [PTID] numeric(18,0) NULL, [DT_DISP] datetime DEFAULT (getdate()), CONSTRAINT [PK_PR_MAIN] PRIMARY KEY ([PRID]))\r\nGO\r\n" +
            "CREATE TABLE [SEC_ROLE] ([ROLE_ID] numeric(18,0) NOT NULL, [NAME] nvarchar(50) NULL)\r\nGO\r\n" +
            "CREATE TABLE [SEC_ROLE_USER] ([ROLE_ID] numeric(18,0) NOT NULL, [USER_ID] numeric(18,0) NOT NULL)\r\nGO\r\n" +
            "CREATE TABLE [SEC_ROLE_PRIV] ([ROLE_ID] numeric(18,0) NOT NULL, [PRIV_ID] numeric(18,0) NOT NULL)\r\nGO\r\n" +
            "ALTER TABLE [SEC_ROLE] ADD CONSTRAINT [PK_SEC_ROLE] PRIMARY KEY ([ROLE_ID])\r\nGO\r\n" +
            "ALTER TABLE [SEC_ROLE_USER] ADD CONSTRAINT [SEC_ROLE_USER_FK] FOREIGN KEY ([ROLE_ID]) REFERENCES [SEC_ROLE] ([ROLE_ID])";

        private readonly string folder;
        private readonly string path;
        private readonly mobileDatabase db;

        public MobileDatabaseTests()
        {
            this.folder = Path.Combine(Path.GetTempPath(), "sqlce-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.folder);
            this.path = Path.Combine(this.folder, "telviRo.sdf");
            this.db = new mobileDatabase(this.path);

            // mobileDatabase.Create does this, then sets Windows file permissions (not on Mono).
            using (var engine = new SqlCeEngine(this.db.GetConnectionString()))
                engine.CreateDatabase();
            // The DDL runs in order on one connection: SEC_ROLE's primary key must be added before
            // the foreign key that references it.
            using (var cn = new SqlCeConnection(this.db.GetConnectionString()))
            {
                cn.Open();
                foreach (string ddl in Schema.Split(new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                    using (var command = new SqlCeCommand(ddl, cn))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the folder with the .sdf inside it; xUnit calls this after each test.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Each call opens and closes its own connection, independent of whether db has one open.
        /// </summary>
        private void Execute(string sql, params SqlCeParameter[] parameters)
        {
            using (var cn = new SqlCeConnection(this.db.GetConnectionString()))
            {
                cn.Open();
                using (var command = new SqlCeCommand(sql, cn))
                {
                    command.Parameters.AddRange(parameters);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Rows are object arrays in column order: id, name, created, active, not-local. NOT_LOCAL
        /// has no local column, and CMDFAC_ID, REGION_ID and LOGO are absent, so the import test
        /// expects mismatched columns to go through.
        /// </summary>
        private static DataTable Services(params object[][] rows)
        {
            var ds = new DataSet();
            DataTable table = ds.Tables.Add("SERVICES");
            table.Columns.Add("SERVICE_ID", typeof(decimal));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("CREATED", typeof(DateTime));
            table.Columns.Add("ACTIVE", typeof(bool));
            table.Columns.Add("NOT_LOCAL", typeof(string));
            foreach (object[] row in rows) table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void ImportsDownloadedRowsAndReadsThemBackWithSqlServerCompactTypes()
        {
            var created = new DateTime(2016, 8, 24, 13, 45, 10, 250);

            // One connection is held open across both imports and closed before the read-back.
            this.db.OpenConnection();
            this.db.ImportLocalDataFromTable(Services(new object[] { 7m, "Old Service", created, false, "x" }));
            // A second download replaces the table's rows.
            this.db.ImportLocalDataFromTable(Services(new object[] { 42m, "County EMS", created, true, "x" }));
            this.db.CloseConnection();

            // 42 rather than 7 shows the first import's row is gone.
            Assert.Equal(42, this.db.GetServiceID());
            // SQL Server Compact compares text without regard to case.
            DataRow[] rows = this.db.Lookup("SERVICES", "NAME = 'county ems'");
            DataRow service = Assert.Single(rows);
            Assert.Equal(42m, service["SERVICE_ID"]);
            // The time round-trips exactly: its 250 milliseconds fall on one of datetime's
            // 1/300-second steps.
            Assert.Equal(created, service["CREATED"]);
            Assert.Equal(true, service["ACTIVE"]);
            Assert.Equal(DBNull.Value, service["LOGO"]);
            // LOGO is typed byte[] from the image column even though the row holds null.
            Assert.Equal(typeof(byte[]), service.Table.Columns["LOGO"].DataType);
        }

        [Fact]
        public void IdentityKeysAndCountsComeBackAsTheCallersCastThem()
        {
            // IDENTITY(1,1) gives these rows PRID 1 and 2, and DT_DISP is filled by its getdate()
            // default.
            this.Execute("INSERT INTO PR_MAIN (PTID) VALUES (@PTID)", new SqlCeParameter("@PTID", 5m));
            this.Execute("INSERT INTO PR_MAIN (PTID) VALUES (@PTID)", new SqlCeParameter("@PTID", 6m));
            this.Execute("INSERT INTO SEC_ROLE (ROLE_ID, NAME) VALUES (@ROLE_ID, @NAME)", new SqlCeParameter("@ROLE_ID", 1m), new SqlCeParameter("@NAME", "Medic"));
            this.Execute("INSERT INTO SEC_ROLE_USER (ROLE_ID, USER_ID) VALUES (@ROLE_ID, @USER_ID)", new SqlCeParameter("@ROLE_ID", 1m), new SqlCeParameter("@USER_ID", 10m));
            // Role 1 ties user 10 to privilege 300, so only that pair passes CheckPermission
            // below.
            this.Execute("INSERT INTO SEC_ROLE_PRIV (ROLE_ID, PRIV_ID) VALUES (@ROLE_ID, @PRIV_ID)", new SqlCeParameter("@ROLE_ID", 1m), new SqlCeParameter("@PRIV_ID", 300m));

            // CheckPermission casts count(...) to int and GetChartCount reads count(prid).
            Assert.True(this.db.CheckPermission(300, 10));
            Assert.False(this.db.CheckPermission(301, 10));
            Assert.Equal(2, this.db.GetChartCount());
            // ChartExists takes a ulong; 3 lies past the highest identity issued.
            Assert.True(this.db.ChartExists(2UL));
            Assert.False(this.db.ChartExists(3UL));
            DataRow chart = this.db.Lookup("PR_MAIN", "PRID = 2")[0];
            // PRID comes back as int, the IDENTITY column's type, so it is compared with 2, not
            // 2m.
            Assert.Equal(2, chart["PRID"]);
            Assert.IsType<DateTime>(chart["DT_DISP"]);
        }

        [Fact]
        public void SchemaQueriesAnswerFromTheDatabaseCatalog()
        {
            // Lowercase names still find SERVICES.NAME, so the lookup ignores case.
            Assert.True(this.db.ColumnExists("services", "name"));
            Assert.False(this.db.ColumnExists("services", "note"));
            // NOTE is added to the live table, and the later column list sees it.
            this.db.CreateColumn("services", "NOTE", "nvarchar(20)");
            Assert.True(this.db.ColumnExists("SERVICES", "NOTE"));

            // select top(1) * on a missing table is read as "no columns" from SQL Server Compact's message.
            Assert.Empty(this.db.GetColumnsFromLocalTable("NO_SUCH_TABLE"));
            Assert.True(this.db.GetColumnsFromLocalTable("services").Contains("NOTE"));

            // Image columns, found in INFORMATION_SCHEMA.COLUMNS, are retyped to byte[].
            var ds = new DataSet();
            // The table has no rows, so LOGO's DataType may still be changed; a DataColumn refuses
            // a type change once it holds data.
            DataTable downloaded = ds.Tables.Add("SERVICES");
            downloaded.Columns.Add("LOGO", typeof(string));
            this.db.SpecialCaseCorrectTable(ds);
            Assert.Equal(typeof(byte[]), downloaded.Columns["LOGO"].DataType);
        }
    }
}
