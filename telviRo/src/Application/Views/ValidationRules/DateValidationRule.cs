using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace telviRo.Application.Views.ValidationRules
{
    /// <summary>
    /// This class contains validation rules for Date text box.
    /// </summary>
    public static class DateValidationRule
    {
        /// <summary>
        /// The keys are the number of slashes already typed, so each pattern checks the partial
        /// date for that stage: month, then day, then a year of up to 4 digits.
        /// </summary>
        private static Dictionary<int, string> regExp = new Dictionary<int, string>()
        {
            { 0 , @"^(\d{0,2})$" } ,{ 1 , @"^(\d{2})\/(\d{0,2})$" }, { 2 , @"^(\d{2})\/(\d{2})\/(\d{0,4})$" }
        };

        /// <summary>
        /// The keys are the number of date parts, so with all three parts started only digits are
        /// allowed.
        /// </summary>
        private static Dictionary<int, string> allowedChar = new Dictionary<int, string>()
        {
            { 0 , @"^[\d\-]*$" } ,{ 1 , @"^[\d\-]*$" }, { 2 , @"^[\d\-]*$" }, { 3 , @"^[\d\-]*$" }, { 4 , @"^[\d]*$" }
        };

        /// <summary>
        /// This method validates keys pressed in Date text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="value">Pressed key</param>
        /// <returns>True if key is valid. False is key is not valid.</returns>
        public static bool ValidateKey(TextBox sender, object value)
        {
            StringBuilder tempValue = new StringBuilder();

            // ValidCharacter calls back into ValidateKey, so checking a key with a selection runs
            // this method twice and can change the text box on both passes.
            if (!string.IsNullOrEmpty(sender.SelectedText) && ValidCharacter(sender,value))
            {
                //When selection is done and any key is pressed.
                sender.Text=sender.Text.Remove(sender.SelectionStart, sender.SelectionLength);
            }
            // A slash after a single month digit pads the month with a leading zero, so "7"
            // becomes "07".
            if(sender.Text.Length==1 &&  value.Equals("/") && sender.Text!="0")
            {
                sender.Text = "0" + sender.Text;
            }

            tempValue.Append(sender.Text);
            // The caret index is read after the text may have been changed above, so the key is
            // inserted where the caret is now.
            tempValue.Insert(sender.CaretIndex, value.ToString());         
            
            string data = tempValue.ToString();
            string[] dateParts = data.Split(new[] { '/' });

            // A slash is accepted only after a month of 1 to 12 at position 2 or a day of 1 to 31
            // at position 5; the day is not checked against the month.
            if (value.Equals("/"))
            {
                //Check Values Between 1-12 and 1-31
                switch (sender.CaretIndex)
                {
                    case 2:
                        if (sender.Text.Length == 2)
                        {
                            // Convert.ToInt32 throws on text that is not a number, so this relies
                            // on the earlier patterns keeping each part numeric.
                            if (Convert.ToInt32(dateParts[0]) > 0 && Convert.ToInt32(dateParts[0]) < 13)
                                return true;
                        }
                        else if (!sender.Text[2].Equals('/') && Convert.ToInt32(dateParts[0]) > 0 && Convert.ToInt32(dateParts[0]) < 13)
                            return true;
                        break;

                    // Position 5 is the end of "MM/DD", where the second slash belongs.
                    case 5:
                        if (sender.Text.Length == 5)
                        {
                            if (Convert.ToInt32(dateParts[1]) > 0 && Convert.ToInt32(dateParts[1]) < 32)
                                return true;
                        }
                        else if (!sender.Text[5].Equals('/') && Convert.ToInt32(dateParts[1]) > 0 && Convert.ToInt32(dateParts[1]) < 32)
                            return true;
                        break;
                    default:
                        break;
                }
            }
            //If this is the last set of numbers validate
            else if (sender.CaretIndex == 9)
            {
                // The fourth character of the year part must be a digit before it is converted,
                // for example "2024" from "01/02/2024".
                if (Char.IsNumber(dateParts[2],3))
                {
                    var Year = Convert.ToInt32(dateParts[2]);
                    var CurrentYear = System.DateTime.Now.Year;
                    // Years before 1900 or after the current year on the device clock are refused.
                    if (Year < 1900 || Year > CurrentYear)
                        return false;
                }
                else return false;
            }
            
            // This if statement handles the case where someone enters a single digit day, for example: 07/1/ >> 07/01/
            if (value.Equals("/") && dateParts[1] != null && dateParts[1].Length == 1 && dateParts[1] != "0")
            {
                //Insert A 0 Before the 1
                sender.Text = sender.Text.Insert(3, "0") + "/";
                // The caret is moved to the end so that further typing continues after the new
                // slash.
                sender.CaretIndex = sender.Text.Length;
            }
            // The number of slashes picks the partial pattern; a fourth part, such as a third
            // slash, has no entry in allowedChar and throws.
            return Regex.IsMatch(value.ToString(), allowedChar[dateParts.Length]) && 
                Regex.IsMatch(data, regExp[(dateParts.Length - 1)]);
        }

        /// <summary>
        /// Validates if the character is valid
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="value">Character to check</param>
        /// <returns>True/False</returns>
        private static bool ValidCharacter(TextBox sender, object value)
        {
            // This is the same text box object, not a copy, so trimming the text here changes the
            // box the user sees.
            TextBox temp = sender;
            int tempLenght=sender.SelectionStart;
            // Only when the selection holds no slash is the text cut at the start of the
            // selection, so the date separators stay in place.
            if (!sender.SelectedText.Contains('/')) // Selected text shouldn't contain "/"
            {
                temp.Text = sender.Text.Remove(tempLenght);
                temp.CaretIndex = temp.Text.Length;
            }
            else return false;
            return ValidateKey(temp, value);
        }

        /// <summary>
        /// This method validates text change in Date text box.
        /// </summary>
        /// <param name="sender">Instance of the text box whose rules needs to be validated.</param>
        /// <param name="e">TextChangedEventArgs</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool ValidateText(TextBox sender, TextChangedEventArgs e)
        {
            string data = sender.Text;
            // These patterns match a bare month and a month with day, the two points where a slash
            // is added automatically.
            string regExp1 = @"^(\d{2})$";
            string regExp2 = @"^(\d{2})\/(\d{2})$";

            //Start Detecting Value entered Next
            TextChange item = e.Changes.ElementAtOrDefault(0); // Get First element from list and ignore the rest.
            // Only the first change is looked at, so a change made of several parts is judged by
            // its first part alone.
            if (item.AddedLength > 0)
            {
                string[] tempValues = sender.Text.Split(new[] { '/' });

                if (Regex.IsMatch(data, regExp1))
                {
                    //Validate Month
                    if (Convert.ToInt32(tempValues[0]) > 0 && Convert.ToInt32(tempValues[0]) < 13)
                    {
                        sender.Text = tempValues[0] + "/";
                        sender.CaretIndex = sender.Text.Length;
                    }
                    else
                    {
                        return false;
                    }
                    // After a split on "/" a bare month always gives one part, so this day check
                    // is never reached from this branch.
                    if (tempValues.Length == 2)
                    {
                        //Validate Day
                        if (Convert.ToInt32(tempValues[1]) > 0 && Convert.ToInt32(tempValues[1]) < 32)
                        {
                            sender.Text += "/";
                            sender.CaretIndex = sender.Text.Length;
                        }
                        else return false;
                    }
                }
                else if (Regex.IsMatch(data, regExp2))
                {
                    if (tempValues.Length == 2)
                    {
                        //Validate Day
                        if (Convert.ToInt32(tempValues[1]) > 0 && Convert.ToInt32(tempValues[1]) < 32)
                        {
                            sender.Text += "/";
                            sender.CaretIndex = sender.Text.Length;
                        }
                        else return false;
                    }
                }
                else return false;
            }

            //Start Detecting the value removed Next
            if (item.RemovedLength > 0)
            {
                //When removing within the month, set empty
                if (sender.CaretIndex <= 2)
                    sender.Text = "";

                //When removing within the day, keep the month only
                if (sender.CaretIndex >= 2 && sender.CaretIndex <= 6 && sender.Text.Length > 3)
                {
                    sender.Text = sender.Text.Remove(3, sender.Text.Length - 3);
                    sender.CaretIndex = sender.Text.Length;
                }

                //When removing within the year, keep month and day only
                if (sender.CaretIndex >= 6 && sender.Text.Length > 6)
                {
                    sender.Text = sender.Text.Remove(6, sender.Text.Length - 6);
                    sender.CaretIndex = sender.Text.Length;
                }
                
            }
            
            //Validate against the full date pattern
            regExp1 = @"^(\d{2})\/(\d{2})\/(\d{4})$";
            // data was read before the text was changed above, so the result reflects the text as
            // it was when this call began.
            return Regex.IsMatch($"{data.ToString()}",regExp1);
        }


        /// <summary>
        /// This method validates text in Date text box when Loss of Focus event occurs.
        /// </summary>
        /// <param name="value">Text to be validated.</param>
        /// <returns>True if text is valid. False is entered text is not valid.</returns>
        public static bool Validate(string value)
        {
            // An empty value passes on loss of focus, so the date is optional; the value is
            // checked only for shape, not for a real calendar date.
            return string.IsNullOrEmpty(value) || Regex.IsMatch(value, @"^(\d{2})\/(\d{2})\/(\d{4})$");
        }
    }
}
