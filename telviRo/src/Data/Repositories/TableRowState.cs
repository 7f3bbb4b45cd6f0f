namespace telviRo.Data.Repositories
{
    /// <summary>
    /// State of a row compared with the stored database copy: new, unchanged or changed.
    /// </summary>
    public enum TableRowState
    {
        New,Original,Updated,
        /// <summary>
        /// The name callers compare with for a row that matches its stored copy; the same state as Original.
        /// </summary>
        Unchanged = Original
    }
}
