using System.Windows.Controls;

namespace JHVirtualKeyboard
{
    /// <summary>
    /// Helpers for the WPF controls the VirtualKeyboard types into.
    /// </summary>
    public static class WpfExtensions
    {
        /// <summary>
        /// Puts the text in place of the TextBox's selection (at its caret when nothing is
        /// selected) and leaves the caret after it.
        /// </summary>
        public static void InsertText(this TextBox textBox, string text)
        {
            int start = textBox.SelectionStart;
            textBox.SelectedText = text;
            textBox.Select(start + text.Length, 0);
        }
    }
}
