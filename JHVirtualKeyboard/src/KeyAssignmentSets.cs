using System;

namespace JHVirtualKeyboard
{
    /// <summary>
    /// The key assignments of each keyboard layout.
    /// </summary>
    public static class KeyAssignmentSets
    {
        #region English
        /// <summary>
        /// The unshifted characters of the US English keys, in the order of the VirtualKeyboard's
        /// keyboardButtons array (which puts \ after ] and . after ,).
        /// </summary>
        private const string EnglishUnshifted = "`1234567890-=qwertyuiop[]\\asdfghjkl;'zxcvbnm,./";

        /// <summary>
        /// The shifted characters of the same keys, index for index.
        /// </summary>
        private const string EnglishShifted = "~!@#$%^&*()_+QWERTYUIOP{}|ASDFGHJKL:\"ZXCVBNM<>?";

        private static KeyAssignmentSet english;
        #endregion

        /// <summary>
        /// One layout: a KeyAssignment for each key view model, matched by index.
        /// </summary>
        public class KeyAssignmentSet
        {
            #region Constructor
            private KeyAssignmentSet(string unshifted, string shifted)
            {
                this.KeyAssignments = new KeyAssignment[unshifted.Length];
                for (int i = 0; i < unshifted.Length; i++)
                {
                    this.KeyAssignments[i] = new KeyAssignment(unshifted[i], shifted[i], Char.IsLetter(unshifted[i]));
                }
            }
            #endregion

            #region Properties
            public KeyAssignment[] KeyAssignments { get; private set; }
            #endregion

            /// <summary>
            /// Gives the assignment set of the given layout.
            /// </summary>
            public static KeyAssignmentSet For(WhichKeyboardLayout whichKeyboardLayout)
            {
                switch (whichKeyboardLayout)
                {
                    case WhichKeyboardLayout.English:
                    default:
                        if (english == null)
                        {
                            english = new KeyAssignmentSet(EnglishUnshifted, EnglishShifted);
                        }
                        return english;
                }
            }
        }
    }
}
