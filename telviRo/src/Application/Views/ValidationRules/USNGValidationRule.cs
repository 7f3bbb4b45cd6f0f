/*
 * Checks text typed into a box as a USNG grid reference. ValidateKey screens each keystroke by
 * building the text the box would then hold and allowing only letters and digits up to maxLength.
 * Validate checks a finished value: an empty one passes, and any other goes to IsValidUsng, which
 * returns a message for the user through its out parameter.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using telviRo.Application;

namespace telviRo.Application.Views.ValidationRules
{
    public static class USNGValidationRule
    {
        /// <summary>
        /// One or two zone digits, three letters, then an even count of 2 to 20 digits, so the two
        /// numeric halves have equal length; e.g. "18SUJ2345" matches.
        /// </summary>
        private static string validaUSNGPattern = @"^[0-9]{1,2}[A-Za-z]{3}(\d{2}|\d{4}|\d{6}|\d{8}|\d{10}|\d{12}|\d{14}|\d{16}|\d{18}|\d{20})$";

        /// <summary>
        /// Validates the keystroke key pressed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        public static bool ValidateKey(TextBox sender, object value, int maxLength)
        {
            StringBuilder allKeys = new StringBuilder();
            // With a selection, the candidate is the typed value alone, not the text with the
            // selection replaced.
            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                allKeys.Clear();
                allKeys.Append(value);
            }
            else
            {
                allKeys.Append(sender.Text);
                allKeys.Insert(sender.CaretIndex, value.ToString());
            }

            string combinedValue = allKeys.ToString();
            // An empty candidate fails, since the pattern needs at least one character.
            return (combinedValue.Length <= maxLength && Regex.IsMatch(combinedValue, @"^([0-9a-zA-Z]{1," + maxLength + "})$"));
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="message">The message.</param>
        /// <returns>bool</returns>
        public static bool Validate(string value, out string message)
        {
            // An empty value passes with an empty message.
            message = string.Empty;
            return string.IsNullOrEmpty(value) || IsValidUsng(value, out message);
        }

        private static bool IsValidUsng(string val, out string message)
        {
            var retVal = false;
            if (Regex.IsMatch(val, validaUSNGPattern))
            {
                int start = 0;
                int length = 0;
                int phraseStart = 0;

                // A letter at index 1 means a one-digit zone: "4QFJ12" gives zone 4, while
                // "18SUJ2345" gives zone 18.
                if (Regex.IsMatch(val.Substring(1, 1), "[A-Za-z]"))
                {
                    phraseStart = 1;
                }
                else
                {
                    phraseStart = 2;
                }

                start = 0;
                length = phraseStart;
                // Parse cannot fail here, because the pattern guarantees digits before the first
                // letter.
                int zone = Int32.Parse(val.Substring(start, length));
                if (zone < 1 || zone > 60)
                {
                    message = "Number must be between 1 and 60, inclusive.";
                    return false;
                }

                start = length;
                // From here on, length holds the index after the current letter rather than a
                // length, and each step moves start on by one across the three letters after the
                // zone.
                length = start + 1;

                string latFirstLetter = val.Substring(start, 1);

                // The patterns are unanchored, but each test string is a single character, so
                // every check covers the whole letter.
                var reg = ("[C-Xc-x]");
                var iOregex = "(I|O|i|o)";
                if (!Regex.IsMatch(latFirstLetter, reg) || Regex.IsMatch(latFirstLetter, iOregex))
                {
                    message = "Letter must be between C and X, excluding I and O";
                    return false;
                }

                start = length;
                length = start + 1;

                string square15TK = val.Substring(start, 1);
                if (!Regex.IsMatch(square15TK, "[A-Za-z]") || Regex.IsMatch(square15TK, iOregex))
                {
                    message = "Letter must be between A and Z, excluding I and O";
                    return false;
                }

                start = length;
                length = start + 1;

                string square15DM = val.Substring(start, 1);
                if (!Regex.IsMatch(square15DM, "[A-Va-v]") || Regex.IsMatch(square15DM, iOregex))
                {
                    message = "Letter must be between A and V, excluding I and O";
                    return false;
                }

                // Only the zone and the three letters are range-checked; the digits are checked by
                // the overall pattern alone.
                message = string.Empty;
                retVal = true;
            }
            else
            {
                message = "Not a valid USNG coordinate.";
                retVal = false;
            }

            return retVal;
        }
    }
}
