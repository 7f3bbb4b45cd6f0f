/*
 * Checks postal code input. ValidateKey limits only the length of the text a keystroke would
 * produce, and ValidateText checks the format of finished text, for the US or Canada, through
 * IsValidZipCode.
 */
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace telviRo.Application.Views.ValidationRules
{
    public static class ZipCodeValidationRule
    {
        public static bool ValidateKey(TextBox sender, object value, int maxLength)
        {
            StringBuilder sb = new StringBuilder();
            // With a selection, the candidate is only the typed value, so the length check ignores
            // the unselected text.
            if (!string.IsNullOrEmpty(sender.SelectedText))
            {
                sb.Clear();
                sb.Append(value);
            }
            else
            {
                sb.Append(sender.Text);
                sb.Insert(sender.CaretIndex, value.ToString());
            }

            string data = sb.ToString();
            return data.Length <= maxLength;

        }
        public static bool ValidateText(string value, ZipCodeType type = ZipCodeType.Usa)
        {
            // Null or empty input is accepted without a format check.
            if (string.IsNullOrEmpty(value)) return true;
            return IsValidZipCode(value, type);
        }

        #region Private Methods

        private static bool IsValidZipCode(string value, ZipCodeType type)
        {
            string _regex = string.Empty;
           
            switch (type)
            {
                case ZipCodeType.Usa:
                    // Five digits with an optional hyphen and four more, e.g. "12345" or
                    // "12345-6789"; "12345-" fails.
                    _regex = @"^\d{5}(\-\d{4})?$";
                    break;
                case ZipCodeType.Canada:
                    // Uppercase letter, digit, letter, one space, digit, letter, digit, e.g. "A1B
                    // 2C3". The first letter must come from a restricted set, and lowercase
                    // letters or a missing space fail.
                    _regex = @"^[ABCEGHJKLMNPRSTVXY]\d[A-Z] \d[A-Z]\d$";
                    break;

            }

            return Regex.IsMatch(value, _regex);
        }

        #endregion
    }
}
