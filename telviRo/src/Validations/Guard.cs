using System;

namespace telviRo.Validations
{
    /// <summary>
    /// Defines the <see cref="Guard" />
    /// </summary>
    public static class Guard
    {
        #region Public Methods

        /// <summary>
        /// The ArgumentNotNull
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <param name="propertyName">The propertyName<see cref="string"/></param>
        /// <exception cref="ArgumentNullException">ArgumentNullException</exception>
        public static void ArgumentNotNull(object value, string propertyName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(propertyName);
            }
        }

        /// <summary>
        /// The ArgumentNotNullOrEmptyOrWhiteSpace
        /// </summary>
        /// <param name="value">The value<see cref="string"/></param>
        /// <param name="propertyName">The propertyName<see cref="string"/></param>
        /// <exception cref="ArgumentException">ArgumentException</exception>
        public static void ArgumentNotNullOrEmptyOrWhiteSpace(string value, string propertyName)
        {
            // IsNullOrWhiteSpace already covers the null and empty cases, so the first check is
            // redundant.
            if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("String cannot be null or empty or whitespace", propertyName);
            }
        }

        /// <summary>
        /// The ArgumentValidGuid
        /// </summary>
        /// <param name="id">The id<see cref="string"/></param>
        /// <param name="propertyName">The propertyName<see cref="string"/></param>
        /// <exception cref="ArgumentException">ArgumentException</exception>
        public static void ArgumentValidGuid(string id, string propertyName)
        {
            Guid resut = default(Guid);
            // This accepts any format that Guid.TryParse accepts, with or without braces and
            // hyphens.
            if (!Guid.TryParse(id, out resut))
            {
                throw new ArgumentException("Invalid string, cannot be converted into GUID", propertyName);
            }
        }

        /// <summary>
        /// The ArgumentFormatValid
        /// </summary>
        /// <param name="value">The value<see cref="string"/></param>
        /// <param name="regex">The regex<see cref="string"/></param>
        /// <exception cref="FormatException">FormatException</exception>
        public static void ArgumentFormatValid(string value, String regex)
        {
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(regex);
            // A null value passes without checking, and the pattern is unanchored unless it
            // includes ^ and $.
            if (value == null || rx.IsMatch(value.ToString()))
            {
                return;
            }
            throw new FormatException("Input does not match required format");
        }
        #endregion
    }
}
