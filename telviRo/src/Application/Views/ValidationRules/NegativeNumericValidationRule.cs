using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;
using telviRo.Application;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// Static helpers that accept an optional leading minus and a digit count capped by maxLength,
    /// with an optional range check.
    /// </summary>
    public static class NegativeNumericValidationRule
    {
        /// <summary>
        /// Validates the keystroke key pressed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        public static bool ValidateKey(TextBox sender, object value, int maxLength, long minValue, long maxValue)
        {
            StringBuilder allKeys = new StringBuilder();
            // When text is selected, the typed value replaces the selection in the candidate.
            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                allKeys.Clear();
                allKeys.Append(sender.Text).Remove(sender.SelectionStart, sender.SelectionLength).Insert(sender.SelectionStart, value.ToString());
            }
            else
            {
                allKeys.Append(sender.Text);
                // Builds the text as it would be after the keystroke, inserted at the caret.
                allKeys.Insert(sender.CaretIndex, value.ToString());
            }

            string combinedValue = allKeys.ToString();

            // Zero digits are allowed here, so a lone "-" passes while the user is still typing;
            // maxLength counts digits only, not the sign. Each further digit moves the value away
            // from zero, so the range is widened to zero here and checked whole by Validate.
            return Regex.IsMatch(combinedValue, @"^\-?(\d{0," + maxLength + "})$") && IsWithinRange(combinedValue, Math.Min(minValue, 0), Math.Max(maxValue, 0));
        }

        /// <summary>
        /// Validates the keystroke text changed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <returns>bool</returns>
        public static bool ValidateText(TextBox sender, TextChangedEventArgs e, int maxLength, long minValue, long maxValue)
        {
            string combinedValue = sender.Text.ToString();

            // Unlike the keystroke check, at least one digit is required, so "-" or empty text
            // fails here.
            return Regex.IsMatch(combinedValue, @"^\-?(\d{1," + maxLength + "})$") && IsWithinRange(combinedValue, minValue, maxValue);
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <returns>bool</returns>
        public static bool Validate(string value, int maxLength, long minValue, long maxValue)
        {
            // Empty or null counts as valid, so an optional field can be left blank.
            return string.IsNullOrEmpty(value) || (Regex.IsMatch(value, @"^\-?(\d{1," + maxLength + "})$") && IsWithinRange(value, minValue, maxValue));
        }

        /// <summary>
        /// Determines whether [is within range] [the specified data].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        private static bool IsWithinRange(string data, long minValue, long maxValue)
        {
            long parsedLongValue = 0;
            bool success = long.TryParse(data, out parsedLongValue);

            // A min and max of zero together mean no limit, so any parsed value passes.
            if ((minValue == 0) && (maxValue == 0))
            {
                return true;
            }
            else
            {
                // If parsing fails, parsedLongValue stays 0 and is compared as zero; for example,
                // min -10 and max 10 would accept it.
                return ((parsedLongValue >= minValue) && (parsedLongValue <= maxValue));
            }
        }
    }
}
