using System;

namespace evteZaEKGInterface
{
    /// <summary>
    /// Thrown when the monitor import is not set up so that it can run (no import folder, a folder
    /// that does not exist, a transmit method that gives no folder).
    /// </summary>
    public class MonitorConfgiurationException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorConfgiurationException"/> class.
        /// </summary>
        /// <param name="errorMessage">What is wrong, for the user.</param>
        public MonitorConfgiurationException(string errorMessage)
            : base(errorMessage)
        {
            this.ErrorMessage = errorMessage;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets what is wrong, for the user.
        /// </summary>
        public string ErrorMessage { get; private set; }

        #endregion
    }
}
