// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): what one open
// connection knows of its database file: the password kept with it, the tables and their column
// types, SQL Server Compact's INFORMATION_SCHEMA views, and the data definition SQLite lacks.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Catalog and data definition work on one SQLite connection.
    /// </summary>
    internal sealed class SqlCeCatalog
    {
        /// <summary>
        /// PRAGMA application_id of a database created with a password; PRAGMA user_version then
        /// holds a stamp of that password.
        /// </summary>
        private const int PasswordMark = 0x53434550;

        private readonly SqliteConnection connection;
        private int tablesVersion = -1;
        private Dictionary<string, Dictionary<string, string>> tables;
        private int informationSchemaVersion = -1;

        public SqlCeCatalog(SqliteConnection connection)
        {
            this.connection = connection;
        }

        #region Password

        public static int PasswordStamp(string password)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToInt32(sha.ComputeHash(Encoding.UTF8.GetBytes(password)), 0);
        }

        /// <summary>
        /// Keeps a stamp of the password in the database header, as SQL Server Compact keeps the
        /// password with the database it creates.
        /// </summary>
        public void SetPassword(string password)
        {
            if (string.IsNullOrEmpty(password)) return;
            this.Execute("PRAGMA application_id = " + PasswordMark.ToString(CultureInfo.InvariantCulture));
            this.Execute("PRAGMA user_version = " + PasswordStamp(password).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Whether the password opens the database: any password opens one created without.
        /// </summary>
        public bool PasswordMatches(string password)
        {
            if (Convert.ToInt32(this.Scalar("PRAGMA application_id"), CultureInfo.InvariantCulture) != PasswordMark) return true;
            int stamp = Convert.ToInt32(this.Scalar("PRAGMA user_version"), CultureInfo.InvariantCulture);
            return !string.IsNullOrEmpty(password) && PasswordStamp(password) == stamp;
        }

        #endregion

        #region Tables and columns

        /// <summary>
        /// Each table's columns with their declared types, read again when the schema changes.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> Tables
        {
            get
            {
                int version = Convert.ToInt32(this.Scalar("PRAGMA main.schema_version"), CultureInfo.InvariantCulture);
                if (this.tables == null || version != this.tablesVersion)
                {
                    var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                    foreach (string table in this.TableNames())
                    {
                        var columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (object[] column in this.Rows("PRAGMA table_info(" + SqlCeSyntax.Quote(table) + ")"))
                            columns[(string)column[1]] = column[2] as string ?? string.Empty;
                        result[table] = columns;
                    }
                    this.tables = result;
                    this.tablesVersion = version;
                }
                return this.tables;
            }
        }

        private List<string> TableNames()
        {
            return this.Rows("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite!_%' ESCAPE '!' ORDER BY name")
                       .Select(r => (string)r[0]).ToList();
        }

        /// <summary>
        /// Looks up a column's declared type among the tables a statement names, then in any table.
        /// </summary>
        public Func<string, string> ColumnTypes(IList<SqlCeToken> statement)
        {
            Dictionary<string, Dictionary<string, string>> all = null;
            List<Dictionary<string, string>> named = null;
            return column =>
            {
                if (all == null)
                {
                    all = this.Tables;
                    named = statement.Where(t => t.IsName && all.ContainsKey(t.Name)).Select(t => all[t.Name]).Distinct().ToList();
                }
                string type;
                foreach (Dictionary<string, string> table in named)
                    if (table.TryGetValue(column, out type)) return type;
                foreach (Dictionary<string, string> table in all.Values)
                    if (table.TryGetValue(column, out type)) return type;
                return null;
            };
        }

        #endregion

        #region Statements

        /// <summary>
        /// Turns a SQL Server Compact statement into the SQLite statement to run, or runs it here
        /// and returns null when SQLite needs more than one statement for it (or none, as for SET
        /// IDENTITY_INSERT, since SQLite takes explicit values for an autoincrement key anyway).
        /// </summary>
        public string Prepare(List<SqlCeToken> tokens, Func<string, object> parameterValue)
        {
            if (tokens.Count == 0) return string.Empty;
            int second = SqlCeSyntax.Next(tokens, 0);

            // This statement runs nothing, so a later INSERT that gives explicit values for an
            // IDENTITY column goes through whether IDENTITY_INSERT was set ON or not; SQL Server
            // Compact accepts such values only while IDENTITY_INSERT is ON for that table.
            if (tokens[0].Is("SET") && second > 0 && tokens[second].Is("IDENTITY_INSERT"))
                return null;

            if (tokens[0].Is("CREATE") && second > 0 && tokens[second].Is("TABLE"))
            {
                this.CreateTable(tokens, second);
                return null;
            }

            if (tokens[0].Is("ALTER") && second > 0 && tokens[second].Is("TABLE"))
            {
                this.AlterTable(tokens, SqlCeSyntax.Next(tokens, second));
                return null;
            }

            if (tokens[0].Is("CREATE"))
            {
                // CREATE [UNIQUE] [NONCLUSTERED] INDEX: SQLite has no clustered indexes.
                return SqlCeSyntax.Render(tokens.Where(t => !(t.Is("CLUSTERED") || t.Is("NONCLUSTERED"))));
            }

            if (tokens[0].Is("DROP") && second > 0 && tokens[second].Is("INDEX"))
            {
                // DROP INDEX table.index names the index alone in SQLite.
                int name = SqlCeSyntax.Next(tokens, second);
                return "DROP INDEX " + SqlCeSyntax.Quote(SqlCeSyntax.NameAt(tokens, ref name));
            }

            var views = new HashSet<string>();
            string sql = SqlCeSyntax.Translate(tokens, this.TextColumns(tokens), parameterValue, views);
            if (views.Count > 0) this.FillInformationSchema();
            return sql;
        }

        private Func<string, bool> TextColumns(List<SqlCeToken> tokens)
        {
            if (!tokens.Any(t => t.Is("+"))) return column => false;
            Func<string, string> types = this.ColumnTypes(tokens);
            return column => SqlCeSyntax.IsTextType(types(column));
        }

        private void CreateTable(List<SqlCeToken> tokens, int tableWord)
        {
            int nameAt = SqlCeSyntax.Next(tokens, tableWord);
            string table = SqlCeSyntax.NameAt(tokens, ref nameAt);
            int open = SqlCeSyntax.Next(tokens, nameAt);
            int close = SqlCeSyntax.Match(tokens, open);
            List<List<SqlCeToken>> definitions = SqlCeSyntax.Split(tokens, open + 1, close, ",");

            bool identity;
            bool keyTaken = definitions.Any(d => !SqlCeSyntax.IsConstraint(d) && SqlCeSyntax.DeclaresKey(d, out identity) && identity);
            long? seed = null;
            var rendered = new List<string>();
            foreach (List<SqlCeToken> definition in definitions)
            {
                long? columnSeed;
                rendered.Add(SqlCeSyntax.Definition(definition, keyTaken && !IsIdentity(definition), out columnSeed));
                if (columnSeed.HasValue) seed = columnSeed;
            }

            this.Execute("CREATE TABLE " + SqlCeSyntax.Quote(table) + " (" + string.Join(", ", rendered) + ")");
            if (seed.HasValue && seed.Value != 1)
            {
                using (SqliteCommand command = this.Command("INSERT INTO sqlite_sequence (name, seq) VALUES (@name, @seq)"))
                {
                    command.Parameters.Add(new SqliteParameter("@name", table));
                    command.Parameters.Add(new SqliteParameter("@seq", seed.Value - 1));
                    command.ExecuteNonQuery();
                }
            }
        }

        private static bool IsIdentity(List<SqlCeToken> definition)
        {
            bool identity;
            return !SqlCeSyntax.IsConstraint(definition) && SqlCeSyntax.DeclaresKey(definition, out identity) && identity;
        }

        /// <summary>
        /// ALTER TABLE ADD column(s), ADD CONSTRAINT, DROP CONSTRAINT, ALTER COLUMN and DROP COLUMN;
        /// what SQLite's ALTER TABLE cannot do is done by building the table anew.
        /// </summary>
        private void AlterTable(List<SqlCeToken> tokens, int nameAt)
        {
            string table = SqlCeSyntax.NameAt(tokens, ref nameAt);
            int action = SqlCeSyntax.Next(tokens, nameAt);
            int what = SqlCeSyntax.Next(tokens, action);
            string actual = this.ActualTableName(table);

            if (tokens[action].Is("ADD") && what > 0 && (tokens[what].Is("CONSTRAINT") || tokens[what].Is("PRIMARY") || tokens[what].Is("FOREIGN") || tokens[what].Is("UNIQUE") || tokens[what].Is("CHECK")))
            {
                List<SqlCeToken> constraint = SqlCeSyntax.Trim(tokens.GetRange(what, tokens.Count - what));
                this.Rebuild(actual, definitions =>
                {
                    bool identity;
                    bool keyTaken = definitions.Any(d => SqlCeSyntax.DeclaresKey(d, out identity));
                    long? seed;
                    definitions.Add(SqlCeToken.Tokenize(SqlCeSyntax.Definition(constraint, keyTaken, out seed)));
                });
            }
            else if (tokens[action].Is("ADD"))
            {
                int from = tokens[what].Is("COLUMN") ? SqlCeSyntax.Next(tokens, what) : what;
                foreach (List<SqlCeToken> column in SqlCeSyntax.Split(tokens, from, tokens.Count, ","))
                {
                    long? seed;
                    this.Execute("ALTER TABLE " + SqlCeSyntax.Quote(actual) + " ADD COLUMN " + SqlCeSyntax.Definition(column, true, out seed));
                }
            }
            else if (tokens[action].Is("DROP") && tokens[what].Is("CONSTRAINT"))
            {
                string name = tokens[SqlCeSyntax.Next(tokens, what)].Name;
                this.Rebuild(actual, definitions =>
                {
                    int removed = definitions.RemoveAll(d => string.Equals(SqlCeSyntax.ConstraintName(d), name, StringComparison.OrdinalIgnoreCase) && SqlCeSyntax.IsConstraint(d));
                    if (removed == 0)
                        throw new SqlCeException(string.Format("The constraint specified does not exist. [ Constraint name = {0} ]", name));
                });
            }
            else if (tokens[action].Is("ALTER") && tokens[what].Is("COLUMN"))
            {
                List<SqlCeToken> column = SqlCeSyntax.Trim(tokens.GetRange(SqlCeSyntax.Next(tokens, what), tokens.Count - SqlCeSyntax.Next(tokens, what)));
                this.Rebuild(actual, definitions =>
                {
                    int at = definitions.FindIndex(d => !SqlCeSyntax.IsConstraint(d) && d.Count > 0 && string.Equals(d[0].Name, column[0].Name, StringComparison.OrdinalIgnoreCase));
                    if (at < 0)
                        throw new SqlCeException(string.Format("The column name is not valid. [ Node name (if any) = ,Column name = {0} ]", column[0].Name));
                    if (definitions[at].Any(t => t.Is("AUTOINCREMENT"))) return;
                    long? seed;
                    definitions[at] = SqlCeToken.Tokenize(SqlCeSyntax.Definition(column, true, out seed));
                });
            }
            else
            {
                // DROP COLUMN and RENAME SQLite does itself.
                this.Execute(SqlCeSyntax.Render(tokens));
            }
        }

        private string ActualTableName(string table)
        {
            using (SqliteCommand command = this.Command("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE"))
            {
                command.Parameters.Add(new SqliteParameter("@name", table));
                object name = command.ExecuteScalar();
                if (name == null) throw new SqlCeException(string.Format("The specified table does not exist. [ {0} ]", table));
                return (string)name;
            }
        }

        /// <summary>
        /// Builds a table anew from its own definition as edited, keeping its rows, indexes,
        /// triggers and identity counter: SQLite's way to change constraints and column types.
        /// </summary>
        private void Rebuild(string table, Action<List<List<SqlCeToken>>> edit)
        {
            string createSql;
            using (SqliteCommand command = this.Command("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @name"))
            {
                command.Parameters.Add(new SqliteParameter("@name", table));
                createSql = (string)command.ExecuteScalar();
            }
            List<SqlCeToken> tokens = SqlCeToken.Tokenize(createSql);
            int open = tokens.FindIndex(t => t.Is("("));
            List<List<SqlCeToken>> definitions = SqlCeSyntax.Split(tokens, open + 1, SqlCeSyntax.Match(tokens, open), ",");
            edit(definitions);

            List<string> dependents = new List<string>();
            using (SqliteCommand command = this.Command("SELECT sql FROM sqlite_master WHERE type IN ('index', 'trigger') AND tbl_name = @name AND sql IS NOT NULL"))
            {
                command.Parameters.Add(new SqliteParameter("@name", table));
                using (SqliteDataReader reader = command.ExecuteReader())
                    while (reader.Read()) dependents.Add(reader.GetString(0));
            }
            object sequence;
            using (SqliteCommand command = this.Command("SELECT seq FROM sqlite_sequence WHERE name = @name"))
            {
                command.Parameters.Add(new SqliteParameter("@name", table));
                try { sequence = command.ExecuteScalar(); }
                catch (SqliteException) { sequence = null; }
            }

            const string Building = "__sqlce_rebuild";
            string columns = string.Join(", ", definitions.Where(d => !SqlCeSyntax.IsConstraint(d) && d.Count > 0).Select(d => SqlCeSyntax.Quote(d[0].Name)));
            this.Execute("PRAGMA foreign_keys = OFF");
            try
            {
                this.Execute("SAVEPOINT sqlce_rebuild");
                try
                {
                    this.Execute("CREATE TABLE " + SqlCeSyntax.Quote(Building) + " (" + string.Join(", ", definitions.Select(d => SqlCeSyntax.Render(d))) + ")");
                    this.Execute("INSERT INTO " + SqlCeSyntax.Quote(Building) + " (" + columns + ") SELECT " + columns + " FROM " + SqlCeSyntax.Quote(table));
                    this.Execute("DROP TABLE " + SqlCeSyntax.Quote(table));
                    this.Execute("ALTER TABLE " + SqlCeSyntax.Quote(Building) + " RENAME TO " + SqlCeSyntax.Quote(table));
                    foreach (string sql in dependents) this.Execute(sql);
                    if (sequence != null && !(sequence is DBNull))
                        using (SqliteCommand command = this.Command("UPDATE sqlite_sequence SET seq = MAX(seq, @seq) WHERE name = @name"))
                        {
                            command.Parameters.Add(new SqliteParameter("@seq", Convert.ToInt64(sequence, CultureInfo.InvariantCulture)));
                            command.Parameters.Add(new SqliteParameter("@name", table));
                            command.ExecuteNonQuery();
                        }
                    this.Execute("RELEASE sqlce_rebuild");
                }
                catch
                {
                    this.Execute("ROLLBACK TO sqlce_rebuild");
                    this.Execute("RELEASE sqlce_rebuild");
                    throw;
                }
            }
            finally
            {
                this.Execute("PRAGMA foreign_keys = ON");
            }
        }

        #endregion

        #region INFORMATION_SCHEMA

        /// <summary>
        /// Fills this connection's temporary INFORMATION_SCHEMA_TABLES, _COLUMNS, _INDEXES and
        /// _KEY_COLUMN_USAGE tables (what INFORMATION_SCHEMA.X is rewritten to) from SQLite's
        /// catalog, again whenever the schema has changed.
        /// </summary>
        private void FillInformationSchema()
        {
            int version = Convert.ToInt32(this.Scalar("PRAGMA main.schema_version"), CultureInfo.InvariantCulture);
            if (version == this.informationSchemaVersion) return;

            const string Text = " nvarchar(128) COLLATE NOCASE";
            this.Execute("DROP TABLE IF EXISTS temp.INFORMATION_SCHEMA_TABLES");
            this.Execute("DROP TABLE IF EXISTS temp.INFORMATION_SCHEMA_COLUMNS");
            this.Execute("DROP TABLE IF EXISTS temp.INFORMATION_SCHEMA_INDEXES");
            this.Execute("DROP TABLE IF EXISTS temp.INFORMATION_SCHEMA_KEY_COLUMN_USAGE");
            this.Execute("CREATE TEMP TABLE INFORMATION_SCHEMA_TABLES (TABLE_SCHEMA" + Text + ", TABLE_NAME" + Text + ", TABLE_TYPE" + Text + ")");
            // These temporary tables carry only the columns named here. SQL Server Compact's
            // INFORMATION_SCHEMA views have more, COLUMN_DEFAULT and NUMERIC_PRECISION among them
            // in COLUMNS, so a query that asks for one of those finds no such column here.
            this.Execute("CREATE TEMP TABLE INFORMATION_SCHEMA_COLUMNS (TABLE_NAME" + Text + ", COLUMN_NAME" + Text + ", ORDINAL_POSITION int, IS_NULLABLE" + Text
                + ", DATA_TYPE" + Text + ", CHARACTER_MAXIMUM_LENGTH int, AUTOINC_NEXT bigint)");
            this.Execute("CREATE TEMP TABLE INFORMATION_SCHEMA_INDEXES (TABLE_NAME" + Text + ", INDEX_NAME" + Text + ", PRIMARY_KEY bit, COLUMN_NAME" + Text + ")");
            this.Execute("CREATE TEMP TABLE INFORMATION_SCHEMA_KEY_COLUMN_USAGE (CONSTRAINT_NAME" + Text + ", TABLE_NAME" + Text + ", COLUMN_NAME" + Text + ")");

            var sequences = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            if (this.Scalar("SELECT name FROM sqlite_master WHERE name = 'sqlite_sequence'") != null)
                foreach (object[] row in this.Rows("SELECT name, seq FROM sqlite_sequence"))
                    sequences[(string)row[0]] = Convert.ToInt64(row[1], CultureInfo.InvariantCulture);

            this.Execute("SAVEPOINT sqlce_information_schema");
            foreach (object[] master in this.Rows("SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite!_%' ESCAPE '!' ORDER BY name"))
            {
                string table = (string)master[0];
                string quoted = SqlCeSyntax.Quote(table);
                this.Insert("INFORMATION_SCHEMA_TABLES", null, table, "TABLE");

                bool autoincrement = ((string)master[1]).IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0;
                var key = new List<string>();
                foreach (object[] column in this.Rows("PRAGMA table_info(" + quoted + ")"))
                {
                    string name = (string)column[1];
                    string type = column[2] as string ?? string.Empty;
                    bool primary = Convert.ToInt64(column[5], CultureInfo.InvariantCulture) > 0;
                    bool identity = primary && autoincrement && string.Equals(type, "INTEGER", StringComparison.OrdinalIgnoreCase);
                    if (primary) key.Add(name);
                    object next = DBNull.Value;
                    if (identity)
                    {
                        long seq;
                        next = (sequences.TryGetValue(table, out seq) ? seq : 0) + 1;
                    }
                    int? length = Length(type);
                    string baseType = identity ? "int" : SqlCeSyntax.BaseType(type);
                    if (baseType == "integer") baseType = "int";
                    bool text = SqlCeSyntax.IsTextType(type) || baseType == "image" || baseType == "varbinary" || baseType == "binary";
                    this.Insert("INFORMATION_SCHEMA_COLUMNS", table, name, Convert.ToInt64(column[0], CultureInfo.InvariantCulture) + 1,
                        primary || Convert.ToInt64(column[3], CultureInfo.InvariantCulture) != 0 ? "NO" : "YES", baseType,
                        text ? (object)(length ?? (baseType == "ntext" ? 536870911 : baseType == "image" ? 1073741823 : 1)) : DBNull.Value, next);
                }

                string primaryName = "PK_" + table;
                List<SqlCeToken> createTokens = SqlCeToken.Tokenize((string)master[1]);
                int open = createTokens.FindIndex(t => t.Is("("));
                foreach (List<SqlCeToken> definition in SqlCeSyntax.Split(createTokens, open + 1, SqlCeSyntax.Match(createTokens, open), ","))
                {
                    string constraint = SqlCeSyntax.ConstraintName(definition);
                    if (constraint == null) continue;
                    List<string> columns = SqlCeSyntax.IsConstraint(definition)
                        ? SqlCeSyntax.ConstraintColumns(definition, 0)
                        : new List<string> { definition[0].Name };
                    if (definition.Any(t => t.Is("PRIMARY"))) primaryName = constraint;
                    foreach (string column in columns)
                        this.Insert("INFORMATION_SCHEMA_KEY_COLUMN_USAGE", constraint, table, column);
                }

                foreach (string column in key)
                    this.Insert("INFORMATION_SCHEMA_INDEXES", table, primaryName, 1L, column);
                foreach (object[] index in this.Rows("PRAGMA index_list(" + quoted + ")"))
                {
                    if ((string)index[3] == "pk") continue;
                    string indexName = (string)index[1];
                    foreach (object[] column in this.Rows("PRAGMA index_info(" + SqlCeSyntax.Quote(indexName) + ")"))
                        this.Insert("INFORMATION_SCHEMA_INDEXES", table, indexName, 0L, column[2]);
                }
            }
            this.Execute("RELEASE sqlce_information_schema");
            this.informationSchemaVersion = version;
        }

        /// <summary>
        /// The length in a type's brackets: nvarchar(50) gives 50; null when it has none.
        /// </summary>
        private static int? Length(string type)
        {
            int open = type.IndexOf('(');
            int length;
            if (open < 0 || !int.TryParse(type.Substring(open + 1).TrimEnd(')', ' ').Split(',')[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out length))
                return null;
            return length;
        }

        private void Insert(string table, params object[] values)
        {
            var names = Enumerable.Range(0, values.Length).Select(k => "@v" + k.ToString(CultureInfo.InvariantCulture)).ToList();
            using (SqliteCommand command = this.Command("INSERT INTO temp." + table + " VALUES (" + string.Join(", ", names) + ")"))
            {
                for (int k = 0; k < values.Length; k++)
                    command.Parameters.Add(new SqliteParameter(names[k], values[k] ?? DBNull.Value));
                command.ExecuteNonQuery();
            }
        }

        #endregion

        #region SQLite helpers

        private SqliteCommand Command(string sql)
        {
            SqliteCommand command = this.connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }

        public void Execute(string sql)
        {
            using (SqliteCommand command = this.Command(sql))
                command.ExecuteNonQuery();
        }

        private object Scalar(string sql)
        {
            using (SqliteCommand command = this.Command(sql))
                return command.ExecuteScalar();
        }

        private List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            using (SqliteCommand command = this.Command(sql))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        #endregion
    }
}
