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
    /// Validates and auto-formats phone numbers: "(###) ###-####" with an optional " x" extension,
    /// or ten plain digits for callback numbers.
    /// </summary>
    public static class PhoneNumberValidationRule
    {
        static string pattern1 = @"^(\d{3})\-(\d{3})\-(\d{4})$"; //Hyphen between segmentes ###-###-####
        static string pattern2 = @"^\((\d{3})\)([ ]?)(\d{3})\-(\d{4})$";  //Parenthesis arround first segment and hyphen between 2-3 segments
        static string pattern3 = @"^(\d{3})\-(\d{3})\-(\d{4})([ ]?)([x|X])(\d{4})$";  //pattern1 with extension (x####)
        static string pattern4 = @"^\((\d{3})\)([ ]?)(\d{3})\-(\d{4})([ ]?)([x|X])(\d{1,9})$";    //pattern2 with extension (x#, x##, etc)
        /// <summary>
        /// Ten digits where the first and fourth must be 2-9.
        /// </summary>
        static string pattern5 = @"^[2-9][0-9][0-9][2-9][0-9][0-9][0-9][0-9][0-9][0-9]$"; //Outlook Pattern - Callback phone validation only

        /// <summary>
        /// Validates that valid values are entered for call back phone.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        public static bool ValidateCallBackKey(TextBox sender, object value)
        {
            bool isValid = false;
            // Callback fields accept only a single digit per keystroke.
            if (Regex.IsMatch(value.ToString(), @"^[0-9]$"))
            {
                isValid = true;
                StringBuilder allKeys = new StringBuilder();
                allKeys.Append(sender.Text);
                allKeys.Insert(sender.CaretIndex, value.ToString());

                int lastCaretIndex = sender.CaretIndex;
                // Caret positions 0 and 3 are the first digits of the two leading groups, which
                // pattern5 requires to be 2-9.
                if ((lastCaretIndex == 0) || (lastCaretIndex == 3))
                {
                    if (!Regex.IsMatch(value.ToString(), @"^[2-9]$"))
                    {
                        isValid = false;
                    }
                }
                return isValid;
            }
            else
            {
                return isValid;
            }
        }

        /// <summary>
        /// Validates the keystroke key pressed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        public static bool ValidateKey(TextBox sender, object value)
        {
            bool isValid = false;
            //1st Char Allow Digits (0-9) and Opening Parenthesis ("(")
            //2nd-5th Char Allow Digits (0-9) and Extension Marker ("x", "X")
            //6th Char Allow Closing Parenthesis (")")
            //7th Char Allow Digits (0-9) and Extension Marker ("x", "X")
            //8th-9th Char Allow Hyphens ("-")
            //10th-15th Char Allow Digits (0-9) and Extension Marker ("x", "X")
            //16th-25th Char Allow Digits (0-9)

            if (Regex.IsMatch(value.ToString(), @"^[0-9\-()xX ]"))
            {
                isValid = true;
                StringBuilder allKeys = new StringBuilder();
                allKeys.Append(sender.Text);
                allKeys.Insert(sender.CaretIndex, value.ToString());

                // The checks follow the auto-formatted layout "(###) ###-#### x…": 0 is '(' or a
                // digit, 5 is the space, 9 is the hyphen and 15 is the extension marker.
                switch (sender.CaretIndex)
                {
                    case 0:
                        if (!Regex.IsMatch(value.ToString(), @"^[0-9\(]"))
                        {
                            isValid = false;
                        }
                        break;
                    case 5:
                        if (!Regex.IsMatch(value.ToString(), @"^[0-9\ ]"))
                        {
                            isValid = false;
                        }
                        break;
                    case 9:
                        if (!value.Equals("-"))
                        {
                            isValid = false;
                        }
                        break;
                    case 15:
                        if (!value.Equals("x") && !value.Equals("X"))
                        {
                            isValid = false;
                        }
                        break;
                }
                // Only one extension marker is allowed, so 'x' is refused after position 15.
                if (sender.CaretIndex > 15)
                {
                    if (value.Equals("x") || value.Equals("X"))
                    {
                        isValid = false;
                    }
                }
                return isValid;
            }
            else
            {
                return isValid;
            }
        }

        public static bool ValidateCallbackText(TextBox sender, TextChangedEventArgs e)
        {
            return Regex.IsMatch(sender.Text, pattern5);
        }

        /// <summary>
        /// Validates the keystroke text changed event of the text box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        /// <returns>bool</returns>
        public static bool ValidateText(TextBox sender, TextChangedEventArgs e)
        {
            int lastCaretIndex = sender.CaretIndex;
            TextChange change = e.Changes.ElementAtOrDefault(0);
            if (change.AddedLength > 0)
            {
                // After three typed digits, the area code is wrapped as "(###) ", unless the text
                // already starts with '(' or looks like a pasted, fully formatted number.
                if (sender.Text.Length == 3)
                {
                    if (sender.Text[0].Equals('('))
                    {
                        //nothing to append
                    }
                    else if (sender.Text.Contains('(') && sender.Text.Contains(')') && sender.Text.Contains('-')) //if user is pasting in - dont need to add ()
                    {
                        //nothing to append
                    }
                    else
                    {
                        sender.Text = "(" + sender.Text + ") ";
                    }
                }
                // "(###" typed by hand is closed with ") ".
                if (sender.Text.Length == 4)
                {
                    if (sender.Text[0].Equals('('))
                    {
                        sender.Text = sender.Text + ") ";
                    }
                }

                //v====== Begin editing append of ' ' and '-' char and reposition of cursor
                if (sender.Text.Length == 6 && sender.Text[5] != ' ')
                {
                    sender.Text = sender.Text.Insert(5, " ");
                }
                if (sender.Text.Length == 9)
                {
                    sender.Text = sender.Text + "-";
                }
                // At 15 characters, " x" is inserted before the last character; for example "(555)
                // 555-55551" becomes "(555) 555-5555 x1".
                if (sender.Text.Length == 15)
                {
                    sender.Text = sender.Text.Insert(14, " x");
                    // When the inserted text leaves a trailing space, the text is cut back to 16
                    // characters.
                    if (sender.Text.EndsWith(" "))
                    {
                        sender.Text = sender.Text.Remove(16);
                    }
                }
                // Setting Text moves the caret to 0, so it is put back at the end.
                if (sender.CaretIndex == 0)
                {
                    int finalPosition = sender.Text.Length;
                    if (sender.Text.EndsWith(" "))
                    {
                        finalPosition++;
                    }
                    sender.CaretIndex = finalPosition;
                }
            }
            else if (change.RemovedLength > 0)
            {
                // On delete, the caret captured before any change is restored.
                sender.CaretIndex = lastCaretIndex;
            }

            string inputText = sender.Text;
            // Any of the four display forms is accepted; the plain ten-digit callback form is not.
            return Regex.IsMatch(inputText, pattern1) || Regex.IsMatch(inputText, pattern2) || Regex.IsMatch(inputText, pattern3) || Regex.IsMatch(inputText, pattern4);
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>bool</returns>
        public static bool Validate(string value)
        {
            return string.IsNullOrEmpty(value) || Regex.IsMatch(value, pattern1) || Regex.IsMatch(value, pattern2) || Regex.IsMatch(value, pattern3) || Regex.IsMatch(value, pattern4);
        }

        /// <summary>
        /// Validates the call back phone number.
        /// </summary>
        /// <param name="value">The value.</param>
        public static bool ValidateCallBackPhoneNumber(string value)
        {
            return string.IsNullOrEmpty(value) || Regex.IsMatch(value, pattern5);
        }

        /// <summary>
        /// Reformat the callback phone number.
        /// </summary>
        /// <param name="value">The input string for the phone number.</param>
        public static string ReFormatPhoneNumber(string value)
        {
            string formattedPhoneNumber = string.Empty;
            // Only '(', ')', space, '-' and lowercase 'x' are removed; an uppercase 'X' stays in
            // the digit string.
            string pureNumbers = value.Replace("(", string.Empty).Replace(")", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).Replace("x", string.Empty);
            // Fewer than ten digits returns empty, not the input.
            if (pureNumbers.Length >= 10)
            {
                // The loop only triggers appends at fixed indexes; for example "55512345678"
                // becomes "(555) 123-4567 x8".
                for (int i = 0; i < pureNumbers.Length; i++)
                {
                    if (i == 2)
                    {
                        formattedPhoneNumber = "(" + pureNumbers.Substring(0, 3) + ") ";
                    }
                    if (i == 5)
                    {
                        formattedPhoneNumber = formattedPhoneNumber + pureNumbers.Substring(3, 3) + "-";
                    }
                    if (i == 9)
                    {
                        formattedPhoneNumber = formattedPhoneNumber + pureNumbers.Substring(6, 4);
                    }
                    if ((i == pureNumbers.Length - 1) && (pureNumbers.Length > 10))
                    {
                        formattedPhoneNumber = formattedPhoneNumber + " x" + pureNumbers.Substring(10);
                    }
                }
            }
            return formattedPhoneNumber;
        }
    }
}
