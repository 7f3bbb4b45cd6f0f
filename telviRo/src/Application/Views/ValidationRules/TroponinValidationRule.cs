using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Troponin text box.
    /// </summary>
    public static class TroponinValidationRule
    {
        /// <summary>
        /// This method validates text change in Troponin text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <param name="minValue">Minimum allowed value.</param>
        /// <param name="maxValue">Maximum allowed value.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(TextBox sender, int maxLength, Decimal minValue = Decimal.MinValue, Decimal maxValue = Decimal.MaxValue)
        {
            // The text with "<" replaced is used only for the pattern; the original text is what
            // goes to the range check.
            var data = sender.Text;
            var tempValue = sender.Text;
            //If less Than Symbol, Replace With a 1
            if (data.IndexOf("<") == data.LastIndexOf("<"))
            data = data.Replace("<", "1");
            // The "<" is swapped only when the text holds at most one; a second "<" stays and
            // makes the pattern fail. Up to 3 decimals are allowed.
            return Regex.IsMatch($"{data}", $@"^(\d{{1,{maxLength}}})\.?(\d{{0,3}})$") &&
                IsWithinRange(tempValue, minValue, maxValue);
        }

        /// <summary>
        /// This method validates keys pressed in Troponin text box.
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
            string tempValue_toString = tempValue.ToString();
            // Splitting on the dot separates the whole part from the decimal part, so each side
            // can be given its own length limit.
            string [] splitparts = tempValue_toString.Split(new char[] { '.' });

            //If they are hitting period add Max Length
            if (value.ToString() == "." && splitparts[0].Length <= (maxLength - 1))
            {
                // This changes the text box itself: each accepted dot press raises its MaxLength
                // by 3, one for each allowed decimal place, and the raise is never undone here.
                sender.MaxLength = sender.MaxLength + 3;
            }
            //If less Than Symbol, Replace With a 1
            if (data.IndexOf("<") == data.LastIndexOf("<"))
                data = data.Replace("<", "1");

            // Without a dot the whole text may use maxLength characters; with a dot the whole part
            // must fit in maxLength - 1, for example 3 digits when maxLength is 4.
            return ((splitparts.Length == 1) ? data.Length <= maxLength : splitparts[0].Length <= maxLength - 1) &&
                (Regex.IsMatch($"{data}", $@"^(\d{{1,{maxLength}}})\.?(\d{{0,3}})$")) &&
                IsWithinRange(tempValue_toString, Math.Min(minValue, 0), maxValue);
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
            // Text that starts with "<" does not parse, so it is treated as 0 in the range test.
            Decimal tempValue;
            decimal.TryParse(data, NumberStyles.Number, CultureInfo.InvariantCulture, out tempValue);
            // A range of 0 to 0 switches the range check off, so a caller cannot ask for exactly
            // zero.
            return (minValue == 0 && maxValue == 0) || ((tempValue >= minValue) && (tempValue <= maxValue));
        }
        #endregion
    }
}
