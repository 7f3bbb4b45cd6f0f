using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Any Position text box.
    /// </summary>
    public static class AnyPositionDecimalValidationRule
    {
        /// <summary>
        /// This method validates keys pressed in Any Position text box.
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
                tempValue.Append(sender.Text).Remove(sender.SelectionStart, sender.SelectionLength).Insert(sender.SelectionStart, value.ToString());
            }
            else
            {
                tempValue.Append(sender.Text);
                tempValue.Insert(sender.CaretIndex, value.ToString());
            }

            string data = tempValue.ToString();

            // Both digit groups may be empty while typing, so "", "." and ".5" pass; with
            // maxLength 5 each side allows up to 4 digits, and the total is still capped at 5.
            return data.Length <= maxLength && 
                Regex.IsMatch(data, @"^(\d{0," + (maxLength - 1) + @"})\.?(\d{0," + (maxLength - 1) + "})$") &&
                IsWithinRange(data, Math.Min(minValue, 0), maxValue);
        }

        /// <summary>
        /// This method validates text change in Any Position text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(TextBox sender, int maxLength, Decimal minValue = Decimal.MinValue, Decimal maxValue = Decimal.MaxValue)
        {
            // The text-change and focus checks are stricter than the key check: at least one digit
            // must come before the dot, so ".5" is rejected there.
            var data = sender.Text;
            return data.Length <= maxLength &&
                Regex.IsMatch(data, @"^(\d{1," + (maxLength - 1) + @"})\.?(\d{0," + (maxLength - 2) + "})$") &&
                IsWithinRange(data, minValue, maxValue);
        }

        /// <summary>
        /// This method validates text in Any Position text box when Loss of Focus event occurs.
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

            // With maxLength 5 the pattern allows 1 to 4 whole digits and 0 to 3 decimals, for
            // example "1234" or "1.234".
            return value.Length <= maxLength &&
                Regex.IsMatch(value, @"^(\d{1," + (maxLength - 1) + @"})\.?(\d{0," + (maxLength - 2) + "})$") &&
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
            // When parsing fails, for example on "." or "", the result stays 0, so such text
            // passes whenever 0 lies within the range.
            Decimal tempValue;
            decimal.TryParse(data, NumberStyles.Number, CultureInfo.InvariantCulture, out tempValue);
            // A range of 0 to 0 switches the range check off, so a caller cannot ask for exactly
            // zero.
            return (minValue == 0 && maxValue == 0) || ((tempValue >= minValue) && (tempValue <= maxValue));
        }

        #endregion
    }
}
