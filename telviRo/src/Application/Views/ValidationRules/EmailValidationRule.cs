using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Email text box.
    /// </summary>
    public static class EmailValidationRule
    {
        /// <summary>
        /// This method validates keys pressed in Email text box.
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

            // Each key press only checks that the candidate holds characters an address may contain;
            // the full pattern is checked when focus is lost.
            return data.Length <= maxLength &&
                Regex.IsMatch(data, @"^[\w.@\[\]-]*$");
        }

        /// <summary>
        /// This method validates text in Email text box when Loss of Focus event occurs.
        /// </summary>
        /// <param name="senderText">Text to be validated.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(string senderText)
        {
            // An empty value counts as valid, so the e-mail field is optional.
            return string.IsNullOrEmpty(senderText) ||
                Regex.IsMatch(senderText, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        /// <summary>
        /// This method validates text in Email text box when Loss of Focus event occurs.
        /// </summary>
        /// <param name="value">Text to be validated.</param>
        /// <param name="maxLength">Maximum allowed length of entered data.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool Validate(string value, int maxLength)
        {
            return string.IsNullOrEmpty(value) ||
                Regex.IsMatch(value, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

    }
}
