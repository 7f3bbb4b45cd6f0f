/*
 * Shows a modal login dialog and checks the entered credentials with
 * Communications.VerifyUserAccount. It returns the name, password and service table through ref
 * parameters. ShowLoginWindow builds the model from the factory and wires the Clear, Cancel and
 * Validate commands. ValidateUserCredentials closes the dialog with a true result only when the
 * server returns a non-null service table, and the serviceList field carries that table back to
 * ShowLoginWindow.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Data;
    using telviRo.Application.ViewModels;
    using telviRo.Framework;
    using telviRo.Framework.Services.Interfaces;
    using meldaRel;

    public class AlternateLoginController : Controller
    {
        #region - Member Variables -

        private AlternateLoginViewModel model;
        private Func<AlternateLoginViewModel> lazyLoadModel;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Filled by ValidateUserCredentials and handed to the caller only when the dialog returns
        /// true.
        /// </summary>
        private DataTable serviceList;

        #endregion - Member Variables -

        #region - Constructors and Destructors -

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternateLoginController"/> class.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <param name="messageBoxService">The message box service.</param>
        public AlternateLoginController(Func<AlternateLoginViewModel> handler, IMessageBoxService messageBoxService)
        {
            this.lazyLoadModel = handler;
            this.messageBoxService = messageBoxService;
        }

        #endregion - Constructors and Destructors -

        #region - Login Window -

        /// <summary>
        /// The ref values prefill the dialog and are overwritten only on a true result. Otherwise
        /// the caller keeps its original values.
        /// </summary>
        public bool? ShowLoginWindow(ref string userName, ref string password, ref DataTable serviceList)
        {
            this.model = lazyLoadModel();
            this.model.DisplayTitle = "evteZa Mobile – Log In";
            this.model.UserName = userName;
            this.model.Password = password;

            this.model.ClearCommand = new RelayCommand<AlternateLoginViewModel>(ClearModel, IsModelModified);
            this.model.CancelCommand = new RelayCommand<AlternateLoginViewModel>(CancelApp, CanCancel);
            this.model.ValidateCommand = new RelayCommand<AlternateLoginViewModel>(ValidateUserCredentials, CanValidate);

            bool? IsValidate = this.model.ShowDialog();

            if (IsValidate == true)
            {
                userName = this.model.UserName;
                password = this.model.Password;
                serviceList = this.serviceList;
            }

            return IsValidate.Value;
        }

        #endregion - Login Window -

        #region - Helper Methods -

        private void CancelApp(AlternateLoginViewModel model)
        {
            if (messageBoxService.ShowYesNo(StringDeclarations.ApplicationClose, "Are you sure you want to close the application?", CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                this.model.Close();
            }
        }

        private bool CanCancel(AlternateLoginViewModel model)
        {
            return true;
        }

        /// <summary>
        /// Clears the model.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ClearModel(AlternateLoginViewModel model)
        {
            model.UserName = null;
            model.Password = string.Empty;
        }

        /// <summary>
        /// Determines whether [is model modified] [the specified client model].
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// <c>true</c> if [is model modified] [the specified client model]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsModelModified(AlternateLoginViewModel model)
        {
            // Clear is enabled when either field has non-blank text after trimming. For example, a
            // user name of "  " with a password of "x" gives true.
            return model != null &&
                   !(string.IsNullOrEmpty(this.model.UserName.ToSafeString().Trim()) &&
                     string.IsNullOrEmpty(this.model.Password.ToSafeString().Trim()));
        }

        private bool CanValidate(AlternateLoginViewModel model)
        {
            // With no user name, the password is emptied. Validate is therefore enabled only with
            // a non-null user name and a password that is not all whitespace.
            if (this.model.UserName == null)
            {
                this.model.Password = string.Empty;
            }

            return this.model != null && this.model.UserName != null && string.IsNullOrWhiteSpace(this.model.Password) == false;
        }

        private void ValidateUserCredentials(AlternateLoginViewModel model)
        {
            using (Tracer t = new Tracer("AlternateLoginController-ValidateUserCredentials"))
            {
                // The validate command is removed before calling the server, so a second click
                // cannot send a second check. It is restored on failure, so the user can retry.
                var validateCommand = model.ValidateCommand;
                model.ValidateCommand = null;

                try
                {
                    this.serviceList = Communications.VerifyUserAccount(this.model.UserName, this.model.Password);
                }
                catch (Exception ex)
                {
                    messageBoxService.ShowOk(StringDeclarations.AuthenticationFailed, ex.Message, CustomDialogIcon.Information);

                    FileLogger log = new FileLogger();
                    log.LogCommunicationError(ex);
                    this.serviceList = null;

                    model.ValidateCommand = validateCommand;
                    return;
                }

                // A null table counts as no service for these credentials, and the dialog stays
                // open.
                if (serviceList == null)
                {
                    messageBoxService.ShowOk("No Service Available", "There is no service available for entered username and password", CustomDialogIcon.Information);
                    model.ValidateCommand = validateCommand;
                    return;
                }

                // Setting DialogResult to true makes ShowDialog return true to ShowLoginWindow,
                // which then copies the values out.
                model.View.DialogResult = true;
                model.Close();
            }
        }

        #endregion - Helper Methods -
    }
}
