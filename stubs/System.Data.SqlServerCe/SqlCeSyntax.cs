// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): rewrites SQL Server
// Compact syntax that SQLite lacks into SQLite's own, leaving the rest of the statement as written.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Token-level rewrites from SQL Server Compact's dialect to SQLite's.
    /// </summary>
    internal static class SqlCeSyntax
    {
        private static readonly HashSet<string> TextTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "nvarchar", "nchar", "ntext", "varchar", "char", "text", "national"
        };

        private static readonly HashSet<string> TextFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "upper", "substring"
        };

        #region Token helpers

        public static int Next(IList<SqlCeToken> tokens, int i)
        {
            for (i++; i < tokens.Count; i++)
                if (tokens[i].Kind != SqlCeTokenKind.Space) return i;
            return -1;
        }

        public static int Prev(IList<SqlCeToken> tokens, int i)
        {
            for (i--; i >= 0; i--)
                if (tokens[i].Kind != SqlCeTokenKind.Space) return i;
            return -1;
        }

        /// <summary>
        /// Index of the bracket that closes the one at <paramref name="open"/> (or opens the one
        /// there, when it is a closing bracket).
        /// </summary>
        public static int Match(IList<SqlCeToken> tokens, int open)
        {
            int step = tokens[open].Text == "(" ? 1 : -1;
            int depth = 0;
            for (int i = open; i >= 0 && i < tokens.Count; i += step)
            {
                if (tokens[i].Kind != SqlCeTokenKind.Symbol) continue;
                if (tokens[i].Text == "(") depth += step;
                else if (tokens[i].Text == ")") depth -= step;
                if (depth == 0) return i;
            }
            return step > 0 ? tokens.Count - 1 : 0;
        }

        /// <summary>
        /// Splits tokens[from..to) on separators that stand outside brackets; each part is trimmed.
        /// </summary>
        public static List<List<SqlCeToken>> Split(IList<SqlCeToken> tokens, int from, int to, string separator)
        {
            var parts = new List<List<SqlCeToken>>();
            var part = new List<SqlCeToken>();
            int depth = 0;
            for (int i = from; i < to; i++)
            {
                SqlCeToken t = tokens[i];
                if (t.Kind == SqlCeTokenKind.Symbol && t.Text == "(") depth++;
                else if (t.Kind == SqlCeTokenKind.Symbol && t.Text == ")") depth--;
                if (depth == 0 && t.Is(separator))
                {
                    parts.Add(Trim(part));
                    part = new List<SqlCeToken>();
                }
                else
                {
                    part.Add(t);
                }
            }
            parts.Add(Trim(part));
            return parts;
        }

        public static List<SqlCeToken> Trim(List<SqlCeToken> tokens)
        {
            int start = 0, end = tokens.Count;
            while (start < end && tokens[start].Kind == SqlCeTokenKind.Space) start++;
            while (end > start && tokens[end - 1].Kind == SqlCeTokenKind.Space) end--;
            return tokens.GetRange(start, end - start);
        }

        public static string Render(IEnumerable<SqlCeToken> tokens)
        {
            var sb = new StringBuilder();
            foreach (SqlCeToken t in tokens) sb.Append(t.Text);
            return sb.ToString();
        }

        /// <summary>
        /// Tokens of a statement without the semicolons and spaces that end it.
        /// </summary>
        public static List<SqlCeToken> Statement(string sql)
        {
            List<SqlCeToken> tokens = Trim(SqlCeToken.Tokenize(sql ?? string.Empty));
            while (tokens.Count > 0 && tokens[tokens.Count - 1].Is(";"))
                tokens = Trim(tokens.GetRange(0, tokens.Count - 1));
            return tokens;
        }

        public static string Quote(string name)
        {
            return "[" + name + "]";
        }

        /// <summary>
        /// The table name in a possibly qualified name at index i (the part after the last dot).
        /// </summary>
        public static string NameAt(IList<SqlCeToken> tokens, ref int i)
        {
            string name = tokens[i].Name;
            int dot = Next(tokens, i);
            while (dot > 0 && tokens[dot].Is(".") && Next(tokens, dot) > 0)
            {
                i = Next(tokens, dot);
                name = tokens[i].Name;
                dot = Next(tokens, i);
            }
            return name;
        }

        #endregion

        #region Expressions

        /// <summary>
        /// Rewrites SQL Server Compact expressions and clauses into SQLite's: TOP, DELETE without
        /// FROM, @@IDENTITY, ISNULL, CAST/CONVERT, INFORMATION_SCHEMA views and + between strings.
        /// </summary>
        /// <param name="isText">Tells whether a column name (of the tables the statement names) holds text.</param>
        /// <param name="parameterValue">The value bound to a parameter name, or null.</param>
        /// <param name="informationSchema">Receives the INFORMATION_SCHEMA views the statement reads.</param>
        public static string Translate(List<SqlCeToken> tokens, Func<string, bool> isText, Func<string, object> parameterValue, ICollection<string> informationSchema)
        {
            tokens = tokens.Select(t => new SqlCeToken(t.Kind, t.Text)).ToList();

            for (int i = 0; i < tokens.Count; i++)
            {
                SqlCeToken t = tokens[i];
                int next = Next(tokens, i);
                bool call = next > 0 && tokens[next].Is("(");

                if (string.Equals(t.Text, "@@IDENTITY", StringComparison.OrdinalIgnoreCase))
                {
                    tokens[i] = new SqlCeToken(SqlCeTokenKind.Word, "last_insert_rowid()");
                }
                else if (t.Is("ISNULL") && call)
                {
                    t.Text = "IFNULL";
                }
                else if ((t.Is("CAST") || t.Is("CONVERT")) && call)
                {
                    RewriteConversion(tokens, i, next);
                }
                else if (t.Is("INFORMATION_SCHEMA") && next > 0 && tokens[next].Is("."))
                {
                    int view = Next(tokens, next);
                    string name = tokens[view].Name.ToUpperInvariant();
                    informationSchema.Add(name);
                    tokens[i] = new SqlCeToken(SqlCeTokenKind.Word, "INFORMATION_SCHEMA_" + name);
                    tokens.RemoveRange(i + 1, view - i);
                }
                else if (i == 0 && t.Is("DELETE") && next > 0 && !tokens[next].Is("FROM"))
                {
                    tokens.Insert(next, new SqlCeToken(SqlCeTokenKind.Space, " "));
                    tokens.Insert(next, new SqlCeToken(SqlCeTokenKind.Word, "FROM"));
                }
            }

            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Kind == SqlCeTokenKind.Symbol && tokens[i].Text == "+"
                    && (IsTextOperand(tokens, Prev(tokens, i), false, isText, parameterValue)
                        || IsTextOperand(tokens, Next(tokens, i), true, isText, parameterValue)))
                {
                    tokens[i].Text = "||";
                }
            }

            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Is("SELECT")) RewriteTop(tokens, i);
            }

            return Render(tokens);
        }

        /// <summary>
        /// CAST(x AS type) and CONVERT(type, x [, style]) become SQLCE_CONVERT('type', x [, style]).
        /// </summary>
        private static void RewriteConversion(List<SqlCeToken> tokens, int name, int open)
        {
            int close = Match(tokens, open);
            string type;
            List<List<SqlCeToken>> args;
            if (tokens[name].Is("CAST"))
            {
                int asAt = -1, depth = 0;
                for (int k = open + 1; k < close; k++)
                {
                    if (tokens[k].Is("(")) depth++;
                    else if (tokens[k].Is(")")) depth--;
                    else if (depth == 0 && tokens[k].Is("AS")) asAt = k;
                }
                if (asAt < 0) return;
                type = Render(Trim(tokens.GetRange(asAt + 1, close - asAt - 1)));
                args = new List<List<SqlCeToken>> { Trim(tokens.GetRange(open + 1, asAt - open - 1)) };
            }
            else
            {
                args = Split(tokens, open + 1, close, ",");
                if (args.Count < 2) return;
                type = Render(args[0]);
                args.RemoveAt(0);
            }

            var call = new List<SqlCeToken>
            {
                new SqlCeToken(SqlCeTokenKind.Word, "SQLCE_CONVERT"),
                new SqlCeToken(SqlCeTokenKind.Symbol, "("),
                new SqlCeToken(SqlCeTokenKind.String, "'" + type.Replace(" ", string.Empty).Replace("'", "''") + "'")
            };
            foreach (List<SqlCeToken> arg in args)
            {
                call.Add(new SqlCeToken(SqlCeTokenKind.Symbol, ","));
                call.Add(new SqlCeToken(SqlCeTokenKind.Space, " "));
                call.AddRange(arg);
            }
            call.Add(new SqlCeToken(SqlCeTokenKind.Symbol, ")"));
            tokens.RemoveRange(name, close - name + 1);
            tokens.InsertRange(name, call);
        }

        /// <summary>
        /// Whether the operand of + at index i (reading leftward when !forward) is text: a string
        /// literal, a text column, a text-valued parameter or a call of a text function.
        /// </summary>
        private static bool IsTextOperand(List<SqlCeToken> tokens, int i, bool forward, Func<string, bool> isText, Func<string, object> parameterValue)
        {
            if (i < 0) return false;
            SqlCeToken t = tokens[i];
            switch (t.Kind)
            {
                case SqlCeTokenKind.String:
                    return true;
                case SqlCeTokenKind.Parameter:
                    return parameterValue(t.Text) is string;
                case SqlCeTokenKind.Word:
                case SqlCeTokenKind.Quoted:
                    if (forward)
                    {
                        int n = Next(tokens, i);
                        if (n > 0 && tokens[n].Is("(")) return IsTextCall(tokens, i, n);
                        while (n > 0 && tokens[n].Is(".") && Next(tokens, n) > 0)
                        {
                            i = Next(tokens, n);
                            n = Next(tokens, i);
                        }
                    }
                    return isText(tokens[i].Name);
                case SqlCeTokenKind.Symbol:
                    if (!forward && t.Text == ")")
                    {
                        int open = Match(tokens, i);
                        int name = Prev(tokens, open);
                        return name >= 0 && tokens[name].IsName && IsTextCall(tokens, name, open);
                    }
                    return false;
                default:
                    return false;
            }
        }

        private static bool IsTextCall(List<SqlCeToken> tokens, int name, int open)
        {
            if (TextFunctions.Contains(tokens[name].Text)) return true;
            if (tokens[name].Is("SQLCE_CONVERT"))
            {
                int type = Next(tokens, open);
                string text = type > 0 ? tokens[type].Text.Trim('\'') : string.Empty;
                return TextTypes.Contains(BaseType(text));
            }
            return false;
        }

        /// <summary>
        /// SELECT [DISTINCT] TOP n / TOP (n) becomes a LIMIT n at the end of that SELECT.
        /// </summary>
        private static void RewriteTop(List<SqlCeToken> tokens, int select)
        {
            int top = Next(tokens, select);
            if (top > 0 && (tokens[top].Is("DISTINCT") || tokens[top].Is("ALL"))) top = Next(tokens, top);
            if (top < 0 || !tokens[top].Is("TOP")) return;

            int count = Next(tokens, top);
            if (count < 0) return;
            int last = count;
            string limit;
            if (tokens[count].Is("("))
            {
                last = Match(tokens, count);
                limit = Render(tokens.GetRange(count + 1, last - count - 1)).Trim();
            }
            else
            {
                limit = tokens[count].Text;
            }
            tokens.RemoveRange(top, last - top + 1);

            int depth = 0, end = tokens.Count;
            for (int k = select + 1; k < tokens.Count; k++)
            {
                if (tokens[k].Is("(")) depth++;
                else if (tokens[k].Is(")") && --depth < 0) { end = k; break; }
                else if (depth == 0 && tokens[k].Is(";")) { end = k; break; }
            }
            tokens.Insert(end, new SqlCeToken(SqlCeTokenKind.Word, " LIMIT " + limit + " "));
        }

        /// <summary>
        /// The items of the first SELECT's column list, as written.
        /// </summary>
        public static List<List<SqlCeToken>> SelectList(List<SqlCeToken> tokens)
        {
            int select = tokens.FindIndex(t => t.Is("SELECT"));
            if (select < 0) return new List<List<SqlCeToken>>();
            int start = Next(tokens, select);
            while (start > 0 && (tokens[start].Is("DISTINCT") || tokens[start].Is("ALL"))) start = Next(tokens, start);
            if (start > 0 && tokens[start].Is("TOP"))
            {
                int count = Next(tokens, start);
                start = Next(tokens, tokens[count].Is("(") ? Match(tokens, count) : count);
            }
            if (start < 0) return new List<List<SqlCeToken>>();

            int depth = 0, end = tokens.Count;
            for (int k = start; k < tokens.Count; k++)
            {
                if (tokens[k].Is("(")) depth++;
                else if (tokens[k].Is(")")) depth--;
                else if (depth == 0 && (tokens[k].Is("FROM") || tokens[k].Is("UNION") || tokens[k].Is("WHERE") || tokens[k].Is("ORDER"))) { end = k; break; }
            }
            return Split(tokens, start, end, ",");
        }

        #endregion

        #region Data definition

        /// <summary>
        /// The type name without its length or precision, e.g. nvarchar for nvarchar(50).
        /// </summary>
        public static string BaseType(string type)
        {
            if (type == null) return string.Empty;
            int paren = type.IndexOf('(');
            return (paren < 0 ? type : type.Substring(0, paren)).Trim().ToLowerInvariant();
        }

        public static bool IsTextType(string type)
        {
            return TextTypes.Contains(BaseType(type));
        }

        /// <summary>
        /// Whether a definition of a CREATE TABLE list is a table constraint rather than a column.
        /// </summary>
        public static bool IsConstraint(List<SqlCeToken> definition)
        {
            return definition.Count > 0 && (definition[0].Is("CONSTRAINT") || definition[0].Is("PRIMARY")
                || definition[0].Is("UNIQUE") || definition[0].Is("FOREIGN") || definition[0].Is("CHECK"));
        }

        /// <summary>
        /// The name a definition gives its constraint (CONSTRAINT name ...), or null.
        /// </summary>
        public static string ConstraintName(List<SqlCeToken> definition)
        {
            int at = definition.FindIndex(t => t.Is("CONSTRAINT"));
            int name = at < 0 ? -1 : Next(definition, at);
            return name < 0 ? null : definition[name].Name;
        }

        /// <summary>
        /// Rewrites one column or constraint of CREATE TABLE / ALTER TABLE ADD for SQLite: an
        /// IDENTITY column becomes INTEGER PRIMARY KEY AUTOINCREMENT (its seed is returned), text
        /// columns compare without regard to case as SQL Server Compact's do, CLUSTERED,
        /// NONCLUSTERED and ROWGUIDCOL go, and a primary key beside an identity becomes UNIQUE.
        /// </summary>
        public static string Definition(List<SqlCeToken> definition, bool keyTaken, out long? identitySeed)
        {
            identitySeed = null;
            var tokens = definition.Where(t => !(t.Is("CLUSTERED") || t.Is("NONCLUSTERED") || t.Is("ROWGUIDCOL")))
                                   .Select(t => new SqlCeToken(t.Kind, t.Text)).ToList();

            if (IsConstraint(tokens))
            {
                int primary = tokens.FindIndex(t => t.Is("PRIMARY"));
                if (keyTaken && primary >= 0)
                {
                    int key = Next(tokens, primary);
                    tokens[primary].Text = "UNIQUE";
                    tokens.RemoveRange(primary + 1, key - primary);
                }
                return Render(tokens);
            }

            int typeAt = Next(tokens, 0);
            if (typeAt < 0) return Render(tokens);
            int typeEnd = typeAt;
            int paren = Next(tokens, typeAt);
            if (paren > 0 && tokens[paren].Is("(")) typeEnd = Match(tokens, paren);
            string type = Render(tokens.GetRange(typeAt, typeEnd - typeAt + 1));
            var rest = tokens.GetRange(typeEnd + 1, tokens.Count - typeEnd - 1);

            int identity = rest.FindIndex(t => t.Is("IDENTITY"));
            if (identity >= 0)
            {
                identitySeed = 1;
                int open = Next(rest, identity);
                int last = identity;
                if (open > 0 && rest[open].Is("("))
                {
                    last = Match(rest, open);
                    List<List<SqlCeToken>> args = Split(rest, open + 1, last, ",");
                    long seed;
                    // Only the first IDENTITY argument, the seed, is read; the second, the
                    // increment, is dropped, so the column always steps by one, whereas SQL Server
                    // Compact steps identity values by the given increment.
                    if (long.TryParse(Render(args[0]), NumberStyles.Integer, CultureInfo.InvariantCulture, out seed)) identitySeed = seed;
                }
                rest.RemoveRange(identity, last - identity + 1);
                RemoveKey(rest);
                type = "INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            else if (keyTaken)
            {
                int primary = rest.FindIndex(t => t.Is("PRIMARY"));
                if (primary >= 0)
                {
                    int key = Next(rest, primary);
                    rest[primary].Text = "UNIQUE";
                    rest.RemoveRange(primary + 1, key - primary);
                }
            }

            // SQLite's NOCASE folds only ASCII letters, so text with other letters still compares
            // case-sensitively here, unlike SQL Server Compact's default case-insensitive
            // collation.
            if (IsTextType(type) && !rest.Any(t => t.Is("COLLATE"))) type += " COLLATE NOCASE";
            return Render(tokens.GetRange(0, typeAt)) + type + Render(rest);
        }

        private static void RemoveKey(List<SqlCeToken> rest)
        {
            int primary = rest.FindIndex(t => t.Is("PRIMARY"));
            if (primary < 0) return;
            int end = Next(rest, primary);
            int start = primary;
            int before = Prev(rest, primary);
            if (before > 0 && rest[Prev(rest, before)].Is("CONSTRAINT")) start = Prev(rest, before);
            rest.RemoveRange(start, end - start + 1);
        }

        /// <summary>
        /// Whether a column definition declares an IDENTITY or a PRIMARY KEY.
        /// </summary>
        public static bool DeclaresKey(List<SqlCeToken> definition, out bool identity)
        {
            identity = definition.Any(t => t.Is("IDENTITY")) || definition.Any(t => t.Is("AUTOINCREMENT"));
            if (IsConstraint(definition)) return definition.Any(t => t.Is("PRIMARY"));
            return identity || definition.Any(t => t.Is("PRIMARY"));
        }

        /// <summary>
        /// The column names listed in the first bracketed list of a constraint.
        /// </summary>
        public static List<string> ConstraintColumns(List<SqlCeToken> definition, int from)
        {
            int open = from;
            while (open < definition.Count && !definition[open].Is("(")) open++;
            if (open >= definition.Count) return new List<string>();
            int close = Match(definition, open);
            return Split(definition, open + 1, close, ",")
                .Where(p => p.Count > 0).Select(p => p[0].Name).ToList();
        }

        #endregion
    }
}
