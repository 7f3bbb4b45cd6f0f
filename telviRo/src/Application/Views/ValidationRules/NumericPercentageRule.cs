using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Text.RegularExpressions;


namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// Static helpers for percentage fields, where the last character position of maxLength is kept
    /// for '%'.
    /// </summary>
    public static class NumericPercentageRule
    {
        /// <summary>
        /// Validates the keystroke key pressed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        public static bool ValidateKey(TextBox sender, object value, int maxLength, int minValue = Int32.MinValue, int maxValue = Int32.MaxValue)
        {
            StringBuilder allKeys = new StringBuilder();
            // A selection is replaced by the typed value, so only that value is checked.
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
            // For example, maxLength 4 allows "100" or "100%", three digits plus the sign;
            // minValue and maxValue are not checked.
            string pattern = @"^(\d{1," + (maxLength - 1) + @"})%?$"; // digits with trailing optional percent

            return Regex.IsMatch(combinedValue, pattern);
        }

        /// <summary>
        /// Validates the keystroke text changed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <returns>bool</returns>
        public static bool ValidateText(TextBox sender, TextChangedEventArgs e, int maxLength, int minValue = Int32.MinValue, int maxValue = Int32.MaxValue)
        {
            TextChange change = e.Changes.ElementAtOrDefault(0);
            // The '%' is appended on the first edit that lacks it, so the stored text always ends
            // in '%'.
            if (sender.Text.Contains("%") == false)
            {
                if (change.AddedLength > 0 || change.Offset > 0)
                {
                    // Automatically add % at end of entered text
                    sender.Text += "%";
                    // The caret is placed before the '%' so further digits land ahead of it.
                    sender.CaretIndex = sender.Text.Length - 1;
                }
            }
            else if (change.AddedLength == 0 && change.RemovedLength > 0 && sender.Text.Length == 1)
            {
                // Delete of last character
                sender.Text = "";
            }


            // After auto-formatting, the '%' is required, unlike the keystroke pattern.
            string pattern = @"^(\d{1," + (maxLength-1) + @"})%$"; // digits with trailing percent

            return Regex.IsMatch(sender.Text, pattern);
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <returns>bool</returns>
        public static bool Validate(string value, int maxLength, int minValue = Int32.MinValue, int maxValue = Int32.MaxValue)
        {
            string pattern = @"^(\d{1," + (maxLength - 1) + @"})%$"; // digits with trailing percent
            // Empty is valid; otherwise the trailing '%' must be present.
            return ( string.IsNullOrEmpty(value) || Regex.IsMatch(value, pattern));
        }
    }

}
