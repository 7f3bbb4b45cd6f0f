using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for GPS text box.
    /// </summary>
    public static class GPSValidationRule
    {
        /// <summary>
        /// This method validates keys pressed in GPS text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="value">Pressed key</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if key is valid. False is key is not valid.</returns>
        public static bool ValidateKey(TextBox sender, object value, int maxLength, Decimal minValue = Decimal.MinValue, Decimal maxValue = Decimal.MaxValue)
        {

            // The candidate text is built before the key is accepted, so the check sees the text
            // as it would be after the key press.
            var tempValue = new StringBuilder();
            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                tempValue.Clear();
                tempValue.Append(sender.Text);
                tempValue.Remove(sender.SelectionStart, sender.SelectionLength);
                tempValue.Insert(sender.SelectionStart, value.ToString());
            }
            else
            {
                tempValue.Append(sender.Text);

                // A caret past the end of the text is treated as typing into the decimal part, so
                // a dot is inserted before the key and a second dot is refused.
                if (sender.CaretIndex > sender.Text.Length)
                {
                    if (value.ToString().Equals(("."))) return false;
                    tempValue.Append("." + value.ToString());
                }
                else
                {
                    tempValue.Insert(sender.CaretIndex, value.ToString());
                }
            }

            string data = tempValue.ToString();
            // Splitting on the dot separates the whole part from the decimal part, so each side
            // can be given its own length limit.
            string[] splitparts = data.Split(new char[] { '.' });

            // Add one (1) to either MaxLenght or data.Length if GPS is a negative number
            int optionalLenghtAdder = data.StartsWith("-") ? 1 : 0;

            // A leading "-" adds one to the length limit, and a lone "-" may have no digits yet;
            // for example, with maxLength 3, "-123" and "-123.4" pass because the whole part fits
            // in maxLength.
            return ((splitparts.Length == 1) ? data.Length <= maxLength + optionalLenghtAdder : splitparts[0].Length <= maxLength + optionalLenghtAdder) &&                
                ((value.ToString().Equals("-") && data.Length == 1) ? Regex.IsMatch($"{data.ToString()}", $@"^\-?(\d{{0,{maxLength}}})\.?(\d{{0,{maxLength}}})$") : Regex.IsMatch($"{data.ToString()}", $@"^\-?(\d{{1,{maxLength}}})\.?(\d{{0,{maxLength}}})$")) &&
                IsWithinRange(data, Math.Min(minValue, 0), Math.Max(maxValue, 0));
        }

        /// <summary>
        /// This method validates text change in GPS text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(TextBox sender, int maxLength, Decimal minValue = Decimal.MinValue, Decimal maxValue = Decimal.MaxValue)
        {
            var data = sender.Text;
            // The decimal part may have as many digits as maxLength, so the decimal precision
            // follows the same setting as the whole part.
            return Regex.IsMatch($"{data.ToString()}", $@"^\-?(\d{{1,{maxLength}}})\.?(\d{{0,{maxLength}}})$") &&
                IsWithinRange(data, minValue, maxValue);
        }

        /// <summary>
        /// This method validates text in GPS text box when Loss of Focus event occurs.
        /// </summary>
        /// <param name="value">Text to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool Validate(string value, int maxLength, Decimal minValue = Decimal.MinValue, Decimal maxValue = Decimal.MaxValue)
        {
            // An empty field counts as valid, so the value is optional.
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            return Regex.IsMatch(value, $@"^\-?(\d{{1,{maxLength}}})\.?(\d{{0,{maxLength}}})$") &&
                IsWithinRange(value, minValue, maxValue);
        }

        #region Private Methods

        /// <summary>
        /// This method checks whether entered data is within allowed range.
        /// </summary>
        /// <param name="data">Entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if value entered is within range. False if value entered is not within range.</returns>
        private static bool IsWithinRange(string data, Decimal minValue, Decimal maxValue)
        {
            // A lone "-" does not parse, so it is treated as 0 in the range test.
            Decimal tempValue;
            decimal.TryParse(data, NumberStyles.Number, CultureInfo.InvariantCulture, out tempValue);
            // A range of 0 to 0 switches the range check off, so a caller cannot ask for exactly
            // zero.
            return (minValue == 0 && maxValue == 0) || ((tempValue >= minValue) && (tempValue <= maxValue));
        }

        #endregion
    }
}
