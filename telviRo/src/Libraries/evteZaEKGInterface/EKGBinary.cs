namespace evteZaEKGInterface
{
    /// <summary>
    /// The raw recording of a case, as the monitor exported it.
    /// </summary>
    public class EKGBinary
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the recording's file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the recording's bytes.
        /// </summary>
        public byte[] Contents { get; set; }

        #endregion
    }
}
