#region References

using System;

#endregion

namespace System
{
    /// <summary>
    /// Defines the <see cref="ObjectExtensions" />
    /// </summary>
    public static class ObjectExtensions
    {
        #region Public Methods

        /// <summary>
        /// Gets the safe string.
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string ToSafeString(this object value)
        {
            // A null value yields an empty string rather than throwing, so callers can chain Trim
            // or compare without a null check.
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// The text of a value read from the database: empty for null and DBNull.
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string DBToSafeString(this object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        #region To5CharZIP
        /// <summary>
        /// Gets the safe string.
        /// </summary>
        /// <param name="value">value of this instance.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string ToFiveCharZip(this object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // Pads on the left to at least five characters, so 501 becomes "00501"; longer values
            // are returned unchanged and never truncated.
            return value.ToString().PadLeft(5, '0');
        }
        #endregion

        /// <summary>
        /// The Compare
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <param name="compareWith">The compareWith<see cref="object"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool Compare(this object value, object compareWith)
        {
            // Both sides go through ToSafeString and Trim, so null equals an empty or all-blank
            // value, and " 12" equals "12".
            return value.ToSafeString().Trim() == compareWith.ToSafeString().Trim();
        }

        /// <summary>
        /// The SafeConvert
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <typeparam name="T"></typeparam>
        /// <returns>The <see cref="T"/></returns>
        public static T SafeConvert<T>(this object value)
        {
            // A null value returns default(T): 0 for int and null for reference types, never an
            // exception.
            if (value == null)
            {
                return default(T);
            }

            var type = typeof(T);

            // An exact type match is returned without conversion, which also covers types that
            // Convert.ChangeType cannot handle.
            if (value is T)
            {
                return (T)value;
            }
            else if (value.CanChangeType(type))
            {
                // Convert.ChangeType runs a second time here after the trial in CanChangeType, so
                // each successful conversion is done twice.
                var returnValue = (T)Convert.ChangeType(value, type);
                return returnValue;
            }

            // This is reached only when the value is neither a T nor convertible, so callers get
            // an exception here rather than a default.
            throw new InvalidCastException();
        }

        /// <summary>
        /// The CanChangeType
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <param name="targetType">The targetType<see cref="Type"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool CanChangeType(this object value, Type targetType)
        {
            // The trial conversion is the test; only these four exception types mean "cannot
            // convert", and any other exception propagates to the caller.
            try
            {
                Convert.ChangeType(value, targetType);
                return true;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentNullException)
            {
                return false;
            }
        }


        /// <summary>
        /// The GetValueOrNull
        /// </summary>
        /// <param name="value">The value<see cref="string"/></param>
        /// <typeparam name="T"></typeparam>
        /// <returns>The <see cref="T?"/></returns>
        /// <exception cref="InvalidCastException">InvalidCastException</exception>
        public static T? GetValueOrNull<T>(this string value) where T : struct
        {
            // Null and empty strings give null, but a whitespace-only string reaches the
            // conversion and fails it.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (value.CanChangeType(typeof(T)))
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }

            // A non-empty string that does not convert throws here instead of returning null.
            throw new InvalidCastException();
        }

        /// <summary>
        /// The GetNullableDecimal
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <returns>The <see cref="decimal?"/></returns>
        public static decimal? GetNullableDecimal(this object value)
        {
            decimal? resutl = null;

            decimal decimalResult;
            // Parsing uses the current culture, so "1,5" and "1.5" may parse differently depending
            // on the device's regional settings.
            if (decimal.TryParse(value.ToSafeString(), out decimalResult))
            {
                resutl = decimalResult;
            }

            return resutl;

        }

        /// <summary>
        /// The GetDecimal
        /// </summary>
        /// <param name="value">The value<see cref="object"/></param>
        /// <returns>The <see cref="decimal"/></returns>
        public static decimal GetDecimal(this object value)
        {
            decimal result;
            // When parsing fails, result holds 0, so invalid input and a real zero look the same
            // to the caller.
            decimal.TryParse(value.ToSafeString(), out result);

            return result;
        }

        public static double GetDouble(this object value)
        {
            double result;
            // As with GetDecimal, an unparseable or null value returns 0.
            double.TryParse(value.ToSafeString(), out result);

            return result;
        }

        #endregion
    }
}
