namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Specifies the identifier to indicate the return value of a dialog box
    /// </summary>
    public enum CustomDialogResult
    {
        /// <summary>
        /// None has value zero, so it is the default when no button result is set.
        /// </summary>
        None,
        Ok,
        Cancel,
        Yes,
        No
    }
}
