namespace telviRo.Data.Repositories
{
    /// <summary>
    /// State of a row compared with the stored database copy: new, unchanged or changed.
    /// </summary>
    public enum TableRowState
    {
        New,Original,Updated
    }
}
