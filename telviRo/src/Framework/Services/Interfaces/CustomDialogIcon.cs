namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Specifies the icon that is displayed on a message box
    /// </summary>
    public enum CustomDialogIcon
    {
        None,
        Information,
        Question,
        Exclamation,
        Stop,
        Warning,
        /// <summary>
        /// ServiceDown is an addition to the standard icon set; None, value zero, shows no icon.
        /// </summary>
        ServiceDown
    }
}
