using telviRo.Application.Views.ValidationRules;
using System.Text.RegularExpressions;


namespace System
{
    /// <summary>
    /// Defines the <see cref="StringExtensions" />
    /// </summary>
    public static class StringExtensions
    {
        #region Public Methods

        /// <summary>
        /// Validate emaild address.
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <returns>
        ///   <c>true</c>, if value is valid email address; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidEmailId(this string value)
        {
            Regex regex =
            new Regex(@"^[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,4}$", RegexOptions.IgnoreCase);

            // Besides matching the pattern, the address is limited to at most 500 characters.
            return !IsStringMissing(value) && regex.IsMatch(value) && value.Length < 501;
        }

        /// <summary>
        /// Validate whether a string is null or empty(ignore white space.)
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <returns>
        ///   <c>true</c>, if value is null or empty, and ignore the white space; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsStringMissing(this string value)
        {
            // This is true for null, empty or whitespace-only text, so every validator below
            // rejects blank input before it runs its pattern.
            return string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim());
        }

        /// <summary>
        /// Check whether the string is alphanumeric.
        /// </summary>
        /// <param name="value">The value.<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool IsAlphanumeric(this string value)
        {
            

            // The pattern matches any character outside ASCII letters and digits, so a single
            // match means the value is not alphanumeric.
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            return !IsStringMissing(value) && !rgx.IsMatch(value);
        }

        /// <summary>
        /// Check whether string is alphanumeric with a period ".".
        /// </summary>
        /// <param name="value">The value<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool IsAddress(this string value)
        {
            // This is the alphanumeric rule with one addition: periods are allowed, so "12B.Main"
            // passes but "12 Main" fails because of the space.
            Regex rgx = new Regex("[^a-zA-Z0-9\\.]");
            return !IsStringMissing(value) && !rgx.IsMatch(value);
        }
        /// <summary>
        /// Check whether the string is numeric.
        /// </summary>
        /// <param name="value">The value<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool IsNumeric(this string value)
        {
        
            // Only ASCII digits are allowed, so "-5" and "1.0" fail.
            Regex rgx = new Regex("[^0-9]");
            return !IsStringMissing(value) && !rgx.IsMatch(value);
        }

        /// <summary>
        /// Check whether the value is a valid phone number.
        /// </summary>
        /// <param name="value">The value<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool IsValidPhoneNumber(this string value)
        {
            // The first group must start with 2 through 9 and its second digit cannot be 9; single
            // separators such as "(", ")", "-" or a space may appear between groups, so "(212)
            // 555-1234" passes.
            var regex = new Regex(@"^\s*\W?\s*([2-9][0-8][0-9])\s*\W?\s*([0-9][0-9]{2})\s*\W?\s*([0-9]{4})$");
            // The string must also be at most 50 characters.
            return !IsStringMissing(value) && regex.IsMatch(value) && value.Length < 51;
        }

        /// <summary>
        /// Check whether a string is valid Canadian postal code.
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool IsValidCanadianPostalCode(this object value)
        {
            // The pattern is unanchored, so any text that contains a code like "K1A 0B1" passes,
            // even with other characters around it.
            var regex = new Regex(@"([A-Za-z]\d[A-Za-z])\s*\W?\s*(\d[A-Za-z]\d)");
            return value != null && !string.IsNullOrEmpty(value.ToString()) && regex.IsMatch(value.ToString());
        }

        /// <summary>
        /// Validate whether a string is valid SSN number.
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <returns>
        ///   <c>true</c>, if the value is valid social security number; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidSSN(this string value)
        {
            // Only the length is checked: any 11-character string passes, such as "123-45-6789".
            return value != null && !string.IsNullOrEmpty(value.ToString()) && value.Length == 11;
        }

        /// <summary>
        /// Validate zipcode(ANZ 1234 or Same as usa) value
        /// </summary>
        /// <param name="value">value of this instance</param>
        /// <param name="type">the zip code type</param>
        /// <returns>true, if the zip code match the requirement; otherwise, false</returns>
        public static bool IsValidZipCode(this string value, ZipCodeType type = ZipCodeType.Usa)
        {
            // The default is the Usa format when no type is given.
            return ZipCodeValidationRule.ValidateText(value, type);
        }

        /// <summary>
        /// Validate whether a string can be successfully parsed into USNG coordinates.
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <param name="message">the erorr message</param>
        /// <returns>
        ///   <c>true</c>, if the value can be converted into USNG coordinates; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidUsng(this string value, out string message)
        {
            return USNGValidationRule.Validate(value, out message);
        }

        /// <summary>
        /// The Equal
        /// </summary>
        /// <param name="source">The source<see cref="string"/></param>
        /// <param name="comValue">The comValue<see cref="string"/></param>
        /// <param name="comparisonType">The comparisonType<see cref="StringComparison"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool Equal(this string source, string comValue, StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase)
        {
            bool isCompare = false;

            // Two nulls count as equal, while a null source never equals a non-null value.
            if (source == null && comValue == null)
            {
                isCompare = true;
            }
            else if (source == null)
            {
                isCompare = false;
            }
            else
            {
                // By default the comparison ignores case, using invariant-culture rules.
                isCompare = source.Equals(comValue, comparisonType);
            }

            return isCompare;
        }


        #endregion

    }
}
