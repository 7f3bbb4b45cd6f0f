using System;

namespace evteZaEKGInterface
{
    /// <summary>
    /// Thrown when the software the monitor import needs on this machine is not installed; URL is
    /// where it can be downloaded.
    /// </summary>
    public class MonitorMissingSoftwareException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorMissingSoftwareException"/> class.
        /// </summary>
        /// <param name="errorMessage">What is missing, for the user.</param>
        /// <param name="url">Where the missing software can be downloaded.</param>
        public MonitorMissingSoftwareException(string errorMessage, string url)
            : base(errorMessage)
        {
            this.ErrorMessage = errorMessage;
            this.URL = url;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets what is missing, for the user.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets where the missing software can be downloaded.
        /// </summary>
        public string URL { get; private set; }

        #endregion
    }
}
