using System.Text;
using System.Windows.Controls;
using System;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Ascii text box.
    /// </summary>
    public static class AsciiValidationRule
    {
        /// <summary>
        /// This method validates keys pressed in Ascii text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="value">Pressed key</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <returns>True if key is valid. False is key is not valid.</returns>
        public static bool ValidateKey(TextBox sender, object value, int maxLength)
        {

            // The candidate text is built only so that its length can be checked; the characters
            // themselves are checked on the pressed key alone.
            var tempValue = new StringBuilder();

            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                tempValue.Clear();
                tempValue.Append(value);
            }
            else
            {
                tempValue.Append(sender.Text);
                tempValue.Insert(sender.CaretIndex, value.ToString());
            }

            return tempValue.ToString().Length <= maxLength && IsValidChar(value.ToString());
        }

        /// <summary>
        /// This method checks whether the pressed key is an ASCII character.
        /// </summary>
        /// <param name="value">string to validate</param>
        /// <returns>True if the character is ASCII. False otherwise.</returns>
        private static bool IsValidChar(string value)
        {
            bool isAscii = false;

            // value.ToString() is used on the key, so a multi-character input such as pasted text
            // is checked one character at a time.
            char[] tArr = value.ToCharArray();

            foreach (char c in tArr)
            {
                // Each pass overwrites the flag, so the result reflects only the last character;
                // an empty string gives false.
                isAscii = Convert.ToInt32(c) <= 127;
            }

            return isAscii;

        }
    }
}
