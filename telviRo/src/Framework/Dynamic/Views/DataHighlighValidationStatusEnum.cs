namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// How a chart stands against its data validation rules, as its highlight level gives it:
    /// named after the rules' ActionOnFail codes.
    /// </summary>
    public enum DataHighlighValidationStatusEnum
    {
        /// <summary>
        /// No warning or reject rule fails.
        /// </summary>
        N = 0,

        /// <summary>
        /// At least one warning rule fails.
        /// </summary>
        W = 1,

        /// <summary>
        /// At least one reject rule fails.
        /// </summary>
        R = 2
    }
}
