/*
 * Backs the help and support view. AttachModel gives the view model contact options, an empty
 * Support record and three commands. Submitting first saves the request through supportService;
 * only then, if the shared Communications connection opens, it builds a one-row DataTable with the
 * request, the operating system name and the assembly version, and sends it with the bytes of two
 * log files. The returned number is appended to the confirmation message. Launching a session
 * checks the code and starts a process on the configured address with the code appended.
 * AttachModel must run before any command, since SubmitTicket reads the supportModel field.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using System;
using System.Data;
using System.IO;
using System.Management;
using System.Reflection;
using System.Diagnostics;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// <para>
    /// SupportController handles the business logic related to help &amp; support module.<br/>
    /// </para>
    /// </summary>
    public class SupportController : Controller
    {
        #region Declaration

        /// <summary>
        /// Private object of support view model
        /// </summary>
        private SupportViewModel supportModel;

        /// <summary>
        /// Private object of support service
        /// </summary>
        private readonly ISupportService supportService;

        /// <summary>
        /// Private object of message box service
        /// </summary>
        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Private object of configuration service
        /// </summary>
        private readonly System.Func<IConfigurationService> lazyConfigurationService;

        /// <summary>
        /// Private object for communications
        /// </summary>
        private telviRo.Wrappers.Communications communication;

        #endregion

        #region Constructor

        /// <summary>
        /// The configuration service is taken as a factory and resolved only when a support session
        /// is launched.
        /// </summary>
        public SupportController(ISupportService supportService, IMessageBoxService messageBoxService, System.Func<IConfigurationService> configurationService)
        {
            this.supportService = supportService;
            this.messageBoxService = messageBoxService;
            lazyConfigurationService = configurationService;
            // The shared Communications instance is fetched once here and reused for every
            // submission.
            communication = Communications.GetInstanceOfEmsCommunication;
        }

        #endregion

        #region AttachModel

        /// <summary>
        /// To attach the model to its respective controller
        /// </summary>
        /// <param name="model">An object support view model</param>
        public void AttachModel(SupportViewModel model)
        {
            supportModel = model;
            // Contact options are loaded each time a model is attached.
            supportModel.PreferredContactOptions = supportService.GetContactOptions();
            // A new Support record means every input field starts empty.
            supportModel.SupportDetail = new Support();

            supportModel.ClearFieldsCommand = new RelayCommand<SupportViewModel>(ClearFields, CanClearFields);
            supportModel.SubmitTicketCommand = new RelayCommand<SupportViewModel>(SubmitTicket, CanSubmitTicket);
            supportModel.LaunchSupportSessionCommand = new RelayCommand<SupportViewModel>(SupportSession, CanLaunchSupportSession);
        }

        #endregion

        #region Clear Command

        /// <summary>
        /// Method definition to clear all the input fields
        /// </summary>
        /// <param name="model">An object of support view model</param>
        private void ClearFields(SupportViewModel model)
        {
            // The confirmation message is cleared as well, although CanClearFields does not look
            // at it.
            if (model != null && model.SupportDetail != null)
            {
                model.SupportDetail.ContactOption = null;
                model.SupportDetail.EmailAddress = null;
                model.SupportDetail.PhoneNumber = null;
                model.SupportDetail.QuestionOrProblem = null;
                model.ConfirmationMessage = null;
            }
        }

        /// <summary>
        /// Method definition to check weather at least one field is not empty to clear
        /// </summary>
        /// <param name="model">An object of support view model</param>
        /// <returns>Boolean</returns>
        private bool CanClearFields(SupportViewModel model)
        {
            // Enabled when any of the four inputs is non-null. An empty string counts as set, so a
            // cleared text box with "" keeps Clear enabled.
            bool result = false;
            if (model != null && model.SupportDetail != null)
            {
                if ((model.SupportDetail.ContactOption != null
                    || model.SupportDetail.EmailAddress != null
                    || model.SupportDetail.PhoneNumber != null
                    || model.SupportDetail.QuestionOrProblem != null))
                {
                    result = true;
                }
            }
            return result;
        }

        #endregion

        #region Submit Ticket Command

        /// <summary>
        /// Method definition to Submit Support Ticket
        /// </summary>
        /// <param name="model">An object of support view model</param>
        private void SubmitTicket(SupportViewModel model)
        {
            bool result = false;

            // Repeats the contact option and question checks independently of CanSubmitTicket.
            if (model != null && model.SupportDetail != null && model.SupportDetail.ContactOption != null
                && !string.IsNullOrEmpty(model.SupportDetail.QuestionOrProblem))
            {
                // The local save comes first, and the server submission happens only if it returns
                // true.
                result = supportService.SaveSupportTicket(FenveVoContext.Current.CurrentUser, model.SupportDetail);
                if (result)
                {
                    // If the connection fails after a successful local save, only a message is
                    // shown and ConfirmationMessage is left unchanged.
                    if (communication.OpenConnection())
                    {
                        // The column names and types define the table the server call receives;
                        // each value below must fit its column type.
                        DataTable dt = new DataTable(TableStringDeclarations.Details);
                        dt.Columns.Add(ColumnStringDeclarations.requestor_id, typeof(int));
                        dt.Columns.Add(ColumnStringDeclarations.define_id, typeof(int));
                        dt.Columns.Add(ColumnStringDeclarations.define_level, typeof(string));
                        dt.Columns.Add(ColumnStringDeclarations.question, typeof(string));
                        dt.Columns.Add(ColumnStringDeclarations.email, typeof(string));
                        dt.Columns.Add(ColumnStringDeclarations.contact_method, typeof(int));
                        dt.Columns.Add(ColumnStringDeclarations.phone_number, typeof(string));
                        dt.Columns.Add(ColumnStringDeclarations.os, typeof(string));
                        dt.Columns.Add(ColumnStringDeclarations.mobilever, typeof(string));

                        DataRow dr = dt.NewRow();
                        // The remaining values are read from the supportModel field rather than
                        // the parameter.
                        dr[ColumnStringDeclarations.requestor_id] = FenveVoContext.Current.CurrentUser.UserId;
                        dr[ColumnStringDeclarations.define_id] = supportService.ServiceId;
                        dr[ColumnStringDeclarations.define_level] = StringDeclarations.define_level;
                        dr[ColumnStringDeclarations.question] = supportModel.SupportDetail.QuestionOrProblem;
                        dr[ColumnStringDeclarations.email] = supportModel.SupportDetail.EmailAddress;
                        // The contact method is sent as the option's integer Id.
                        dr[ColumnStringDeclarations.contact_method] = supportModel.SupportDetail.ContactOption.Id;
                        dr[ColumnStringDeclarations.phone_number] = supportModel.SupportDetail.PhoneNumber;                        
                        dr[ColumnStringDeclarations.os] = GetSystemName();
                        dr[ColumnStringDeclarations.mobilever] = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                        dt.Rows.Add(dr);

                        // Each log comes back null when its file is missing or unreadable, and is
                        // passed on as null.
                        byte[] errorLogfiles = GetByteFromFile(StringDeclarations.ApplicationErrorLog);

                        byte[] commLogfiles = GetByteFromFile(StringDeclarations.CommunicationErrorLog);

                        int intResult = communication.SubmitSupportTicket(dt, errorLogfiles, commLogfiles);

                        // The server's integer result is appended as text; for example, a result
                        // of 42 gives the submit message followed by "42".
                        model.ConfirmationMessage = MessageDeclarations.SubmitTicket + Convert.ToString(intResult);
                    }
                    else
                    {
                        messageBoxService.ShowOk(MessageDeclarations.ConnectionFailedTitle, communication.ConnectionException.Message.ToSafeString(), CustomDialogIcon.Information);
                    }
                }
                else
                {
                    // Shown only when the local save returns false; nothing is sent to the server.
                    model.ConfirmationMessage = MessageDeclarations.SubmitTicketFailed;
                }
            }
        }

        /// <summary>
        /// Gets the specified log file's byte array
        /// </summary>
        /// <param name="fileName"></param>                
        /// <returns></returns>
        private static byte[] GetByteFromFile(string fileName)
        {
            byte[] logFiles = null;
            try
            {
                // File names are resolved against the application base directory, not the current
                // working directory.
                string executingPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);            
                logFiles = File.Exists(executingPath) ? File.ReadAllBytes(executingPath) : null;
            }
            catch (Exception ex)
            {
                // Read errors are logged and the method returns null instead of throwing.
                new FileLogger().LogApplicationError(ex);
            }

            return logFiles;
        }

        /// <summary>
        /// To get the operating system name
        /// </summary>
        /// <returns>string</returns>
        private static string GetSystemName()
        {
            // Queries WMI for the operating system caption and version.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select Caption ,Version from win32_OperatingSystem");
            string operatingSystemName = string.Empty;

            // Only the first result is used. With no results, the method returns an empty string;
            // otherwise the text reads "Operating System Name: <caption>, Version: <version>".
            foreach (ManagementObject managementObject in mos.Get())
            {
                operatingSystemName = "Operating System Name: " + Convert.ToString(managementObject["Caption"]) + ", Version: " + Convert.ToString(managementObject["Version"]);
                break;
            }

            return operatingSystemName;
        }

        /// <summary>
        /// Method definition to check weather validation for all input fields are success
        /// </summary>
        /// <param name="model">An object of support view model</param>
        /// <returns>Boolean</returns>
        private bool CanSubmitTicket(SupportViewModel model)
        {
            bool result = false;
            // Each Validate* method signals a valid field with a null or empty string. A contact
            // option is also required, and the question must pass ValidateQuestion.
            if (model != null && model.SupportDetail != null && model.SupportDetail.ContactOption != null && string.IsNullOrEmpty(model.SupportDetail.ValidateQuestion())
                && string.IsNullOrEmpty(model.SupportDetail.ValidateEmailAddress()) && string.IsNullOrEmpty(model.SupportDetail.ValidatePhoneNumber()))
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region Support Session Command

        /// <summary>
        /// Method definition to launch support session
        /// </summary>
        /// <param name="model">An object of support view model</param>
        private void SupportSession(SupportViewModel model)
        {
            // A missing or empty session code shows the same message as an invalid one.
            if (model != null && model.SupportDetail != null && !string.IsNullOrEmpty(model.SupportDetail.SupportSessionCode))
            {                
                // A non-empty validation result stops the launch before any process starts.
                if (!string.IsNullOrEmpty(model.SupportDetail.ValidateSupportSessionCode()))
                {
                    messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.ValidSessionCode, CustomDialogIcon.Exclamation);
                    return;
                }
                // The setting is read on each launch, so changes take effect without a restart.
                var supportSessionUrl = lazyConfigurationService().GetSetting("SupportSessionUrl");
                // The code is appended to the setting with no separator; for example, a setting
                // ending in "=" and the code "123" give that value followed by "123".
                Process.Start(string.Format("{0}{1}", supportSessionUrl, model.SupportDetail.SupportSessionCode));
            }
            else
            {
                messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.ValidSessionCode, CustomDialogIcon.Exclamation);
            }
        }

        /// <summary>
        /// Method definition to check weather the launch support session command can execute or not
        /// </summary>
        /// <param name="model">An object of support view model</param>
        /// <returns>Boolean</returns>
        private bool CanLaunchSupportSession(SupportViewModel model)
        {
            // Always enabled; SupportSession itself checks the code and reports any problem.
            return true;
        }

        #endregion
    }
}
