using System;
using System.IO;
using telviRo.Framework.Cache;
using telviRo.Data.Repositories;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Tests
{
    /// <summary>
    /// A test's local database as the program gets it, in a temporary folder: a new database on
    /// which the program's schema script (telviRo/src/Data/Schema/telviRo.sql, copied beside
    /// the tests) runs statement by statement, split on "\r\nGO" as meldaRel splits the server's
    /// DDL; DataContext then knows its tables, as ApplicationController prepares it.
    /// </summary>
    internal sealed class SchemaDatabase : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "schema-" + Guid.NewGuid().ToString("N"));
        private readonly ConnectionManager manager;

        public SchemaDatabase()
        {
            Directory.CreateDirectory(this.folder);
            this.manager = new ConnectionManager(string.Format("data source={0};password={1};encrypt database=TRUE;", Path.Combine(this.folder, "telviRo.sdf"), "secret"));
            this.Database = new Database(this.manager);
            this.Database.Create();
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telviRo.sql"));
            foreach (string statement in script.Split(new[] { "\r\nGO" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (statement.Trim().Length > 0)
                    this.Database.CreateCommand(statement.Trim()).AsNonQuery();
            }

            DataContext.Current.Database = this.Database;
            DataStore.Current.Clear();
            DataContext.Current.PopulateTableMetadata(new SqlCeMetadataProvider(this.Database).GetAllTables(), true);
        }

        public Database Database { get; private set; }

        /// <summary>
        /// Runs the SQL with its values as the parameters @p0, @p1, ... (text as nvarchar, the rest
        /// as numeric, as the schema's columns hold them).
        /// </summary>
        public void Execute(string sql, params object[] values)
        {
            ICommand command = this.Database.CreateCommand(sql);
            for (int i = 0; i < values.Length; i++)
                command.AddParameter("@p" + i, values[i] is string ? System.Data.SqlDbType.NVarChar : System.Data.SqlDbType.Decimal, values[i]);
            command.AsNonQuery();
        }

        public void Dispose()
        {
            DataStore.Current.Clear();
            this.Database.CloseConnection();
            this.manager.Dispose();
            Directory.Delete(this.folder, true);
        }
    }
}
