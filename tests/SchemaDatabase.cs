using System;
using System.IO;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Tests
{
    /// <summary>
    /// Makes a test's local database as the program gets it: a new database on which the schema
    /// script telviRo.exe ships runs statement by statement, split on "\r\nGO" as meldaRel splits
    /// the server's DDL.
    /// </summary>
    internal static class SchemaDatabase
    {
        public static void Create(Database database)
        {
            database.Create();
            using (var script = new StreamReader(typeof(Database).Assembly.GetManifestResourceStream("telviRo.Data.Schema.telviRo.sql")))
            {
                foreach (string statement in script.ReadToEnd().Split(new[] { "\r\nGO" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (statement.Trim().Length > 0)
                        database.CreateCommand(statement.Trim()).AsNonQuery();
                }
            }
        }
    }
}
