using System.Text.RegularExpressions;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A support ticket: the question and how the user wants to be contacted.
    /// </summary>
    public class Support : Model
    {
        #region Fields

        private PreferredContactOption contactOption;
        private string emailAddress;
        private string phoneNumber;
        private string questionOrProblem;
        private string supportSessionCode;

        #endregion

        #region Properties

        public PreferredContactOption ContactOption
        {
            get
            {
                return this.contactOption;
            }
            set
            {
                this.contactOption = value;
                this.RaisePropertyChanged("ContactOption");
            }
        }

        public string EmailAddress
        {
            get
            {
                return this.emailAddress;
            }
            set
            {
                this.emailAddress = value;
                this.RaisePropertyChanged("EmailAddress");
            }
        }

        public string PhoneNumber
        {
            get
            {
                return this.phoneNumber;
            }
            set
            {
                this.phoneNumber = value;
                this.RaisePropertyChanged("PhoneNumber");
            }
        }

        public string QuestionOrProblem
        {
            get
            {
                return this.questionOrProblem;
            }
            set
            {
                this.questionOrProblem = value;
                this.RaisePropertyChanged("QuestionOrProblem");
            }
        }

        public string SupportSessionCode
        {
            get
            {
                return this.supportSessionCode;
            }
            set
            {
                this.supportSessionCode = value;
                this.RaisePropertyChanged("SupportSessionCode");
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Empty when a question is entered, else the message to show.
        /// </summary>
        public string ValidateQuestion()
        {
            return string.IsNullOrWhiteSpace(this.QuestionOrProblem) ? "Please enter the question or problem." : string.Empty;
        }

        /// <summary>
        /// Empty when no e-mail contact is asked for or the address is valid, else the message to
        /// show.
        /// </summary>
        public string ValidateEmailAddress()
        {
            bool required = this.ContactOption != null && this.ContactOption.Id == (int)PreferedContactOptions.Email;
            if (string.IsNullOrWhiteSpace(this.EmailAddress))
                return required ? "Please enter the e-mail address." : string.Empty;

            return Regex.IsMatch(this.EmailAddress.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? string.Empty : "Please enter a valid e-mail address.";
        }

        /// <summary>
        /// Empty when no phone contact is asked for or the number is valid, else the message to
        /// show.
        /// </summary>
        public string ValidatePhoneNumber()
        {
            bool required = this.ContactOption != null && this.ContactOption.Id == (int)PreferedContactOptions.Phone;
            if (string.IsNullOrWhiteSpace(this.PhoneNumber))
                return required ? "Please enter the phone number." : string.Empty;

            return Regex.IsMatch(this.PhoneNumber.Trim(), @"^[0-9()+\-. ]{7,}$") ? string.Empty : "Please enter a valid phone number.";
        }

        /// <summary>
        /// Empty when the session code is all digits, else the message to show.
        /// </summary>
        public string ValidateSupportSessionCode()
        {
            return !string.IsNullOrWhiteSpace(this.SupportSessionCode) && Regex.IsMatch(this.SupportSessionCode.Trim(), "^[0-9]+$") ? string.Empty : "Please enter a valid session code.";
        }

        #endregion
    }
}
