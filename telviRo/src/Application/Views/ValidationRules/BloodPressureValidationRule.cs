using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Blood Pressure text box.
    /// </summary>
    public static class BloodPressureValidationRule
    {
        /// <summary>
        /// This method validates keys pressed in Blood Pressure text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="value">Pressed key</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <returns>True if key is valid. False is key is not valid.</returns>
        public static bool ValidateKey(TextBox sender, object value, int maxLength)
        {
            // The candidate text is built before the key is accepted, so the check sees the text
            // as it would be after the key press.
            var tempValue = new StringBuilder();

            // With a selection, the key replaces the whole candidate, so only the pressed key is
            // checked.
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

            string data = tempValue.ToString();

            // Only digits and the letter P in either case are allowed, in any order, so "120", "P"
            // and "1p2" all pass; the numeric range is not checked here.
            return data.Length <= maxLength &&
                Regex.IsMatch(data, "^([0-9pP]{1," + maxLength + "})$");
        }

        /// <summary>
        /// This method validates text change in Blood Pressure text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(TextBox sender, int maxLength)
        {
            // Unlike Validate, this rejects an empty box, because the pattern needs at least one
            // character.
            return Regex.IsMatch(sender.Text, "^([0-9pP]{1," + maxLength + "})$");
        }

        /// <summary>
        /// This method validates text in Blood Pressure text box when Loss of Focus event occurs.
        /// </summary>
        /// <param name="value">Text to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool Validate(string value, int maxLength)
        {

            // An empty value passes on loss of focus, so the field is optional.
            return string.IsNullOrEmpty(value) || Regex.IsMatch(value, "^([0-9pP]{1," + maxLength + "})$");
        }

    }
}
