namespace telviRo.Presentation.Views
{
    /// <summary>
    /// Static fields hold one chart's state for the process; loading another record overwrites
    /// them.
    /// </summary>
    public static class ChartCollection
    {
        /// <summary>
        /// Gets or Sets Prid
        /// </summary>
        public static int prid;

        /// <summary>
        /// Gets or Sets Progress Status
        /// </summary>
        public static string progressstatus;

        /// <summary>
        /// Which special form list
        /// </summary>
        public static string chartlist;
    }
}
