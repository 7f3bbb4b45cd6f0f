namespace JHVirtualKeyboard
{
    /// <summary>
    /// Implemented by a control other than a TextBox or PasswordBox that wants to receive the
    /// VirtualKeyboard's keys.
    /// </summary>
    public interface IInjectableControl
    {
        /// <summary>
        /// Inserts the given text at the control's caret.
        /// </summary>
        void InsertText(string text);

        /// <summary>
        /// Deletes the character before the control's caret.
        /// </summary>
        void Backspace();
    }
}
