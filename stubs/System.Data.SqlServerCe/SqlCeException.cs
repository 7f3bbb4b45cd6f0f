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
        /// Words an SQLite error as SQL Server Compact words the same fault.
        /// </summary>
        internal static SqlCeException From(SqliteException error, string commandText)
        {
            // Mono.Data.Sqlite puts "SQLite error" on the first line and SQLite's own text after it.
            string[] lines = error.Message.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string text = lines[lines.Length - 1].Trim();
            Match m;

            if ((m = Regex.Match(text, @"^no such table: (?:\w+\.)?(.+)$")).Success)
                return new SqlCeException(string.Format("The specified table does not exist. [ {0} ]", m.Groups[1].Value), error);
            if ((m = Regex.Match(text, @"^no such column: (.+)$")).Success)
                return new SqlCeException(string.Format("The column name is not valid. [ Node name (if any) = ,Column name = {0} ]", m.Groups[1].Value), error);
            if ((m = Regex.Match(text, @"^table (.+) already exists$")).Success)
                return new SqlCeException(string.Format("The table already exists. [ {0} ]", m.Groups[1].Value.Trim('"', '[', ']')), error);
            if ((m = Regex.Match(text, @"^index (.+) already exists$")).Success)
                return new SqlCeException(string.Format("The specified index already exists. [ {0} ]", m.Groups[1].Value), error);
            if ((m = Regex.Match(text, @"^duplicate column name: (.+)$")).Success)
                return new SqlCeException(string.Format("A column ID occurred more than once in the specification. [ {0} ]", m.Groups[1].Value), error);
            if ((m = Regex.Match(text, @"^UNIQUE constraint failed: ([^.]+)\.(.+)$")).Success)
                return new SqlCeException(string.Format("A duplicate value cannot be inserted into a unique index. [ Table name = {0},Constraint name = {1} ]", m.Groups[1].Value, m.Groups[2].Value), error);
            if ((m = Regex.Match(text, @"^NOT NULL constraint failed: ([^.]+)\.(.+)$")).Success)
                return new SqlCeException(string.Format("The column cannot contain null values. [ Column name = {1},Table name = {0} ]", m.Groups[1].Value, m.Groups[2].Value), error);
            if (text.StartsWith("FOREIGN KEY constraint failed", StringComparison.Ordinal))
            {
                bool delete = commandText != null && Regex.IsMatch(commandText, @"^\s*(DELETE|DROP)\b", RegexOptions.IgnoreCase);
                return new SqlCeException(delete
                    ? "The primary key value cannot be deleted because references to this key still exist."
                    : "A foreign key value cannot be inserted because a corresponding primary key value does not exist.", error);
            }
            if ((m = Regex.Match(text, "^near \"(.*)\": syntax error$")).Success)
                return new SqlCeException(string.Format("There was an error parsing the query. [ Token in error = {0} ]", m.Groups[1].Value), error);
            if (text.StartsWith("Insufficient parameters", StringComparison.Ordinal))
                return new SqlCeException("The parameterized query expects a parameter value which was not supplied.", error);
            if (text.Contains("file is not a database") || text.Contains("malformed"))
                return new SqlCeException("The database file may be corrupted. Run the repair utility to check the database file.", error);
            if (text.Contains("database is locked") || text.Contains("busy"))
                return new SqlCeException("SQL Server Compact timed out waiting for a lock.", error);
            return new SqlCeException(text, error);
        }
    }
}
