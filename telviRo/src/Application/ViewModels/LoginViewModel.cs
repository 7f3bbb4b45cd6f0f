namespace telviRo.Application.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Domain;
    using telviRo.Framework;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// The login view model.
    /// </summary>
    public class LoginViewModel : ViewModel<ILoginView>
    {
        #region Fields

        /// <summary>
        /// The selected user.
        /// </summary>
        private User selectedUser;

        /// <summary>
        /// The cancel command.
        /// </summary>
        private ICommand cancelCommand;

        /// <summary>
        /// The clear command.
        /// </summary>
        private ICommand clearCommand;

        /// <summary>
        /// The validate command.
        /// </summary>
        private ICommand validateCommand;

        /// <summary>
        /// The users.
        /// </summary>
        private ObservableCollection<User> users;

        /// <summary>
        /// The password.
        /// </summary>
        private string password;

        /// <summary>
        /// The error message.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// To indentify whether a use is selected
        /// </summary>
        private bool isUserSelected;

        /// <summary>
        /// To indentify whether the password is focused
        /// </summary>
        private bool isPasswordFocused;

        /// <summary>
        /// To indentify whether a control should be shown or not
        /// </summary>
        private bool isToAuthenticate;

        /// <summary>
        /// Mirror User Name text box
        /// </summary>
        private string userNameTextBox;

        /// <summary>
        /// To hold currently selected user
        /// </summary>
        private string selectedUserName;

        /// <summary>
        /// Hold the value that nite mode is active on login screen
        /// </summary>
        private bool niteModeActiveOnLogin = false;

        /// <summary>
        /// Hold the nite mode image path on login screen
        /// </summary>
        private string niteModeImagePathOnLogin;

        /// <summary>
        /// Hold the nite mode command on login screen
        /// </summary>
        private ICommand niteModeCommandOnLogin;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginViewModel"/> class.
        /// </summary>
        /// <param name="view">
        /// The view.
        /// </param>
        public LoginViewModel(ILoginView view) : base(view)
        {
            // Rule names must match the property names exactly, since validation errors are looked
            // up by property name.
            DataErrorSupport.AddValidationRule("SelectedUser", this.ValidateUser).AddValidationRule("Password", this.ValidatePassword);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating IsUserSelected.
        /// </summary>
        /// <value>
        /// The is user Selected.
        /// </value>
        public bool IsUserSelected
        {
            get
            {
                return this.isUserSelected;
            }

            set
            {
                this.isUserSelected = value;
                this.RaisePropertyChanged("IsUserSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating IsPasswordFocused.
        /// </summary>
        /// <value>
        /// The is password focused.
        /// </value>
        public bool IsPasswordFocused
        {
            get
            {
                return this.isPasswordFocused;
            }

            set
            {
                this.isPasswordFocused = value;
                this.RaisePropertyChanged("IsPasswordFocused");
            }
        }

        /// <summary>
        /// Gets or sets ErrorMessage.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                this.errorMessage = value;
                this.RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Gets or sets SelectedUser.
        /// </summary>
        /// <value>
        /// The selected user.
        /// </value>
        public User SelectedUser
        {
            get
            {
                return this.selectedUser;
            }

            set
            {
                // Raising the change by the same name used in the validation rule keeps the bound
                // error state tied to this property.
                this.selectedUser = value;
                this.RaisePropertyChanged("SelectedUser");
            }
        }

        /// <summary>
        /// Gets or sets Users.
        /// </summary>
        /// <value>
        /// The users.
        /// </value>
        public ObservableCollection<User> Users
        {
            get
            {
                return this.users;
            }

            set
            {
                this.users = value;
                this.RaisePropertyChanged("Users");
            }
        }

        /// <summary>
        /// Gets or sets Password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                // Raising the change by the same name used in the validation rule keeps the bound
                // error state tied to this property.
                this.password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        /// <summary>
        /// Gets or sets CancelCommand.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand;
            }

            // This setter raises no PropertyChanged, as with ClearCommand, ValidateCommand and
            // NiteModeCommandOnLogin. A command must therefore be assigned before the view binds
            // to it, or the binding keeps the old value.
            set
            {
                this.cancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets ClearCommand.
        /// </summary>
        /// <value>
        /// The clear command.
        /// </value>
        public ICommand ClearCommand
        {
            get
            {
                return this.clearCommand;
            }

            set
            {
                this.clearCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets ValidateCommand.
        /// </summary>
        /// <value>
        /// The validate command.
        /// </value>
        public ICommand ValidateCommand
        {
            get
            {
                return this.validateCommand;
            }

            set
            {
                this.validateCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets SelectedUserName.
        /// </summary>
        /// <value>
        /// The selected user name.
        /// </value>
        public string SelectedUserName
        {
            get
            {
                return this.selectedUserName;
            }

            set
            {
                this.selectedUserName = value;
                this.RaisePropertyChanged("SelectedUserName");
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating IsToAuthenticate.
        /// </summary>
        /// <value>
        /// The is ToAuthenticate.
        /// </value>
        public bool IsToAuthenticate
        {
            get
            {
                return this.isToAuthenticate;
            }

            set
            {
                this.isToAuthenticate = value;
                this.RaisePropertyChanged("IsToAuthenticate");
            }
        }

        /// <summary>
        /// The validate user.
        /// </summary>
        /// <returns>
        /// Returns error message or empty string
        /// </returns>
        public string ValidateUser()
        {
            // A null SelectedUser is the only failing case; an empty string means the value is
            // valid.
            if (this.SelectedUser == null)
            {
                return "Please select user.";
            }

            return string.Empty;
        }

        /// <summary>
        /// The validate password.
        /// </summary>
        /// <returns>
        /// Returns error message or empty string
        /// </returns>
        public string ValidatePassword()
        {
            // Null, empty and whitespace-only passwords fail here. This check also keeps Length
            // from being read on a null password below.
            if (string.IsNullOrWhiteSpace(this.Password))
            {
                return "Please enter Password.";
            }

            // The limit is inclusive: 50 characters pass and 51 fail. Length counts UTF-16 code
            // units, not visible characters.
            if (this.Password.Length > 50)
            {
                return "Password cannot exceed 50 characters";
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating Mirror User Name Text Box.
        /// </summary>
        /// <value>
        /// The User name text box.
        /// </value>        
        public string UserNameTextBox
        {
            get
            {
                return this.userNameTextBox;
            }

            set
            {
                this.userNameTextBox = value;
                this.RaisePropertyChanged("UserNameTextBox");
            }
        }

        /// <summary>
        /// The show/hide window method
        /// </summary>
        /// <param name="isShow">
        /// The is show.
        /// </param>
        internal void ShowHide(bool isShow)
        {
            // Off the UI thread, the show or hide is marshalled to the window's dispatcher at
            // Render priority. Invoke blocks the caller until it finishes, and View must be a
            // Window on this path.
            if (this.IsInvokeRequired)
            {
                (this.View as Window).Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new System.Action(() =>
                    {
                        if (isShow)
                        {
                            this.View.Show();
                        }
                        else
                        {
                            this.View.Hide();
                        }
                    }));
            }
            else
            {
                // On the UI thread, the view is shown or hidden directly without going through the
                // dispatcher.
                if (isShow)
                {
                    this.View.Show();
                }
                else
                {
                    this.View.Hide();
                }
            }
        }

        /// <summary>
        /// Gets or sets
        ///     NiteModeActiveOnLogin
        /// </summary>
        /// <value> Active nite mode on login status. </value>
        public bool NiteModeActiveOnLogin
        {
            get
            {
                return this.niteModeActiveOnLogin;
            }

            set
            {
                this.niteModeActiveOnLogin = value;
                this.RaisePropertyChanged("NiteModeActiveOnLogin");
            }
        }

        /// <summary>
        /// Gets or sets NiteModeImagePathOnLogin
        /// </summary>
        /// <value> Image path for Nite mode on login.</value>
        public string NiteModeImagePathOnLogin
        {
            get
            {
                return this.niteModeImagePathOnLogin;
            }

            set
            {
                this.niteModeImagePathOnLogin = value;
                this.RaisePropertyChanged("NiteModeImagePathOnLogin");
            }
        }

        /// <summary>
        /// Gets or sets NiteModeCommandOnLogin
        /// </summary> 
        /// <value> Nite mode command  on login.</value>
        public ICommand NiteModeCommandOnLogin
        {
            get
            {
                return this.niteModeCommandOnLogin;
            }

            set
            {
                this.niteModeCommandOnLogin = value;
            }
        }
        #endregion
    }
}
