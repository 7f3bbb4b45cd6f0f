using System.Windows.Controls;
using System.Windows.Media;

namespace JHVirtualKeyboard
{
    /// <summary>
    /// One key of the VirtualKeyboard: the characters its KeyAssignment gave it and the Button
    /// that shows them. It types its shifted character while its keyboard is shifted (for a
    /// letter, while shift or caps lock is on, but not both).
    /// </summary>
    public class KeyViewModel
    {
        private KeyboardViewModel keyboard;
        private Button button;
        private bool isLetter;
        private char unshiftedCodePoint;
        private char shiftedCodePoint;
        private string text;
        private string unshiftedToolTip;
        private string shiftedToolTip;
        private FontFamily fontFamily;

        #region Constructor
        public KeyViewModel(KeyboardViewModel keyboard)
        {
            this.keyboard = keyboard;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The button that shows this key. It is given the key's glyph, tooltip and font.
        /// </summary>
        public Button Button
        {
            get { return button; }
            set { button = value; this.UpdateButton(); }
        }

        public bool IsLetter
        {
            get { return isLetter; }
            set { isLetter = value; this.UpdateButton(); }
        }

        public char UnshiftedCodePoint
        {
            get { return unshiftedCodePoint; }
            set { unshiftedCodePoint = value; this.UpdateButton(); }
        }

        public char ShiftedCodePoint
        {
            get { return shiftedCodePoint; }
            set { shiftedCodePoint = value; this.UpdateButton(); }
        }

        /// <summary>
        /// The fixed caption of a key that shows both glyphs; null for a key that shows the
        /// character it types.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; this.UpdateButton(); }
        }

        public string UnshiftedToolTip
        {
            get { return unshiftedToolTip; }
            set { unshiftedToolTip = value; this.UpdateButton(); }
        }

        public string ShiftedToolTip
        {
            get { return shiftedToolTip; }
            set { shiftedToolTip = value; this.UpdateButton(); }
        }

        /// <summary>
        /// The font of the key's glyphs; null for the button's own font.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; this.UpdateButton(); }
        }

        /// <summary>
        /// The character the key types now.
        /// </summary>
        public char CodePoint
        {
            get { return this.IsShifted ? shiftedCodePoint : unshiftedCodePoint; }
        }

        private bool IsShifted
        {
            get { return isLetter ? keyboard.IsShiftLock != keyboard.IsCapsLock : keyboard.IsShiftLock; }
        }
        #endregion

        /// <summary>
        /// Shows the key's current state on its button. Tab, Space and Enter have no button here
        /// and keep their XAML captions.
        /// </summary>
        internal void UpdateButton()
        {
            if (button != null)
            {
                button.Content = text ?? this.CodePoint.ToString();
                button.ToolTip = this.IsShifted ? shiftedToolTip : unshiftedToolTip;
                if (fontFamily != null)
                    button.FontFamily = fontFamily;
                else
                    button.ClearValue(Control.FontFamilyProperty);
            }
        }
    }
}
