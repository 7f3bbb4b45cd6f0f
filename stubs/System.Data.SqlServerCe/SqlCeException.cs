// Stand-in for SQL Server Compact's SqlCeException (System.Data.SqlServerCe), raised by this
// SQLite-backed replacement with the messages SQL Server Compact gives for the same faults.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The error a SQL Server Compact operation raises; Message reads as SQL Server Compact words it.
    /// </summary>
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        internal SqlCeException(string message)
            : base(message)
        {
        }

        internal SqlCeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Words an SQLite error as SQL Server Compact words the faults its callers look for (a
        /// missing table, a table or column made twice); other errors keep SQLite's text.
        /// </summary>
        internal static SqlCeException From(SqliteException error)
        {
            // Mono.Data.Sqlite puts "SQLite error" on the first line and SQLite's own text after it.
            string[] lines = error.Message.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string text = lines[lines.Length - 1].Trim();
            Match m;

            if ((m = Regex.Match(text, @"^no such table: (?:\w+\.)?(.+)$")).Success)
                return new SqlCeException(string.Format("The specified table does not exist. [ {0} ]", m.Groups[1].Value), error);
            if ((m = Regex.Match(text, @"^table (.+) already exists$")).Success)
                return new SqlCeException(string.Format("The table already exists. [ {0} ]", m.Groups[1].Value.Trim('"', '[', ']')), error);
            if ((m = Regex.Match(text, @"^duplicate column name: (.+)$")).Success)
                return new SqlCeException(string.Format("A column ID occurred more than once in the specification. [ {0} ]", m.Groups[1].Value), error);
            return new SqlCeException(text, error);
        }
    }
}
