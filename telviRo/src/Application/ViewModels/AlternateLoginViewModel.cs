/*
 * Holds the user name and password entered on an alternate login view and checks them. Each check
 * returns an error message or, when the input passes, an empty string. The view is handed to the
 * ViewModel base through the constructor, and the cancel, clear and validate commands are assigned
 * from outside.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class AlternateLoginViewModel : ViewModel<IAlternateLoginView>
    {
        private string userName;
        private string password;

        public AlternateLoginViewModel(IAlternateLoginView view)
            : base(view)
        {
        }

        #region Properties

        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        #endregion

        #region Command Properties

        public ICommand CancelCommand { get; set; }
        public ICommand ClearCommand { get; set; }
        public ICommand ValidateCommand { get; set; }

        #endregion

        /// <summary>
        /// Reads the backing field directly, so null, empty and whitespace-only names all return
        /// the message.
        /// </summary>
        public string ValidateUserId()
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                return "Please select user.";
            }

            return string.Empty;
        }

        /// <summary>
        /// The whitespace test runs first, so a null Password never reaches the Length check. A
        /// 50-character password passes, and 51 characters returns the length message.
        /// </summary>
        public string ValidatePassword()
        {
            if (string.IsNullOrWhiteSpace(Password))
            {
                return "Please enter Password.";
            }

            if (Password.Length > 50)
            {
                return "Password cannot exceed 50 characters";
            }

            return string.Empty;
        }
    }
}
