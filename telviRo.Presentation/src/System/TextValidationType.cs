namespace System{
    /// <summary>
    /// Specifies the type of validation for the text in field.
    /// </summary>
    public enum TextValidationType
    {
        /// <summary>
        /// All characters are displayed
        /// </summary>
        Default,
        /// <summary>
        /// Only numbers can be entered.
        /// </summary>
        Numeric,
        /// <summary>
        /// Numbers and a decimal point
        /// </summary>
        Decimal,
        /// <summary>
        /// Letters and digits are allowed
        /// </summary>
        Alphanumeric,
        /// <summary>
        /// Only letters are allowed
        /// </summary>
        Letter,
        /// <summary>
        /// Only letters typed in uppercase are allowed
        /// </summary>
        LetterUppercase,
        /// <summary>
        /// Only letters  typed in lower case are allowed
        /// </summary>
        LetterLowercase,
        /// <summary>
        /// Numerically displays in the format XXX-XX-XXXX
        /// </summary>
        NumericSSN,
        /// <summary>
        /// Ensures that request numerics are in the format XXX-XXXXX and removes all other keyboard characters.
        /// </summary>
        NumericVital,
        /// <summary>
        /// Accepts all alphanumeric characters in the format  XXX-XXXXX except for the special characters.
        /// </summary>
        AlphaNumericVital,
        /// <summary>
        /// Numbers and a negetive decimal sign, no dot allowed
        /// </summary>
        NegativeDecimal,
        /// <summary>
        /// Displays numerically in the form xx.xx(for O2 Sat)
        /// </summary>
        NumericPercent,
        /// <summary>
        /// Displays numerically the zipcode in the format XXXXXX-XXXX
        /// </summary>
        ZipCode,
        /// <summary>
        /// Accepts only fixed numeric and decimal point value at 3rd position
        /// </summary>
        DecimalFixedLength,
        /// <summary>
        /// 1. Ascii: Lesser than 256
        /// <para>2. Alphanumeric and space allow </para>
        /// 3. should have 18 character limit
        /// </summary>
        AsciiValues,
        /// <summary>
        /// Alphanumeric sample with or without space
        /// </summary>
        PhoneNumber,
        /// <summary>
        /// Each member's number is its position from Default = 0, so inserting one earlier
        /// renumbers all later members.
        /// </summary>
        Usng,
        /// <summary>
        /// 1.It should Accepts numeric 
        /// 2.It should accepts only 3digit number for systolic and 2 digit number for Diastolic value
        /// </summary>
        BloodPressure,
        /// <summary>
        /// 1.It should Accepts numeric
        /// 2. Restrict special characters
        /// </summary>
        Date,
        /// <summary>
        /// Alphanumeric only allow character sequence '_' 
        /// </summary>
        AlphanumericWithUnderscore,
        /// <summary>
        /// 1.Numeric
        /// 2.only 2 space allowed after each 3 characters
        /// </summary>
        Gps,
        /// <summary>
        /// Values stored or compared as integers would change meaning if members were reordered or
        /// inserted above.
        /// </summary>
        DateTimeAutoFocusNext,
        AlphanumericWithSpecialCharacter,
        Troponin,
        AlphanumericWithForwardSlashValidationRule,
        CallBackPhoneNumber,
        Email,
        AnyPositionDecimalFixedLength,
        NumericWithColon,
        DateTime,
        /// <summary>
        /// Adding new kinds after this member keeps every existing number unchanged.
        /// </summary>
        FourPrecDecimal,
    }
}
