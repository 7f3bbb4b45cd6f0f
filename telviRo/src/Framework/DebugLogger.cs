/*
 * Implements ILog with empty bodies, so an instance writes no files, log4net entries or debugger
 * output, and no call throws, even with null arguments.
 */
using System;
using telviRo.Framework;

namespace telviRo.Framework
{
    /// <summary>
    /// ILog implementation that discards every message. Substituting it for FileLogger silences all
    /// logging with no change at call sites.
    /// </summary>
    class DebugLogger : ILog
    {
        public void LogInformation(string message)
        {
        }

        public void LogWarning(string message)
        {
        }

        /// <summary>
        /// Unlike the FileLogger version, a null exception is accepted here, because ex is never
        /// read.
        /// </summary>
        public void LogApplicationError(Exception ex)
        {
        }

        public void LogApplicationError(string message, Exception ex)
        {
        }

        public void LogCommunicationError(Exception ex)
        {
        }

        public void LogCommunicationError(string message, Exception ex)
        {
        }

        public void Instrument(string message)
        {
        }

        /// <summary>
        /// Even debugger output is dropped here, whereas FileLogger.Debug writes the message to it.
        /// </summary>
        public void Debug(string message)
        {
        }

        public void Info(string message)
        {
        }

        public void Warn(string message)
        {
        }

        public void Error(Exception ex)
        {
        }

        public void Error(string message, Exception ex)
        {
        }

        public void Instrumentation(string message)
        {
        }
    }
}
