namespace telviRo.Framework
{
    /// <summary>
    /// The ER message counts of one chart, as the ER message service gives them.
    /// </summary>
    public class Patient
    {
        /// <summary>
        /// The chart's PRID.
        /// </summary>
        public long ID { get; set; }

        public int? MessageCount { get; set; }

        /// <summary>
        /// Messages of the ER the crew has not read yet.
        /// </summary>
        public int? UnreadMobileMessageCount { get; set; }
    }
}
