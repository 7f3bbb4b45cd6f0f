namespace JHVirtualKeyboard
{
    /// <summary>
    /// What one key of a layout types: its unshifted and shifted characters, and how the key
    /// shows them.
    /// </summary>
    public class KeyAssignment
    {
        #region Constructor
        /// <summary>
        /// A letter key shows the one glyph it types (its case follows shift and caps lock);
        /// any other key shows both of its glyphs, the shifted one above.
        /// </summary>
        public KeyAssignment(char unshifted, char shifted, bool isLetter)
        {
            this.UnshiftedCodePoint = unshifted;
            this.ShiftedCodePoint = shifted;
            this.IsLetter = isLetter;
            this.IsToShowBothGlyphs = !isLetter;
        }
        #endregion

        #region Properties
        /// <summary>
        /// True for a letter, whose shifted character is also typed under caps lock.
        /// </summary>
        public bool IsLetter { get; set; }

        public int UnshiftedCodePoint { get; set; }

        public int ShiftedCodePoint { get; set; }

        /// <summary>
        /// True when the key shows its shifted glyph over its unshifted glyph.
        /// </summary>
        public bool IsToShowBothGlyphs { get; set; }

        public string UnshiftedToolTip { get; set; }

        public string ShiftedToolTip { get; set; }

        /// <summary>
        /// The font the key's glyphs are shown in; null or empty for the button's own font.
        /// </summary>
        public string FontFamilyName { get; set; }
        #endregion
    }
}
