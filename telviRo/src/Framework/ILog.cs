/*
 * Logging contract with two overlapping method sets: the Log-prefixed forms and the shorter Debug,
 * Info, Warn, Error and Instrumentation forms. An error can carry an exception alone or a message
 * with it.
 */
using System;

namespace telviRo.Framework
{
    public interface ILog
    {
        void LogInformation(string message);

        void LogWarning(string message);

        void LogApplicationError(Exception ex);

        void LogCommunicationError(Exception ex);

        void LogApplicationError(string message, Exception ex);

        void LogCommunicationError(string message, Exception ex);

        void Instrument(string message);

        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(Exception ex);

        void Error(string message, Exception ex);

        void Instrumentation(string message);
    }
}
