// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): SQL Server Compact's
// data types. Values go into SQLite in one fixed form (dates as "yyyy-MM-dd HH:mm:ss.fff" text,
// bits as 0/1) and come back as the CLR types SQL Server Compact gives for the column's type.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Type names, value conversions and the type of a computed result column.
    /// </summary>
    internal static class SqlCeTypes
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd"
        };

        /// <summary>
        /// SQL Server's order of data type precedence: of two operand types, the earlier one wins.
        /// </summary>
        private static readonly Type[] Precedence =
        {
            typeof(DateTime), typeof(double), typeof(float), typeof(decimal), typeof(long), typeof(int),
            typeof(short), typeof(byte), typeof(bool), typeof(Guid), typeof(string), typeof(byte[])
        };

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NULL", "AND", "OR", "NOT", "IS", "IN", "LIKE", "BETWEEN", "CASE", "WHEN", "THEN", "ELSE", "END",
            "AS", "DISTINCT", "ALL", "EXISTS", "ESCAPE", "COLLATE", "NOCASE"
        };

        #region Type names

        /// <summary>
        /// The CLR type SQL Server Compact returns for a column of the given type, or null.
        /// </summary>
        public static Type FromSqlType(string sqlType)
        {
            switch (SqlCeSyntax.BaseType(sqlType))
            {
                case "int":
                case "integer":
                    return typeof(int);
                case "bigint":
                    return typeof(long);
                case "smallint":
                    return typeof(short);
                case "tinyint":
                    return typeof(byte);
                case "bit":
                    return typeof(bool);
                case "numeric":
                case "decimal":
                case "money":
                case "smallmoney":
                    return typeof(decimal);
                case "float":
                case "double":
                    return typeof(double);
                case "real":
                    return typeof(float);
                case "datetime":
                case "smalldatetime":
                case "date":
                    return typeof(DateTime);
                case "nvarchar":
                case "nchar":
                case "ntext":
                case "varchar":
                case "char":
                case "text":
                case "national":
                    return typeof(string);
                case "image":
                case "varbinary":
                case "binary":
                case "rowversion":
                case "timestamp":
                    return typeof(byte[]);
                case "uniqueidentifier":
                    return typeof(Guid);
                default:
                    return null;
            }
        }

        public static SqlDbType SqlDbTypeOf(Type type)
        {
            if (type == typeof(int)) return SqlDbType.Int;
            if (type == typeof(long)) return SqlDbType.BigInt;
            if (type == typeof(short)) return SqlDbType.SmallInt;
            if (type == typeof(byte)) return SqlDbType.TinyInt;
            if (type == typeof(bool)) return SqlDbType.Bit;
            if (type == typeof(decimal)) return SqlDbType.Decimal;
            if (type == typeof(double)) return SqlDbType.Float;
            if (type == typeof(float)) return SqlDbType.Real;
            if (type == typeof(DateTime)) return SqlDbType.DateTime;
            if (type == typeof(byte[])) return SqlDbType.Image;
            if (type == typeof(Guid)) return SqlDbType.UniqueIdentifier;
            return SqlDbType.NVarChar;
        }

        public static DbType DbTypeOf(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.SmallInt: return DbType.Int16;
                case SqlDbType.TinyInt: return DbType.Byte;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return DbType.Decimal;
                case SqlDbType.Float: return DbType.Double;
                case SqlDbType.Real: return DbType.Single;
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date: return DbType.DateTime;
                case SqlDbType.Image:
                case SqlDbType.VarBinary:
                case SqlDbType.Binary:
                case SqlDbType.Timestamp: return DbType.Binary;
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                default: return DbType.String;
            }
        }

        public static SqlDbType SqlDbTypeOf(DbType type)
        {
            switch (type)
            {
                case DbType.Int64: return SqlDbType.BigInt;
                case DbType.Int32: return SqlDbType.Int;
                case DbType.Int16: return SqlDbType.SmallInt;
                case DbType.Byte: return SqlDbType.TinyInt;
                case DbType.Boolean: return SqlDbType.Bit;
                case DbType.Currency:
                case DbType.Decimal: return SqlDbType.Decimal;
                case DbType.Double: return SqlDbType.Float;
                case DbType.Single: return SqlDbType.Real;
                case DbType.Date:
                case DbType.DateTime: return SqlDbType.DateTime;
                case DbType.Binary: return SqlDbType.Image;
                case DbType.Guid: return SqlDbType.UniqueIdentifier;
                default: return SqlDbType.NVarChar;
            }
        }

        #endregion

        #region Values

        /// <summary>
        /// The value as it is bound to SQLite; a parameter's explicit type is applied first, as
        /// SQL Server Compact converts a value to its parameter's type.
        /// </summary>
        public static object ToSqlite(object value, SqlDbType? type)
        {
            if (value == null || value is DBNull) return DBNull.Value;

            if (type.HasValue)
            {
                switch (type.Value)
                {
                    case SqlDbType.BigInt:
                    case SqlDbType.Int:
                    case SqlDbType.SmallInt:
                    case SqlDbType.TinyInt:
                        value = value is string ? decimal.Parse((string)value, CultureInfo.InvariantCulture) : value is bool ? ((bool)value ? 1 : 0) : value;
                        value = Convert.ToInt64(value is double || value is float || value is decimal ? Math.Truncate(Convert.ToDecimal(value, CultureInfo.InvariantCulture)) : value, CultureInfo.InvariantCulture);
                        break;
                    case SqlDbType.Bit:
                        value = value is string ? (object)((string)value == "1" || string.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                        break;
                    case SqlDbType.Decimal:
                    case SqlDbType.Money:
                    case SqlDbType.SmallMoney:
                        value = Convert.ToDecimal(value is bool ? ((bool)value ? 1 : 0) : value, CultureInfo.InvariantCulture);
                        break;
                    case SqlDbType.Float:
                    case SqlDbType.Real:
                        value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        break;
                    case SqlDbType.DateTime:
                    case SqlDbType.SmallDateTime:
                    case SqlDbType.Date:
                        value = value is DateTime ? value : ParseDate(Convert.ToString(value, CultureInfo.InvariantCulture));
                        break;
                    case SqlDbType.UniqueIdentifier:
                        value = value is Guid ? value : new Guid(value.ToString());
                        break;
                    case SqlDbType.Image:
                    case SqlDbType.VarBinary:
                    case SqlDbType.Binary:
                    case SqlDbType.Timestamp:
                        break;
                    default:
                        if (!(value is string)) value = ToText(value);
                        break;
                }
            }

            if (value is bool) return (bool)value ? 1L : 0L;
            // The fff format drops ticks finer than a millisecond, whereas SQL Server Compact's
            // datetime keeps an accuracy of one three-hundredth of a second.
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is Guid) return ((Guid)value).ToString("D");
            if (value is decimal)
            {
                decimal d = (decimal)value;
                if (d == decimal.Truncate(d) && d >= long.MinValue && d <= long.MaxValue) return (long)d;
                // A decimal with a fraction is stored as a SQLite double, so 0.1m comes back as an
                // approximation; SQL Server Compact keeps numeric values exact.
                return (double)d;
            }
            if (value is double || value is float) return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (value is Enum) return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is ulong) return (ulong)value <= long.MaxValue ? (object)(long)(ulong)value : (double)(ulong)value;
            if (value is string || value is byte[]) return value;
            return ToText(value);
        }

        /// <summary>
        /// A value read from SQLite as the given CLR type; what cannot be converted is left as read.
        /// </summary>
        public static object ToClr(object value, Type type)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            if (type == null || type == typeof(object) || type.IsInstanceOfType(value)) return value;
            try
            {
                if (type == typeof(DateTime)) return value is string ? ParseDate((string)value) : DateTime.FromOADate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                if (type == typeof(Guid)) return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
                if (type == typeof(bool)) return value is string ? (object)((string)value == "1" || string.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase)) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
                if (type == typeof(byte[])) return value is string ? Encoding.Unicode.GetBytes((string)value) : value;
                if (type == typeof(string)) return ToText(value);
                if ((value is double || value is float) && type != typeof(decimal) && type != typeof(double) && type != typeof(float))
                    value = Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                if (value is string && type != typeof(decimal) && type != typeof(double) && type != typeof(float))
                    value = decimal.Truncate(decimal.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture));
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                // A value that cannot be converted is handed back unchanged instead of raising the
                // conversion error SQL Server Compact gives.
                return value;
            }
            catch (InvalidCastException)
            {
                return value;
            }
            catch (OverflowException)
            {
                return value;
            }
        }

        public static string ToText(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is byte[]) return Encoding.Unicode.GetString((byte[])value);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseDate(string text)
        {
            DateTime date;
            if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)) return date;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)) return date;
            return DateTime.Parse(text, CultureInfo.CurrentCulture);
        }

        #endregion

        #region Computed columns

        /// <summary>
        /// The CLR type SQL Server Compact gives a computed select-list item (COUNT gives int,
        /// MAX(x)+1 the type of x, and so on); null when nothing in it tells.
        /// </summary>
        public static Type Infer(List<SqlCeToken> item, Func<string, string> columnType, Func<string, object> parameterValue)
        {
            var tokens = item;
            int last = tokens.Count - 1;
            if (last < 0) return null;
            int before = SqlCeSyntax.Prev(tokens, last);
            if (before > 0 && tokens[before].Is("AS"))
            {
                last = SqlCeSyntax.Prev(tokens, before);
            }
            else if (before >= 0 && tokens[last].IsName && !Keywords.Contains(tokens[last].Text)
                && (tokens[before].Is(")") || tokens[before].Is("END") || tokens[before].Kind == SqlCeTokenKind.String
                    || tokens[before].Kind == SqlCeTokenKind.Number || (tokens[before].IsName && !Keywords.Contains(tokens[before].Text))))
            {
                last = before;
            }
            return Infer(tokens, 0, last + 1, columnType, parameterValue);
        }

        private static Type Infer(List<SqlCeToken> tokens, int from, int to, Func<string, string> columnType, Func<string, object> parameterValue)
        {
            while (from < to && tokens[from].Kind == SqlCeTokenKind.Space) from++;
            while (to > from && tokens[to - 1].Kind == SqlCeTokenKind.Space) to--;
            if (from >= to) return null;
            while (from < to && tokens[from].Is("(") && SqlCeSyntax.Match(tokens, from) == to - 1)
            {
                from++;
                to--;
            }

            if (from >= to) return null;
            if (tokens[from].Is("CASE"))
            {
                Type result = null;
                int depth = 0, start = -1;
                for (int k = from + 1; k < to; k++)
                {
                    if (tokens[k].Is("(")) depth++;
                    else if (tokens[k].Is(")")) depth--;
                    if (depth != 0) continue;
                    if (tokens[k].Is("WHEN") || tokens[k].Is("ELSE") || tokens[k].Is("END"))
                    {
                        if (start >= 0) result = Wider(result, Infer(tokens, start, k, columnType, parameterValue));
                        start = -1;
                    }
                    if (tokens[k].Is("THEN") || tokens[k].Is("ELSE")) start = k + 1;
                }
                return result;
            }

            int open = SqlCeSyntax.Next(tokens, from);
            if (tokens[from].IsName && open > 0 && open < to && tokens[open].Is("(") && SqlCeSyntax.Match(tokens, open) == to - 1)
            {
                switch (tokens[from].Text.ToUpperInvariant())
                {
                    case "COUNT":
                    case "DATALENGTH":
                    case "CHARINDEX":
                        return typeof(int);
                    case "GETDATE":
                        return typeof(DateTime);
                    case "UPPER":
                    case "SUBSTRING":
                        return typeof(string);
                    case "CONVERT":
                        return FromSqlType(SqlCeSyntax.Render(SqlCeSyntax.Split(tokens, open + 1, to - 1, ",")[0]));
                    case "CAST":
                        int asAt = tokens.FindLastIndex(to - 1, to - open, t => t.Is("AS"));
                        return asAt < 0 ? null : FromSqlType(SqlCeSyntax.Render(tokens.GetRange(asAt + 1, to - asAt - 2)).Trim());
                    // SUM of a smallint or tinyint column gives short or byte here, where SQL
                    // Server Compact's SUM gives int.
                    default:
                        // MAX, MIN, SUM, ABS, ISNULL, COALESCE, ROUND...: the type of the arguments.
                        return Infer(tokens, open + 1, to - 1, columnType, parameterValue);
                }
            }

            Type type = null;
            for (int k = from; k < to; k++)
            {
                SqlCeToken t = tokens[k];
                int next = SqlCeSyntax.Next(tokens, k);
                switch (t.Kind)
                {
                    case SqlCeTokenKind.Word:
                    case SqlCeTokenKind.Quoted:
                        if (next > 0 && next < to && tokens[next].Is("("))
                        {
                            int close = SqlCeSyntax.Match(tokens, next);
                            type = Wider(type, Infer(tokens, k, close + 1, columnType, parameterValue));
                            k = close;
                        }
                        else if (!(next > 0 && next < to && tokens[next].Is(".")) && !(t.Kind == SqlCeTokenKind.Word && Keywords.Contains(t.Text)))
                        {
                            type = Wider(type, FromSqlType(columnType(t.Name)));
                        }
                        break;
                    case SqlCeTokenKind.Number:
                        // 1000000000 fits in int but counts as long here because it has ten
                        // digits; a literal written with E such as 1E5 has no point, so it counts
                        // as int here rather than float.
                        type = Wider(type, t.Text.Contains(".") ? typeof(decimal) : t.Text.Length > 9 ? typeof(long) : typeof(int));
                        break;
                    case SqlCeTokenKind.String:
                        type = Wider(type, typeof(string));
                        break;
                    case SqlCeTokenKind.Parameter:
                        if (string.Equals(t.Text, "@@IDENTITY", StringComparison.OrdinalIgnoreCase))
                        {
                            type = Wider(type, typeof(decimal));
                        }
                        else
                        {
                            object value = parameterValue(t.Text);
                            if (value != null && !(value is DBNull)) type = Wider(type, value is bool ? typeof(bool) : value.GetType());
                        }
                        break;
                    case SqlCeTokenKind.Symbol:
                        if (t.Text == "(")
                        {
                            int close = SqlCeSyntax.Match(tokens, k);
                            type = Wider(type, Infer(tokens, k, close + 1, columnType, parameterValue));
                            k = close;
                        }
                        break;
                }
            }
            return type;
        }

        private static Type Wider(Type a, Type b)
        {
            if (a == null) return b;
            if (b == null) return a;
            int ia = Array.IndexOf(Precedence, a), ib = Array.IndexOf(Precedence, b);
            if (ia < 0) return b;
            if (ib < 0) return a;
            return ia <= ib ? a : b;
        }

        #endregion
    }
}
