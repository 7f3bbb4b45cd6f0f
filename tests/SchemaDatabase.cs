using System;
using System.IO;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Tests
{
    /// <summary>
    /// Makes a test's local database as the program gets it: a new database on which the program's
    /// schema script (004_telviRo/src/Data/Schema/telviRo.sql, copied beside the tests) runs
    /// statement by statement, split on "\r\nGO" as meldaRel splits the server's DDL.
    /// </summary>
    internal static class SchemaDatabase
    {
        public static void Create(Database database)
        {
            database.Create();
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telviRo.sql"));
            foreach (string statement in script.Split(new[] { "\r\nGO" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (statement.Trim().Length > 0)
                    database.CreateCommand(statement.Trim()).AsNonQuery();
            }
        }
    }
}
