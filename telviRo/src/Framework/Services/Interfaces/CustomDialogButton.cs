namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Specifies the buttons that are displayed on a message box
    /// </summary>
    public enum CustomDialogButton
    {
        /// <summary>
        /// Values are positional from zero, so new button sets belong at the end.
        /// </summary>
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel,
        Update
    }
}
