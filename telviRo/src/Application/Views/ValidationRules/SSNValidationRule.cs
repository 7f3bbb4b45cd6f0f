using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows;
using telviRo.Application;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// Validates social security numbers as "###-##-####", adding hyphens automatically as the user
    /// types.
    /// </summary>
    public static class SSNValidationRule
    {       
        /// <summary>
        /// Keyed by hyphen count, this is the pattern for the partial text in each block.
        /// </summary>
        static Dictionary<int, string> regExp = new Dictionary<int, string> { { 0, @"^(\d{0,3})$" }, 
                                                            { 1, @"^(\d{3})\-(\d{0,2})$" }, 
                                                            { 2, @"^(\d{3})\-(\d{2})\-(\d{0,4})$" } };//regular expression check for formatting for each block
        /// <summary>
        /// Keyed by the number of blocks; with four or more there are too many hyphens, and the
        /// regExp lookup fails.
        /// </summary>
        static Dictionary<int, string> allowedChar = new Dictionary<int, string> { { 0, @"^[\d\-]*$" }, 
                                                                        { 1, @"^[\d\-]*$" }, 
                                                                        { 2, @"^[\d\-]*$" }, 
                                                                        { 3, @"^[\d\-]*$" }, 
                                                                        { 4, @"^[\d]*$" } }; //only digits and '-' are allowed

        /// <summary>
        /// Validates the keystroke key pressed event of the text box.
        /// </summary>
        /// <param name="sender">The TextBox object.</param>
        /// <param name="value">The Key pressed value.</param>
        /// <returns>bool</returns>
        public static bool ValidateKey(TextBox sender, object value)
        {
            StringBuilder allKeys = new StringBuilder();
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
            string[] numberBlocks = combinedValue.Split(new char[] { '-' });
            // The block count comes from the text after the keystroke; three hyphens would give a
            // key not present in regExp.
            return ((Regex.IsMatch(value.ToString(), allowedChar[numberBlocks.Length])) && ((Regex.IsMatch(combinedValue, regExp[numberBlocks.Length - 1]))));
        }

        /// <summary>
        /// Validates the keystroke text changed event of the text box.
        /// </summary>
        /// <param name="sender">The Text changed object.</param>
        /// <returns>bool</returns>
        public static bool ValidateText(TextBox sender, TextChangedEventArgs e)
        {
            string value = sender.Text;
            string pattern = @"^(\d{3})$";
            string pattern1 = @"^(\d{3})\-(\d{2})$";
            TextChange change = e.Changes.ElementAtOrDefault(0);
            if (change.AddedLength > 0)
            {
                // After a digit completes "###" or "###-##", a hyphen is appended and the caret is
                // moved past it.
                if (Regex.IsMatch(value, pattern) || Regex.IsMatch(value, pattern1))
                {
                    sender.Text = sender.Text + "-";
                    sender.CaretIndex = sender.Text.Length;
                }
            }
            // The check uses the text captured before any hyphen was appended.
            return Regex.IsMatch(value.ToString(), @"^(\d{3})\-(\d{2})\-(\d{4})$");
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>bool</returns>
        public static bool Validate(string value)
        {
            // Empty is valid so the field stays optional.
            return string.IsNullOrEmpty(value) || Regex.IsMatch(value, @"^(\d{3})\-(\d{2})\-(\d{4})$");
        }
    }
}
