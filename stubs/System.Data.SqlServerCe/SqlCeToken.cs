// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): one lexical token of
// a SQL statement, as SqlCeSyntax reads and rewrites it.
using System.Collections.Generic;
using System.Text;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// One token of a statement; the text of all tokens put together gives the statement back.
    /// </summary>
    internal sealed class SqlCeToken
    {
        public SqlCeToken(SqlCeTokenKind kind, string text)
        {
            this.Kind = kind;
            this.Text = text;
        }

        public SqlCeTokenKind Kind { get; private set; }

        public string Text { get; set; }

        /// <summary>
        /// The identifier a word or quoted name stands for, without its brackets or quotes.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.Kind == SqlCeTokenKind.Quoted)
                    return this.Text.Substring(1, this.Text.Length - 2);
                return this.Text;
            }
        }

        public bool IsName
        {
            get { return this.Kind == SqlCeTokenKind.Word || this.Kind == SqlCeTokenKind.Quoted; }
        }

        public bool Is(string text)
        {
            return (this.Kind == SqlCeTokenKind.Word || this.Kind == SqlCeTokenKind.Symbol)
                && string.Equals(this.Text, text, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return this.Text;
        }

        /// <summary>
        /// Splits SQL into tokens; N'...' literals become plain '...' literals, comments become space.
        /// </summary>
        public static List<SqlCeToken> Tokenize(string sql)
        {
            var tokens = new List<SqlCeToken>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Space, " "));
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    // An unclosed comment silently runs to the end of the text here rather than
                    // raising the syntax error SQL Server Compact gives.
                    i = end < 0 ? sql.Length : end + 2;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var text = new StringBuilder("'");
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == '\'')
                            {
                                text.Append("''");
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        text.Append(sql[i++]);
                    }
                    // A string with no closing quote is read to the end of the text and closed
                    // here, rather than being rejected as SQL Server Compact rejects it.
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.String, text.Append('\'').ToString()));
                }
                else if (c == '[' || c == '"' || c == '`')
                {
                    char close = c == '[' ? ']' : c;
                    int end = sql.IndexOf(close, i + 1);
                    i = end < 0 ? sql.Length : end + 1;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Quoted, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < sql.Length && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < sql.Length
                        && (char.IsDigit(sql[i + 1]) || ((sql[i + 1] == '-' || sql[i + 1] == '+') && i + 2 < sql.Length && char.IsDigit(sql[i + 2]))))
                    {
                        i += 2;
                        while (i < sql.Length && char.IsDigit(sql[i])) i++;
                    }
                    // A 0x binary constant is not read as one token: 0x1F gives the number 0
                    // followed by the word x1F.
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '@' || c == ':' && i + 1 < sql.Length && IsWordChar(sql[i + 1]))
                {
                    i++;
                    while (i < sql.Length && (IsWordChar(sql[i]) || sql[i] == '@')) i++;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Parameter, sql.Substring(start, i - start)));
                }
                else if (IsWordChar(c))
                {
                    while (i < sql.Length && IsWordChar(sql[i])) i++;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : null;
                    if (two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "||" || two == "!<" || two == "!>")
                        i += 2;
                    else
                        i++;
                    tokens.Add(new SqlCeToken(SqlCeTokenKind.Symbol, sql.Substring(start, i - start)));
                }
            }
            return tokens;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
        }
    }
}
