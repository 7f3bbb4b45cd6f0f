namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Highlight level of a chart, as the chart view model's IsHighlight gives it: 0 when every
    /// validation rule is met, 1 when a warning rule fails, 2 when a required rule fails.
    /// </summary>
    internal enum DataHighlighValidationStatusEnum
    {
        /// <summary>
        /// A required ("R") rule fails: the chart is incomplete.
        /// </summary>
        R = 2
    }
}
