/*
 * Adds format-and-arguments overloads that build the text with string.Format and pass it to the
 * single-string ILog methods. A placeholder index beyond the supplied arguments throws
 * FormatException.
 */
namespace telviRo.Framework
{
    public static class LogExtensions
    {
        public static void Info(this ILog log, string format, params object[] args)
        {
            log.Info(string.Format(format, args));
        }

        public static void Warn(this ILog log, string format, params object[] args)
        {
            log.Warn(string.Format(format, args));
        }

        public static void Instrument(this ILog log, string format, params object[] args)
        {
            log.Instrument(string.Format(format, args));
        }
       
    }
}
