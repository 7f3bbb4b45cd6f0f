/*
 * Implements the application log in two ways: it writes daily audit, warning and instrumentation
 * files in the application base directory, and it sends application and communication error
 * reports through named log4net loggers. Each kind of entry has its own static lock, so writes of
 * one kind run one at a time while different kinds can run at once. Error reports are built as
 * multi-line text with timestamp, application version, current user and thread before being handed
 * to log4net. The short names Info, Warn, Error and Instrumentation forward to the longer methods.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using telviRo.Application;
using telviRo.Framework;
using log4net;
using log4net.Config;
using MDTComm;

namespace telviRo.Framework
{
    public class FileLogger : ILog
    {
        /// <summary>
        /// These locks are static, so two FileLogger instances still never append to the same kind
        /// of file at the same time.
        /// </summary>
        private static object lockInstrumentObject = new object();
        private static object lockAuditObject = new object();
        private static object lockApplicationExceptionObject = new object();
        private static object lockCommunicationExceptionObject = new object();
        private static object lockLogObject = new object();

        private const string InstrumentationLogFileNameFormat = "Instrumentation{0}.csv";
        private const string AuditLogFileNameFormat = "Audit{0}.txt";
        private const string ApplicationExceptionLogFileNameFormat = "ApplicationErrorLog.txt";
        private const string CommunicationExceptionLogFileNameFormat = "CommErrorLog.txt";
        private const string LogFileNameFormat = "Log{0}.txt";

        /// <summary>
        /// The date part is year-month-day without zero padding, so month 3 and day 7 give 3 and 7
        /// rather than 03 and 07. A new file starts whenever the date changes.
        /// </summary>
        private static string AuditLogFileName
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "/" + string.Format(AuditLogFileNameFormat, string.Format("{0}-{1}-{2}",DateTime.Now.Year,DateTime.Now.Month, DateTime.Now.Day)); }
        }

        private static string InstrumentationLogFileName
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "/" + string.Format(InstrumentationLogFileNameFormat, string.Format("{0}-{1}-{2}",DateTime.Now.Year,DateTime.Now.Month, DateTime.Now.Day)); }
        }

        private static string ApplicationExceptionLogFileName
        {
            // Unlike the daily names, no separator is inserted between the base directory and the
            // file name.
            get { return AppDomain.CurrentDomain.BaseDirectory + ApplicationExceptionLogFileNameFormat; }
        }

        private static string CommunicationExceptionLogFileName
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + CommunicationExceptionLogFileNameFormat; }
        }

        /// <summary>
        /// Each call appends two lines to that day's audit file: a Date- line with the current
        /// time, then the message.
        /// </summary>
        public void LogInformation(string message)
        {
            lock (lockAuditObject)
            {
                File.AppendAllLines(AuditLogFileName, new string[] { string.Format("Date-{0}",DateTime.Now), message.ToSafeString() });
            }
        }

        public void LogWarning(string message)
        {
            lock (lockLogObject)
            {
                // Uses the same two-line layout as the audit entry, written to a daily Log file
                // named with the same unpadded date.
                File.AppendAllLines(AppDomain.CurrentDomain.BaseDirectory + "/" + string.Format(LogFileNameFormat, string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)), new string[] { string.Format("Date-{0}", DateTime.Now), message.ToSafeString() });
            }
        }

        /// <summary>
        /// Uses the exception's own message as the text, so ex must not be null.
        /// </summary>
        public void LogApplicationError(Exception ex)
        {
            LogApplicationError(ex.Message, ex);
        }
        public void LogApplicationError(string message, Exception ex)
        {
            // Configure loads the log4net settings from the application configuration on each
            // call. Where the named logger writes depends on that configuration.
            log4net.Config.XmlConfigurator.Configure();
            log4net.ILog applicationErrorLogger = log4net.LogManager.GetLogger("ApplicationErrorLogger");
            lock (lockApplicationExceptionObject)
            {
                string source = ex.Source;
                string message1 = message;

                string filename = ApplicationExceptionLogFileName;

                // The user id is left empty when the context has no current user.
                string userId = FenveVoContext.Current.CurrentUser != null ? FenveVoContext.Current.CurrentUser.UserId.ToSafeString() : string.Empty;

                StringBuilder stringBuilder = new StringBuilder();
                // Only month and day are padded to two digits; hour, minute, second and
                // millisecond are written as plain numbers.
                stringBuilder.Append("DateTime(MM-DD-YYYY-H-M-S-MS) :" + string.Format(" {0}-{1}-{2}-{3}-{4}-{5}-{6}", DateTime.Now.Month.ToString("00"), DateTime.Now.Day.ToString("00"), DateTime.Now.Year, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond));
                stringBuilder.Append(string.Format("\r\nApplication Version : {0}", FenveVoContext.Current.ApplicationVersion));
                stringBuilder.Append(string.Format("\r\nUser Id : {0}", userId));
                stringBuilder.Append(string.Format("\r\nThread Id : {0}", Thread.CurrentThread.ManagedThreadId.ToSafeString()));
                // The caller's message, the exception message and the stack trace each go on their
                // own line.
                stringBuilder.Append("\r\nExceptionDetails/Information : " + message1 + Environment.NewLine + ex.Message.ToSafeString() + Environment.NewLine + ex.StackTrace.ToSafeString());

                applicationErrorLogger.Error(stringBuilder.ToSafeString());
            }
        }

        public void LogCommunicationError(Exception ex)
        {
            LogCommunicationError(ex.Message, ex);
        }

        public void LogCommunicationError(string message, Exception ex)
        {
            // Mirrors LogApplicationError, but sends the report to the CommErrorLogger under its
            // own lock.
            log4net.Config.XmlConfigurator.Configure();
            log4net.ILog commmunicationErrorLogger = log4net.LogManager.GetLogger("CommErrorLogger");
            lock (lockCommunicationExceptionObject)
            {
                string source = ex.Source;
                string message1 = message;

                string filename = CommunicationExceptionLogFileName;
                StringBuilder stringBuilder = new StringBuilder();
                string userId = FenveVoContext.Current.CurrentUser != null ? FenveVoContext.Current.CurrentUser.UserId.ToSafeString() : string.Empty;

                stringBuilder.Append("\r\nDateTime(MM-DD-YYYY-H-M-S-MS) :" + string.Format(" {0}{1}{2}-{3}-{4}-{5}-{6}", DateTime.Now.Month.ToString("00"), DateTime.Now.Day.ToString("00"), DateTime.Now.Year, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond));
                stringBuilder.Append(string.Format("\r\nApplication Version : {0}", FenveVoContext.Current.ApplicationVersion));
                stringBuilder.Append(string.Format("\r\nUser Id : {0}", userId));
                stringBuilder.Append(string.Format("\r\nThread Id : {0}", Thread.CurrentThread.ManagedThreadId.ToSafeString()));
                stringBuilder.Append("\r\nExceptionDetails/Information : " + message1 + Environment.NewLine + ex.Message.ToSafeString() + Environment.NewLine + ex.StackTrace.ToSafeString());

                commmunicationErrorLogger.Error(stringBuilder.ToSafeString());
            }
        }

        public void Instrument(string message)
        {
            lock (lockInstrumentObject)
            {
                // Each call appends one comma-separated row of local time and message, so a
                // message that contains commas spreads over more columns.
                File.AppendAllText(InstrumentationLogFileName, DateTime.Now.ToString() + "," + message.ToSafeString() + Environment.NewLine);
            }
        }

        /// <summary>
        /// Written to the debugger output only.
        /// </summary>
        public void Debug(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        /// <summary>
        /// Same as LogInformation: an audit entry.
        /// </summary>
        public void Info(string message)
        {
            LogInformation(message);
        }

        public void Warn(string message)
        {
            // Warn writes to the daily Log file, not the audit file used by Info.
            LogWarning(message);
        }

        /// <summary>
        /// Both Error overloads go to the application error logger, never the communication one.
        /// </summary>
        public void Error(Exception ex)
        {
            LogApplicationError(ex);
        }

        public void Error(string message, Exception ex)
        {
            LogApplicationError(message, ex);
        }

        /// <summary>
        /// Same as Instrument: one row of the instrumentation file.
        /// </summary>
        public void Instrumentation(string message)
        {
            Instrument(message);
        }
    }
}
