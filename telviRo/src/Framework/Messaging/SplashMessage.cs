namespace telviRo.Framework.Messaging
{
    /// <summary>
    /// Progress of a long task (configuration download, update, EKG download), sent to the
    /// splash and upload status screens.
    /// </summary>
    public class SplashMessage : MessageBase
    {
        /// <summary>
        /// Text shown under the progress bar, e.g. "40% Downloading users".
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Progress in percent.
        /// </summary>
        public int ProgressValue { get; set; }
    }
}
