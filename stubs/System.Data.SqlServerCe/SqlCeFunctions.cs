// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): SQL Server Compact's
// built-in functions that SQLite lacks, registered with SQLite through Mono.Data.Sqlite.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// GETDATE, DATEADD, DATEDIFF, DATEPART, DATALENGTH, CHARINDEX, and SQLCE_CONVERT
    /// (what CAST and CONVERT are rewritten to).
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

        /// <summary>
        /// The canonical name of a date part (dd, d and day all give day).
        /// </summary>
        private static string Part(object part)
        {
            switch (Convert.ToString(part, CultureInfo.InvariantCulture).ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "dayofyear";
                case "day": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": case "w": return "weekday";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                case "millisecond": case "ms": return "millisecond";
                default: throw new ArgumentException("The datepart " + part + " is not valid.");
            }
        }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Date(DateTime.Now);
            }
        }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]) || IsNull(args[2])) return DBNull.Value;
                int n = (int)Math.Truncate(Convert.ToDouble(args[1], CultureInfo.InvariantCulture));
                DateTime d = ToDate(args[2]);
                switch (Part(args[0]))
                {
                    case "year": return Date(d.AddYears(n));
                    case "quarter": return Date(d.AddMonths(3 * n));
                    case "month": return Date(d.AddMonths(n));
                    case "week": return Date(d.AddDays(7 * n));
                    case "hour": return Date(d.AddHours(n));
                    case "minute": return Date(d.AddMinutes(n));
                    case "second": return Date(d.AddSeconds(n));
                    case "millisecond": return Date(d.AddMilliseconds(n));
                    default: return Date(d.AddDays(n));
                }
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1]) || IsNull(args[2])) return DBNull.Value;
                DateTime s = ToDate(args[1]), e = ToDate(args[2]);
                // Like SQL Server, this counts the boundaries of the part crossed between the dates.
                switch (Part(args[0]))
                {
                    case "year": return (long)(e.Year - s.Year);
                    case "quarter": return (long)((e.Year * 4 + (e.Month - 1) / 3) - (s.Year * 4 + (s.Month - 1) / 3));
                    case "month": return (long)((e.Year * 12 + e.Month) - (s.Year * 12 + s.Month));
                    case "week": return (long)((e.Date.AddDays(-(int)e.DayOfWeek) - s.Date.AddDays(-(int)s.DayOfWeek)).Days / 7);
                    case "hour": return (long)Math.Floor((Trim(e, TimeSpan.TicksPerHour) - Trim(s, TimeSpan.TicksPerHour)).TotalHours);
                    case "minute": return (long)Math.Floor((Trim(e, TimeSpan.TicksPerMinute) - Trim(s, TimeSpan.TicksPerMinute)).TotalMinutes);
                    case "second": return (long)Math.Floor((Trim(e, TimeSpan.TicksPerSecond) - Trim(s, TimeSpan.TicksPerSecond)).TotalSeconds);
                    case "millisecond": return (long)Math.Floor((e - s).TotalMilliseconds);
                    default: return (long)(e.Date - s.Date).Days;
                }
            }

            private static DateTime Trim(DateTime d, long ticks)
            {
                return new DateTime(d.Ticks - d.Ticks % ticks);
            }
        }

        [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class DatePart : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[1])) return DBNull.Value;
                DateTime d = ToDate(args[1]);
                switch (Part(args[0]))
                {
                    case "year": return (long)d.Year;
                    case "quarter": return (long)((d.Month - 1) / 3 + 1);
                    case "month": return (long)d.Month;
                    case "dayofyear": return (long)d.DayOfYear;
                    case "week": return (long)((d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1);
                    case "weekday": return (long)d.DayOfWeek + 1;
                    case "hour": return (long)d.Hour;
                    case "minute": return (long)d.Minute;
                    case "second": return (long)d.Second;
                    case "millisecond": return (long)d.Millisecond;
                    default: return (long)d.Day;
                }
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
                if (type == typeof(DateTime))
                {
                    if (value is string && style.HasValue)
                    {
                        string[] formats = { style == 103 ? "dd/MM/yyyy" : style == 112 ? "yyyyMMdd" : "MM/dd/yyyy" };
                        DateTime exact;
                        if (DateTime.TryParseExact(((string)value).Split(' ')[0], formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out exact))
                            return Date(exact);
                    }
                    return Date(ToDate(value));
                }
                if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                {
                    double d = value is string ? double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    int comma = sqlType.IndexOf(',');
                    int scale;
                    if (type == typeof(decimal) && comma > 0 && int.TryParse(sqlType.Substring(comma + 1).TrimEnd(')'), out scale))
                        d = Math.Round(d, scale, MidpointRounding.AwayFromZero);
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
            /// A date in one of SQL Server's CONVERT styles.
            /// </summary>
            private static string Format(DateTime d, int style)
            {
                string format;
                switch (style)
                {
                    case 1: format = "MM/dd/yy"; break;
                    case 101: format = "MM/dd/yyyy"; break;
                    case 2: format = "yy.MM.dd"; break;
                    case 102: format = "yyyy.MM.dd"; break;
                    case 3: format = "dd/MM/yy"; break;
                    case 103: format = "dd/MM/yyyy"; break;
                    case 4: format = "dd.MM.yy"; break;
                    case 104: format = "dd.MM.yyyy"; break;
                    case 8: case 108: format = "HH:mm:ss"; break;
                    case 10: format = "MM-dd-yy"; break;
                    case 110: format = "MM-dd-yyyy"; break;
                    case 11: format = "yy/MM/dd"; break;
                    case 111: format = "yyyy/MM/dd"; break;
                    case 12: format = "yyMMdd"; break;
                    case 112: format = "yyyyMMdd"; break;
                    case 14: case 114: format = "HH:mm:ss:fff"; break;
                    case 20: case 120: format = "yyyy-MM-dd HH:mm:ss"; break;
                    case 21: case 121: format = "yyyy-MM-dd HH:mm:ss.fff"; break;
                    case 126: format = "yyyy-MM-ddTHH:mm:ss.fff"; break;
                    default: format = "MMM d yyyy h:mmtt"; break;
                }
                return d.ToString(format, CultureInfo.InvariantCulture);
            }
        }
    }
}
