using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Four Decimal Precision text box.
    /// </summary>
    public static class FourDecPrecValidationRule
    {
        /// <summary>
        /// This method validates keys pressed in Four Decimal Precision text box.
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
                tempValue.Insert(sender.CaretIndex, value.ToString());
            }

            string data = tempValue.ToString();
            // The range is checked on the candidate text, and the result is combined with the
            // length and pattern checks below.
            var validDate = IsWithinRange(data, Math.Min(minValue, 0), maxValue);
            //*EMS-2371 - Hard code this to 3 and 4 to work with dP and our 4 limit.
            return data.Length <= maxLength &&
                Regex.IsMatch(data, @"^(\d{0,3})\.?(\d{0,4})$") &&
                validDate;
        }

        /// <summary>
        /// This method validates text change in Four Decimal Precision text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(TextBox sender, int maxLength, Decimal minValue = Decimal.MinValue, Decimal maxValue = Decimal.MaxValue)
        {
            var data = sender.Text;
            // The text-change check uses maxLength and not the fixed 3 and 4, so text accepted key
            // by key can still fail here; with maxLength 5 only 3 decimals are allowed.
            return data.Length <= maxLength &&
                Regex.IsMatch(data, @"^(\d{1," + (maxLength - 1) + @"})\.?(\d{0," + (maxLength - 2) + "})$") &&
                IsWithinRange(data, minValue, maxValue);
        }

        /// <summary>
        /// This method validates text in Four Decimal Precision text box when Loss of Focus event occurs.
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
            // When parsing fails the result stays 0, so unparsable text passes whenever 0 lies
            // within the range.
            Decimal tempValue;
            decimal.TryParse(data, NumberStyles.Number, CultureInfo.InvariantCulture, out tempValue);
            // A range of 0 to 0 switches the range check off, so a caller cannot ask for exactly
            // zero.
            return (minValue == 0 && maxValue == 0) || ((tempValue >= minValue) && (tempValue <= maxValue));
        }

        #endregion
    }
}
