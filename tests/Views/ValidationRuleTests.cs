/*
 * Drives the validation rules' static string checks through xUnit theories, each InlineData row
 * pairing an input with the expected result. The rows cover SSN and phone formats, the callback
 * phone's digit rules and reformatting, zip codes by country, decimal length, colon times with a
 * range, and USNG coordinates together with the message each failure returns.
 */
using telviRo.Application.Views.ValidationRules;
using Xunit;

namespace telviRo.Tests.Views
{
    /// <summary>
    /// The text rules the patient details use on save (SSN, phone) and the string extensions hand
    /// on to (zip code, USNG). Only their string checks are called, so no WPF type is loaded.
    /// </summary>
    public class ValidationRuleTests
    {
        /// <summary>
        /// An empty SSN passes, so the field may be left blank; nine digits without hyphens fail.
        /// </summary>
        [Theory]
        [InlineData("123-45-6789", true)]
        [InlineData("", true)]
        [InlineData("123456789", false)]
        public void SsnNeedsThreeTwoFourDigitsWithHyphens(string ssn, bool valid)
        {
            Assert.Equal(valid, SSNValidationRule.Validate(ssn));
        }

        /// <summary>
        /// Extension length depends on the form: the parenthesised form takes x12, while the dashed
        /// form rejects x12 but takes x1234. Ten bare digits fail.
        /// </summary>
        [Theory]
        [InlineData("555-123-4567", true)]
        [InlineData("(555) 123-4567", true)]
        [InlineData("(555)123-4567 x12", true)]
        [InlineData("555-123-4567 x1234", true)]
        [InlineData("", true)]
        [InlineData("5551234567", false)]
        [InlineData("555-123-4567 x12", false)]
        public void PhoneTakesTheFourDisplayForms(string phone, bool valid)
        {
            Assert.Equal(valid, PhoneNumberValidationRule.Validate(phone));
        }

        /// <summary>
        /// Area code and exchange must start with 2 to 9: 5551234567 fails on the exchange's 1,
        /// 1552234567 on the area code's 1. Formatted text fails.
        /// </summary>
        [Theory]
        [InlineData("5552234567", true)]
        [InlineData("5551234567", false)]
        [InlineData("1552234567", false)]
        [InlineData("(555) 223-4567", false)]
        public void CallbackPhoneIsTenDigitsWithAreaAndExchangeFromTwo(string phone, bool valid)
        {
            Assert.Equal(valid, PhoneNumberValidationRule.ValidateCallBackPhoneNumber(phone));
        }

        /// <summary>
        /// Too few digits give an empty string.
        /// </summary>
        [Theory]
        [InlineData("5551234567", "(555) 123-4567")]
        [InlineData("(555) 123-4567 x89", "(555) 123-4567 x89")]
        [InlineData("555123", "")]
        public void CallbackPhoneIsReformattedWithItsExtension(string input, string expected)
        {
            Assert.Equal(expected, PhoneNumberValidationRule.ReFormatPhoneNumber(input));
        }

        /// <summary>
        /// Canadian codes need uppercase letters, and D is not a letter Canadian postal codes use.
        /// </summary>
        [Theory]
        [InlineData("12345", ZipCodeType.Usa, true)]
        [InlineData("12345-6789", ZipCodeType.Usa, true)]
        [InlineData("1234", ZipCodeType.Usa, false)]
        [InlineData("K1A 0B1", ZipCodeType.Canada, true)]
        [InlineData("k1a 0b1", ZipCodeType.Canada, false)]
        [InlineData("D1A 0B1", ZipCodeType.Canada, false)]
        public void ZipCodeFollowsTheCountryFormat(string zip, ZipCodeType type, bool valid)
        {
            Assert.Equal(valid, ZipCodeValidationRule.ValidateText(zip, type));
        }

        /// <summary>
        /// The limit is 5 characters, the decimal point included: "1.234" fits, "1234567" does not.
        /// </summary>
        [Theory]
        [InlineData("1234", true)]
        [InlineData("1.234", true)]
        [InlineData("1234567", false)]
        public void ADecimalOnLossOfFocusIsNoLongerThanMaxLength(string value, bool valid)
        {
            Assert.Equal(valid, AnyPositionDecimalValidationRule.Validate(value, 5));
            Assert.Equal(valid, FixedDecimalValidationRule.Validate(value, 5));
        }

        /// <summary>
        /// The digits without the colon must fall in 100..2359: 1230 passes, 30 is too low and 2400
        /// too high.
        /// </summary>
        [Theory]
        [InlineData("12:30", true)]
        [InlineData("00:30", false)]
        [InlineData("24:00", false)]
        public void ATimeWithAColonIsRangeCheckedByItsDigits(string time, bool valid)
        {
            Assert.Equal(valid, FixedColonValidationRule.Validate(time, 5, 100, 2359));
        }

        /// <summary>
        /// Zone 1 to 60, then a band letter C to X, then square letters; the second square letter
        /// must be A to V. A valid coordinate gives an empty message, and a too-short one gives the
        /// general message.
        /// </summary>
        [Theory]
        [InlineData("18SUJ23480647", true, "")]
        [InlineData("61SUJ23480647", false, "Number must be between 1 and 60, inclusive.")]
        [InlineData("18IUJ23480647", false, "Letter must be between C and X, excluding I and O")]
        [InlineData("18SUW23480647", false, "Letter must be between A and V, excluding I and O")]
        [InlineData("18SUJ234", false, "Not a valid USNG coordinate.")]
        public void UsngChecksZoneBandAndSquareLetters(string usng, bool valid, string expectedMessage)
        {
            string message;
            Assert.Equal(valid, USNGValidationRule.Validate(usng, out message));
            Assert.Equal(expectedMessage, message);
        }
    }
}
