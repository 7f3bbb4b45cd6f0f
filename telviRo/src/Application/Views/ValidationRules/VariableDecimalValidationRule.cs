/*
 * Checks decimal input in a TextBox: at most maxLength integer digits, an optional point and up to
 * three decimals, optionally within a minimum and maximum. ValidateKey judges a keystroke by
 * building the text that would result and testing that text. ValidateText and Validate test
 * finished text against the real bounds, and all three share one pattern and IsWithinRange.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace telviRo.Application.Views.ValidationRules
{
    public static class VariableDecimalValidationRule
    {
        public static bool ValidateKey(TextBox sender, object value, int maxLength,
                                       decimal minValue = decimal.MinValue, decimal maxValue = decimal.MaxValue)
        {
            StringBuilder sb = new StringBuilder();
            // With a selection the typed value replaces the selected text in the candidate.
            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                sb.Clear();
                sb.Append(sender.Text).Remove(sender.SelectionStart, sender.SelectionLength).Insert(sender.SelectionStart, value.ToString());
            }
            else
            {
                sb.Append(sender.Text);

                // add . without a number before
                if (sender.CaretIndex > sender.Text.Length)
                {
                    if (value.ToString().Equals("."))
                    {
                        return false;
                    }
                    sb.Append("." + value.ToString());
                }

                else
                {
                    sb.Insert(sender.CaretIndex, value.ToString());
                }
            }

            string data = sb.ToString();
            string[] parts = data.Split('.');


            // Typing the point raises the box's MaxLength by three so that up to three decimals
            // fit.
            if (value.ToString() == "." && parts[0].Length <= maxLength - 1)
                sender.MaxLength += 3;


            // Needed because the pattern alone lets integer and decimal digits run together with
            // no point: with maxLength 2, "12345" matches as 12 then 345, but its length 5 fails
            // here. With a point, the integer part may hold only maxLength - 1 digits, so
            // maxLength 4 accepts "123.4" and rejects "1234.5".
            bool isInLimit = parts.Length == 1 ? data.Length <= maxLength : parts[0].Length <= maxLength - 1;

            return isInLimit &&
                   Regex.IsMatch(data, @"^(\d{1," + maxLength + @"})\.?(\d{0,3})$") &&
                   IsWithinRange(data, Math.Min(minValue, 0), maxValue);

        }
        public static bool ValidateText(TextBox sender, int maxLength,
                                        decimal minValue = decimal.MinValue, decimal maxValue = decimal.MaxValue)
        {
            string text = sender.Text;
            return Regex.IsMatch(text.ToString(), @"^(\d{1," + maxLength + @"})\.?(\d{0,3})$") &&
                   IsWithinRange(text, minValue, maxValue);
        }
        public static bool Validate(string value, int maxLength, decimal minValue = decimal.MinValue, decimal maxValue = decimal.MaxValue)
        {
            // Null or empty counts as valid here, while ValidateText rejects empty text because
            // the pattern needs at least one digit.
            if (string.IsNullOrEmpty(value)) return true;
            return Regex.IsMatch(value, @"^(\d{1," + maxLength + @"})\.?(\d{0,3})$") &&
                   IsWithinRange(value, minValue, maxValue);
        }

        static bool IsWithinRange(string data, decimal minValue, decimal maxValue)
        {
            decimal result;
            // If parsing fails, result stays 0 and is compared against the bounds as 0. Bounds of
            // 0 and 0 turn the range check off.
            decimal.TryParse(data, NumberStyles.Number, CultureInfo.InvariantCulture, out result);

            return (minValue == 0 && maxValue == 0) ||
                    (result >= minValue && result <= maxValue);
        }
    }
}
