// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): SQL Server Compact's
// built-in functions that SQLite lacks, registered with SQLite through Mono.Data.Sqlite.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// GETDATE, DATALENGTH, CHARINDEX, and SQLCE_CONVERT (what CAST and CONVERT are rewritten to).
    /// </summary>
    internal static class SqlCeFunctions
    {
        private static bool registered;

        public static void Register()
        {
            lock (typeof(SqlCeFunctions))
            {
                if (registered) return;
                foreach (Type type in typeof(SqlCeFunctions).GetNestedTypes(Reflection.BindingFlags.NonPublic))
                    SqliteFunction.RegisterFunction(type);
                registered = true;
            }
        }

        private static object Date(DateTime value)
        {
            return value.ToString(SqlCeTypes.DateFormat, CultureInfo.InvariantCulture);
        }

        private static DateTime ToDate(object value)
        {
            return value is string ? SqlCeTypes.ParseDate((string)value) : (DateTime)SqlCeTypes.ToClr(value, typeof(DateTime));
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Date(DateTime.Now);
            }
        }

        [SqliteFunction(Name = "DATALENGTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class DataLength : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                object v = args[0];
                if (IsNull(v)) return DBNull.Value;
                if (v is byte[]) return (long)((byte[])v).Length;
                if (v is string) return (long)((string)v).Length * 2;
                // Every value that is neither text nor binary gives 8 here, whatever its type,
                // whereas SQL Server Compact's DATALENGTH gives the storage size of the type, such
                // as 4 for an int.
                return 8L;
            }
        }

        [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1])) return DBNull.Value;
                string find = SqlCeTypes.ToText(args[0]), text = SqlCeTypes.ToText(args[1]);
                int start = args.Length > 2 && !IsNull(args[2]) ? Math.Max(1, Convert.ToInt32(args[2], CultureInfo.InvariantCulture)) : 1;
                if (start > text.Length) return 0L;
                return (long)text.IndexOf(find, start - 1, StringComparison.OrdinalIgnoreCase) + 1;
            }
        }

        [SqliteFunction(Name = "SQLCE_CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class ConvertTo : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                string sqlType = Convert.ToString(args[0], CultureInfo.InvariantCulture);
                object value = args[1];
                if (IsNull(value)) return DBNull.Value;
                int? style = args.Length > 2 && !IsNull(args[2]) ? Convert.ToInt32(args[2], CultureInfo.InvariantCulture) : (int?)null;
                Type type = SqlCeTypes.FromSqlType(sqlType);

                if (type == typeof(string))
                {
                    string text;
                    DateTime date;
                    if (style.HasValue && value is string && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        text = Format(SqlCeTypes.ParseDate((string)value), style.Value);
                    else
                        text = SqlCeTypes.ToText(value);
                    int open = sqlType.IndexOf('(');
                    int length;
                    if (open > 0 && int.TryParse(sqlType.Substring(open + 1).TrimEnd(')'), out length) && text.Length > length)
                        text = text.Substring(0, length);
                    return text;
                }
                if (type == typeof(DateTime)) return Date(ToDate(value));
                if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                {
                    double d = value is string ? double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    int comma = sqlType.IndexOf(',');
                    int scale;
                    if (type == typeof(decimal) && comma > 0 && int.TryParse(sqlType.Substring(comma + 1).TrimEnd(')'), out scale))
                        d = Math.Round(d, scale, MidpointRounding.AwayFromZero);
                    // A decimal target still comes back as a double, so the result is not exact as
                    // SQL Server Compact's decimal is; only rounding to the scale after the comma
                    // is done here, so decimal(10,1) of 1.25 gives 1.3.
                    return d;
                }
                if (type == typeof(bool)) return (bool)SqlCeTypes.ToClr(value, typeof(bool)) ? 1L : 0L;
                if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
                    return Convert.ToInt64(SqlCeTypes.ToClr(value, typeof(long)), CultureInfo.InvariantCulture);
                if (type == typeof(Guid)) return new Guid(SqlCeTypes.ToText(value)).ToString("D");
                if (type == typeof(byte[])) return value is byte[] ? value : SqlCeTypes.ToClr(value, typeof(byte[]));
                return value;
            }

            /// <summary>
            /// A date in one of SQL Server's CONVERT styles that the project's SQL uses.
            /// </summary>
            private static string Format(DateTime d, int style)
            {
                string format;
                switch (style)
                {
                    case 101: format = "MM/dd/yyyy"; break;
                    case 108: format = "HH:mm:ss"; break;
                    case 120: format = "yyyy-MM-dd HH:mm:ss"; break;
                    // Only styles 101, 108 and 120 are handled here; SQL Server Compact's CONVERT
                    // accepts many more styles, and any other number throws NotSupportedException.
                    default: throw new NotSupportedException("CONVERT style " + style + " is not supported.");
                }
                return d.ToString(format, CultureInfo.InvariantCulture);
            }
        }
    }
}
