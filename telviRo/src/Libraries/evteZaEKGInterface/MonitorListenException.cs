using System;

namespace evteZaEKGInterface
{
    /// <summary>
    /// Thrown when the import cannot start listening for the monitor's exports (its folder cannot be
    /// read now).
    /// </summary>
    public class MonitorListenException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorListenException"/> class.
        /// </summary>
        /// <param name="message">What is wrong, for the user.</param>
        /// <param name="innerException">The error met while reaching the folder.</param>
        public MonitorListenException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
