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
    /// Static helpers for non-negative whole numbers; there is no sign, so only digits up to
    /// maxLength are allowed.
    /// </summary>
    public static class NumericValidationRule
    {
        /// <summary>
        /// Validates the keystroke key pressed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        public static bool ValidateKey(TextBox sender, object value, int maxLength, long minValue = Int64.MinValue, long maxValue = Int64.MaxValue)
        {
            StringBuilder allKeys = new StringBuilder();
            // A selection is replaced by the typed value in the candidate.
            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                allKeys.Clear();
                allKeys.Append(sender.Text).Remove(sender.SelectionStart, sender.SelectionLength).Insert(sender.SelectionStart, value.ToString());
            }
            else
            {
                allKeys.Append(sender.Text);
                allKeys.Insert(sender.CaretIndex, value.ToString());
            }

            string combinedValue = allKeys.ToString();

            // At least one digit is required per keystroke result, and the value must not exceed
            // the maximum; a positive minimum is checked by Validate once input is complete.
            return Regex.IsMatch(combinedValue, @"^(\d{1," + maxLength + "})$") && IsWithinRange(combinedValue, Math.Min(minValue, 0), maxValue);
        }

        /// <summary>
        /// Validates the keystroke text changed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <returns>bool</returns>
        public static bool ValidateText(TextBox sender, int maxLength, long minValue = Int64.MinValue, long maxValue = Int64.MaxValue)
        {
            string combinedValue = sender.Text.ToString();

            if (Regex.IsMatch(combinedValue, @"^(\d{1," + maxLength + "})$"))
            {
                // The assignments widen the range to the full long span, so a text change here
                // only checks format and never range; range is checked by ValidateKey and
                // Validate.
                return IsWithinRange(combinedValue, minValue = long.MinValue, maxValue = long.MaxValue); // to handle sender text change at form load for Numeric fields
            }
            return false;
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <returns>bool</returns>
        public static bool Validate(string value, int maxLength, long minValue = Int64.MinValue, long maxValue = Int64.MaxValue)
        {
            // Empty passes; otherwise the format and the range are both checked.
            return string.IsNullOrEmpty(value) || (Regex.IsMatch(value, @"^(\d{1," + maxLength + "})$") && IsWithinRange(value, minValue, maxValue));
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

            // Min and max both zero mean unbounded.
            if ((minValue == 0) && (maxValue == 0))
            {
                return true;
            }
            else
            {
                // Text that fails to parse is treated as 0; a digit string longer than long can
                // hold will not parse.
                return ((parsedLongValue >= minValue) && (parsedLongValue <= maxValue));
            }
        }
    }
}
