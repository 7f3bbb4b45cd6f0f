/*
 * Drives the login dialog. ShowLoginWindow gets a view model from lazyLoadModel, binds its
 * commands to the private handlers below and blocks on ShowDialog. Validation takes one of two
 * paths chosen by model.IsToAuthenticate: a local check of the selected user and password through
 * authenticationService, or a server check through the shared Communications instance. On a
 * matching service id, the server path closes the dialog and hands the typed user name to the
 * application controller's update run. Both paths and ValidateUser set
 * FenveVoContext.Current.CurrentUser, and most handlers read the model field rather than their
 * parameter, so ShowLoginWindow or ValidateUser must run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using IAuthenticationService = telviRo.Application.Services.Interfaces.IAuthenticationService;
using System.Configuration;
using System.Windows.Forms;
using System.IO;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// LoginController handles the business logic for logging in user.
    /// </summary>
    internal class LoginController : Controller
    {
        #region Private Fields

        /// <summary>
        /// Set by ShowLoginWindow, or lazily by ValidateUser. CancelApp, CanValidate and the server
        /// path read this field instead of the command parameter.
        /// </summary>
        private LoginViewModel model;
        /// <summary>
        /// Invoked on each ShowLoginWindow call, and by ValidateUser only when model is still null.
        /// </summary>
        private readonly Func<LoginViewModel> lazyLoadModel;

        private readonly IUserService userService;

        private readonly IAuthenticationService authenticationService;

        private readonly IAuthorizationService authorizationService;

        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Rows returned by the server account check; the success test looks for a matching
        /// Service_ID among them. Reset to null when the server call throws.
        /// </summary>
        private DataTable serviceList = null;
        private telviRo.Wrappers.Communications communication;
        private readonly IChartService chartService;
        /// <summary>
        /// Invoked only after a successful server check, to start the update run.
        /// </summary>
        private readonly Func<ApplicationController> lazyLoadApplicationController;
        /// <summary>
        /// Read once when the controller is built. CheckForDatabase appends it to the base
        /// directory, so it must be a path relative to that directory.
        /// </summary>
        private string evteZaDBcheck = ConfigurationManager.AppSettings.Get("evteZacheckDB");

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginController" /> class.
        /// </summary>
        /// <param name="handler">view model initializing handler</param>
        /// <param name="userService">Interface for user service</param>
        /// <param name="authenticationService">Interface for authentication service</param>
        /// <param name="authorizationService">Interface for authorization service</param>
        /// <param name="messageBoxService">Interface for message box service</param>
        /// <param name="lazyLoadApplicationController">To get the instance of the application controller</param>
        /// <param name="chartService">Interface for chart service</param>
        public LoginController(Func<LoginViewModel> handler, IUserService userService,
                               IAuthenticationService authenticationService,
                               IAuthorizationService authorizationService,
                               IMessageBoxService messageBoxService, Func<ApplicationController> lazyLoadApplicationController, IChartService chartService)
        {
            this.lazyLoadModel = handler;
            this.userService = userService;
            this.authenticationService = authenticationService;
            this.authorizationService = authorizationService;
            this.messageBoxService = messageBoxService;
            this.lazyLoadApplicationController = lazyLoadApplicationController;
            this.chartService = chartService;
        }

        /// <summary>
        /// A dialog opens up asking for the user's credentials. The return values are as follows:
        /// True: The user's credentials are valid.
        /// False: The user's credentials are invalid.
        /// </summary>
        /// <returns>
        /// nullable true/false
        /// </returns>
        public bool? ShowLoginWindow()
        {
            //lazy loading model.
            model = lazyLoadModel();

            //Nite mode
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsNightMode"]))
            {
                // With night mode on, the button shows the day image, and the reverse in the else
                // branch. Convert.ToBoolean returns false for a missing key, so an absent setting
                // selects day mode; a value that is not a boolean string throws instead.
                model.NiteModeImagePathOnLogin = "/telviRo;component/NiteModeImages/Day.PNG";
                model.NiteModeActiveOnLogin = true;
            }
            else
            {
                model.NiteModeImagePathOnLogin = "/telviRo;component/NiteModeImages/Night.PNG";
                model.NiteModeActiveOnLogin = false;
            }
            // No CanExecute is given, so the day/night toggle stays enabled.
            model.NiteModeCommandOnLogin = new RelayCommand<LoginViewModel>(LoadNiteMOde);
            model.DisplayTitle = "evteZa Mobile – Log In";
            // The user list is reloaded from userService on every call, so users added since the
            // last login appear.
            model.Users = new ObservableCollection<User>(userService.GetAllUsers());
            // Clear is enabled only while a user is selected or a password has been typed; see
            // IsModelModified.
            model.ClearCommand = new RelayCommand<LoginViewModel>(ClearModel, IsModelModified);
            model.CancelCommand = new RelayCommand<LoginViewModel>(CancelApp, CanCancel);
            // CanValidate decides when the login button is enabled and also resets fields as a
            // side effect.
            model.ValidateCommand = new RelayCommand<LoginViewModel>(ValidateUserCredentials, CanValidate);
            // Blocks until the dialog closes. The local success path sets DialogResult to true;
            // cancelling or the server path leave it unset.
            return model.ShowDialog();
        }

        /// <summary>
        /// To close the window when clicked.
        /// </summary>
        /// <param name="model">The model.</param>
        private void CancelApp(LoginViewModel model)
        {
            // The dialog closes only when the user answers Yes; any other answer leaves it open.
            if (messageBoxService.ShowYesNo(StringDeclarations.ApplicationClose, MessageDeclarations.CloseApplicationMessage, CustomDialogIcon.Information) == CustomDialogResult.Yes)
                this.model.Close();
        }

        /// <summary>
        /// To validate weather the user can close the window or not.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        bool CanCancel(LoginViewModel model)
        {
            // Cancel is always available, so the user can close the dialog from any state.
            return true;
        }

        /// <summary>
        /// Clears the model.
        /// </summary>
        /// <param name="model">The model.</param>
        static void ClearModel(LoginViewModel model)
        {
            // Static and acts only on the parameter, so it clears whichever model the command
            // passes in.
            model.SelectedUser = null;
            model.Password = string.Empty;
            model.ErrorMessage = String.Empty;

        }

        /// <summary>
        /// Determines whether [is model modified] [the specified model].
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        static bool IsModelModified(LoginViewModel model)
        {
            // The non-short-circuit & evaluates both sides. With no user and an empty password the
            // result is false, so Clear is disabled; either a selected user or a typed password
            // makes it true.
            return model != null && !(model.SelectedUser == null & string.IsNullOrEmpty(model.Password));
        }

        /// <summary>
        /// Determines whether [can validate] [the specified model].
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        bool CanValidate(LoginViewModel model)
        {
            // Runs whenever the command system requeries. When no user is selected in local mode,
            // it also blanks Password and ErrorMessage on each evaluation, so a password cannot be
            // typed ahead of choosing a user.
            if (this.model.SelectedUser != null || this.model.IsToAuthenticate)
            {
                this.model.IsUserSelected = true;
            }
            else
            {
                this.model.IsUserSelected = false;
                this.model.Password = string.Empty;
                this.model.ErrorMessage = String.Empty;
            }
            if (this.model != null)
            {
                if (!this.model.IsToAuthenticate)
                {
                    // Local mode needs a selected user, a non-blank password, and a
                    // SelectedUserName that matches the selected user's UserName ignoring case.
                    // For example, "Admin" against "admin" passes, while a user name still being
                    // edited in the box blocks login.
                    return this.model.SelectedUser != null
                           && (!string.IsNullOrWhiteSpace(this.model.Password))
                           && (this.model.SelectedUserName.ToSafeString().Equals(this.model.SelectedUser.UserName,
                                                                     StringComparison.InvariantCultureIgnoreCase));
                }

                // Server mode only needs a non-empty password and user name; unlike local mode,
                // whitespace-only values pass here.
                return (!string.IsNullOrEmpty(this.model.Password)
                       && (!string.IsNullOrEmpty(this.model.UserNameTextBox)));
            }

            return false;
        }

        /// <summary>
        /// Validates the user credentials.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ValidateUserCredentials(LoginViewModel model)
        {
            // The Tracer is disposed when the using block ends, so it spans whichever validation
            // path runs.
            using (new Tracer("LoginController-ValidateUserCredentials"))
            {
                if (!model.IsToAuthenticate)
                {
                    AuthenticatedValidationWithLocalDataBase(model);
                }
                else
                {
                    AuthenticatedValidationWithServer(model);
                }
            }
        }

        #region Authenticate User using Local Database
        /// <summary>
        /// Local path. Success closes the dialog with DialogResult true and sets the current user;
        /// failure leaves the dialog open.
        /// </summary>
        private void AuthenticatedValidationWithLocalDataBase(LoginViewModel model)
        {
            // Only shows a message when the database file is absent. Validation still goes ahead
            // afterwards.
            CheckForDatabase();
            if (authenticationService.Validate(model.SelectedUser, model.Password))
            {
                //keep the controls disabled while loggin in (it prevents hitting the enter key for multiple
                //times and carry out multiple validations)
                decimal userId = model.SelectedUser.UserId;
                // The logged-in user is recorded before the dialog closes.
                userService.UpdateLoggedinUser(userId);
                model.ValidateCommand = null;
                // Setting DialogResult to true is what makes ShowDialog in ShowLoginWindow return
                // true.
                model.View.DialogResult = true;
                FenveVoContext.Current.CurrentUser = model.SelectedUser;
                model.Close();
                // The admin flag is set on the shared current user after the dialog has closed, so
                // it is already in place when the caller of ShowLoginWindow continues.
                if (this.authorizationService.IsAdmin(FenveVoContext.Current.CurrentUser))
                {
                    FenveVoContext.Current.CurrentUser.IsAdmin = true;
                }
            }
            else
            {
                // The password is cleared only when the message box reports Ok; the selected user
                // is kept for a retry.
                if (messageBoxService.ShowOk(StringDeclarations.Information, "Invalid user name and password combination.", CustomDialogIcon.Information) == CustomDialogResult.Ok)
                {
                    //Clear out the password
                    this.model.Password = string.Empty;
                }
            }
        }
        #endregion

        #region Authenticate Admin for Application Update using Server Database
        /// <summary>
        /// Server path, used for the update login. Success closes the dialog and starts the update
        /// run; every failure branch shows a message and rebinds ValidateCommand, so the user can
        /// try again.
        /// </summary>
        private void AuthenticatedValidationWithServer(LoginViewModel model)
        {
            // The shared Communications instance is fetched on each attempt.
            communication = Communications.GetInstanceOfEmsCommunication;
            // The validate command is removed before the server call and restored when the
            // login does not succeed.
            model.ValidateCommand = null;
            try
            {
                // The wait cursor is reset right after the account call and in the catch block.
                Cursor.Current = Cursors.WaitCursor;
                if (communication.OpenConnection())
                {
                    serviceList = communication.VerifyUserAccount(this.model.UserNameTextBox, this.model.Password);
                    Cursor.Current = Cursors.Default;
                    // Success needs at least one returned row whose Service_ID, converted to int,
                    // equals communication.CurrentServiceId. For example, rows with 3 and 7 and a
                    // current id of 7 match. If CurrentServiceId has no value, .Value throws, and
                    // the catch block reports this as invalid credentials.
                    if (serviceList != null && serviceList.Select().Where(r => r["Service_ID"].SafeConvert<int>() == communication.CurrentServiceId.Value).Count() > 0)
                    {
                        // The chart connection is closed before control passes to the application
                        // controller.
                        chartService.CloseConnection();
                        this.model.Close();
                        // The flag is set before the handover, so code running during
                        // RunFromLoginForUpdate can already see it.
                        IsDoingApplicationUpdate = true;
                        // The typed server user name is passed on; ValidateUser matches it against
                        // the local users.
                        lazyLoadApplicationController().RunFromLoginForUpdate(this.model.UserNameTextBox);
                    }
                    else
                    {
                        messageBoxService.ShowOk(StringDeclarations.Information, "Invalid user name and password combination.", CustomDialogIcon.Information);
                        model.ValidateCommand = new RelayCommand<LoginViewModel>(ValidateUserCredentials, CanValidate);
                    }
                }
                else
                {
                    // The message shows the connection exception's text rather than a credentials
                    // message.
                    messageBoxService.ShowOk(StringDeclarations.Information, communication.ConnectionException.Message.ToSafeString(), CustomDialogIcon.Information);
                    model.ValidateCommand = new RelayCommand<LoginViewModel>(ValidateUserCredentials, CanValidate);
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                // Any exception from the server check is shown to the user as a credentials
                // failure, and the details go to the communication error log.
                messageBoxService.ShowOk(StringDeclarations.Information, "Invalid user name and password combination.", CustomDialogIcon.Information);
                new FileLogger().LogCommunicationError(ex);
                serviceList = null;
                model.ValidateCommand = new RelayCommand<LoginViewModel>(ValidateUserCredentials, CanValidate);
            }
        }
        #endregion
        
        /// <summary>
        /// Validates the user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns></returns>
        public bool ValidateUser(string userName)
        {
            // May be called without ShowLoginWindow having run, so the model is created here when
            // needed.
            if (this.model == null)
            {
                model = lazyLoadModel();
            }
            // The user list is reloaded so the lookup sees current data.
            this.model.Users = new ObservableCollection<User>(userService.GetAllUsers());
            // The comparison lowers both names, so matching ignores case. The first match wins if
            // names collide.
            User user = this.model.Users.Where(l => l.UserName.ToLower() == userName.ToLower()).FirstOrDefault();

            if (user != null)
            {
                // Sets the current user and admin flag as the local success path does, but without
                // a password check or UpdateLoggedinUser.
                FenveVoContext.Current.CurrentUser = user;
                if (this.authorizationService.IsAdmin(FenveVoContext.Current.CurrentUser))
                    FenveVoContext.Current.CurrentUser.IsAdmin = true;

                return true;
            }
            else
            {
                // Returns false, after a message, when no local user has that name.
                messageBoxService.ShowOk(StringDeclarations.Information, "User related information is not available on server.", CustomDialogIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Loads the nite m ode.
        /// </summary>
        /// <param name="model">The model.</param>
        private void LoadNiteMOde(LoginViewModel model)
        {
            // The primary screen width chooses the style set. Above 1450 pixels, the *Resolution
            // folders are used; for example, 1920 picks GenericResolution and 1366 picks Generic.
            double screenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
            double screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;

            ConfigurationService configService = new ConfigurationService();
            // Persists the model's current flag, so the next ShowLoginWindow starts in the same
            // mode.
            configService.UpdateSetting("IsNightMode", model.NiteModeActiveOnLogin.ToSafeString());
            configService.SaveSettings();
            // Every merged dictionary is removed first, so the two style sets never stack. The
            // shared DataTemplateMapping.xaml is therefore re-added at the end of each list.
            System.Windows.Application.Current.Resources.MergedDictionaries.Clear();
            if (model.NiteModeActiveOnLogin)
            {
                // Each of the four lists adds the same 23 dictionaries in the same order,
                // differing only in folder. Order matters because, for duplicate keys, the
                // dictionary merged later wins.
                if (screenWidth > 1450)
                {
                    model.NiteModeImagePathOnLogin = "/telviRo;component/NiteModeImages/Day.PNG";
                    new string[]{ 
                "GenericsForNightModeResolution/SolidColorBrushStyles.xaml",
                "GenericsForNightModeResolution/LinearGradientBrushStyles.xaml",
                "GenericsForNightModeResolution/RadialGradientBrushStyles.xaml",
                "GenericsForNightModeResolution/GeneralStyles.xaml",
                "GenericsForNightModeResolution/TextBlockStyles.xaml",
                "GenericsForNightModeResolution/ScrollStyles.xaml",
                "GenericsForNightModeResolution/TextBoxStyles.xaml",
                "GenericsForNightModeResolution/ToggleButtonStyles.xaml",
                "GenericsForNightModeResolution/ButtonStyles.xaml",
                "GenericsForNightModeResolution/CheckBoxStyles.xaml",
                "GenericsForNightModeResolution/ComboBoxStyles.xaml",
                "GenericsForNightModeResolution/ListBoxStyles.xaml",
                "GenericsForNightModeResolution/DataGridStyles.xaml",
                "GenericsForNightModeResolution/ProgressBarStyles.xaml",
                "GenericsForNightModeResolution/RadioButtonStyles.xaml",
                "GenericsForNightModeResolution/TabStyles.xaml",
                "GenericsForNightModeResolution/TreeStyles.xaml",
                "GenericsForNightModeResolution/DateTimeStyles.xaml",
                "GenericsForNightModeResolution/Animations.xaml",
                "GenericsForNightModeResolution/TooltipStyles.xaml",
                "GenericsForNightModeResolution/LeftPanelstyles.xaml",
                "GenericsForNightModeResolution/KeyBoardStyles.xaml",
                "Resources/DataTemplateMapping.xaml"}
                      .ForEach(
                          s =>
                          System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                          { Source = new Uri(s, UriKind.Relative) }));

                }
                else
                {
                    // Night mode at 1450 pixels wide or less uses the GenericsForNightMode folder.
                    model.NiteModeImagePathOnLogin = "/telviRo;component/NiteModeImages/Day.PNG";
                    new string[]{ 
                "GenericsForNightMode/SolidColorBrushStyles.xaml",
                "GenericsForNightMode/LinearGradientBrushStyles.xaml",
                "GenericsForNightMode/RadialGradientBrushStyles.xaml",
                "GenericsForNightMode/GeneralStyles.xaml",
                "GenericsForNightMode/TextBlockStyles.xaml",
                "GenericsForNightMode/ScrollStyles.xaml",
                "GenericsForNightMode/TextBoxStyles.xaml",
                "GenericsForNightMode/ToggleButtonStyles.xaml",
                "GenericsForNightMode/ButtonStyles.xaml",
                "GenericsForNightMode/CheckBoxStyles.xaml",
                "GenericsForNightMode/ComboBoxStyles.xaml",
                "GenericsForNightMode/ListBoxStyles.xaml",
                "GenericsForNightMode/DataGridStyles.xaml",
                "GenericsForNightMode/ProgressBarStyles.xaml",
                "GenericsForNightMode/RadioButtonStyles.xaml",
                "GenericsForNightMode/TabStyles.xaml",
                "GenericsForNightMode/TreeStyles.xaml",
                "GenericsForNightMode/DateTimeStyles.xaml",
                "GenericsForNightMode/Animations.xaml",
                "GenericsForNightMode/TooltipStyles.xaml",
                "GenericsForNightMode/LeftPanelstyles.xaml",
                "GenericsForNightMode/KeyBoardStyles.xaml",
                "Resources/DataTemplateMapping.xaml"}
                      .ForEach(
                          s =>
                          System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                          { Source = new Uri(s, UriKind.Relative) }));
                }
            }
            else
            {
                // Day mode above 1450 pixels uses GenericResolution, and the button switches to
                // the night image.
                if (screenWidth > 1450)
                {
                    model.NiteModeImagePathOnLogin = "/telviRo;component/NiteModeImages/Night.PNG";
                    new string[]{ 
                "GenericResolution/SolidColorBrushStyles.xaml",
                "GenericResolution/LinearGradientBrushStyles.xaml",
                "GenericResolution/RadialGradientBrushStyles.xaml",
                 "GenericResolution/GeneralStyles.xaml",
                "GenericResolution/TextBlockStyles.xaml",
                "GenericResolution/ScrollStyles.xaml",
                "GenericResolution/TextBoxStyles.xaml",
                "GenericResolution/ToggleButtonStyles.xaml",
                "GenericResolution/ButtonStyles.xaml",
                "GenericResolution/CheckBoxStyles.xaml",
                "GenericResolution/ComboBoxStyles.xaml",
                "GenericResolution/ListBoxStyles.xaml",
                "GenericResolution/DataGridStyles.xaml",
                "GenericResolution/ProgressBarStyles.xaml",
                "GenericResolution/RadioButtonStyles.xaml",
                "GenericResolution/TabStyles.xaml",
                "GenericResolution/TreeStyles.xaml",
                "GenericResolution/DateTimeStyles.xaml",
                "GenericResolution/Animations.xaml",
                "GenericResolution/TooltipStyles.xaml",
                "GenericResolution/LeftPanelstyles.xaml",
                 "GenericResolution/KeyBoardStyles.xaml",
                "Resources/DataTemplateMapping.xaml"}
                      .ForEach(
                          s =>
                          System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                          { Source = new Uri(s, UriKind.Relative) }));
                }
                else
                {
                    // Day mode at 1450 pixels wide or less uses the Generic folder.
                    model.NiteModeImagePathOnLogin = "/telviRo;component/NiteModeImages/Night.PNG";
                    new string[]{ 
                "Generic/SolidColorBrushStyles.xaml",
                "Generic/LinearGradientBrushStyles.xaml",
                "Generic/RadialGradientBrushStyles.xaml",
                "Generic/GeneralStyles.xaml",
                "Generic/TextBlockStyles.xaml",
                "Generic/ScrollStyles.xaml",
                "Generic/TextBoxStyles.xaml",
                "Generic/ToggleButtonStyles.xaml",
                "Generic/ButtonStyles.xaml",
                "Generic/CheckBoxStyles.xaml",
                "Generic/ComboBoxStyles.xaml",
                "Generic/ListBoxStyles.xaml",
                "Generic/DataGridStyles.xaml",
                "Generic/ProgressBarStyles.xaml",
                "Generic/RadioButtonStyles.xaml",
                "Generic/TabStyles.xaml",
                "Generic/TreeStyles.xaml",
                "Generic/DateTimeStyles.xaml",
                "Generic/Animations.xaml",
                "Generic/TooltipStyles.xaml",
                "Generic/LeftPanelstyles.xaml",
                 "Generic/KeyBoardStyles.xaml",
                "Resources/DataTemplateMapping.xaml"}
                      .ForEach(
                          s =>
                          System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary()
                          { Source = new Uri(s, UriKind.Relative) }));
                }
            }
        }

        #region IsDoingApplicationUpdate
        /// <summary>
        /// Get or sets the value whether admin has requested for an update
        /// </summary>
        public bool IsDoingApplicationUpdate { get; set; }
        #endregion

#region Check for database

        /// <summary>
        /// Plain concatenation, so the setting must not start with a separator if the base
        /// directory already ends with one. A missing file only produces a message and does not
        /// stop the login.
        /// </summary>
        private void CheckForDatabase()
        {
            if(!File.Exists(AppDomain.CurrentDomain.BaseDirectory + evteZaDBcheck))
                messageBoxService.ShowOk(StringDeclarations.Error, MessageDeclarations.NoDatabaseFound, CustomDialogIcon.None);
        }
#endregion
    }
}
