/*
 * Holds the state of the support request form: the contact options to offer, the support details
 * being filled in, the message shown after a submission, and three commands set from outside. The
 * data properties raise change notifications; the command setters do not, so a command replaced
 * after the view has bound is not announced to it.
 */
using System.Collections.Generic;
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class SupportViewModel: ViewModel
    {
        #region Member Variables
        /// <summary>
        /// Holds Preferred Contact Options.
        /// </summary>
        private IEnumerable<PreferredContactOption> preferredContactOptions;

        /// <summary>
        /// Holds Support Data.
        /// </summary>
        private Support supportDetail;

        /// <summary>
        /// Holds Message Display post Support Ticket confirmation.
        /// </summary>
        private string confirmationMessage;

        /// <summary>
        /// Submit, clear and launch behaviour is not defined in this class and is supplied by
        /// whoever assigns these command properties.
        /// </summary>
        private ICommand submitTicketCommand;

        private ICommand clearFieldsCommand;

        private ICommand launchSupportSessionCommand;

        #endregion

        #region Properties
        public IEnumerable<PreferredContactOption> PreferredContactOptions
        {
            get
            {
                return preferredContactOptions;
            }
            set
            {
                preferredContactOptions = value;
                RaisePropertyChanged("PreferredContactOptions");
            }
        }

        public Support SupportDetail
        {
            get { return supportDetail; }
            // Replacing SupportDetail with a new object notifies the view; changes made inside the
            // existing object are not announced from here.
            set { supportDetail = value; RaisePropertyChanged("SupportDetail");
            }
        }

        public string ConfirmationMessage
        {
            get { return confirmationMessage; }
            // Set after a ticket is confirmed, and raises a notification so the view shows the new
            // text.
            set { confirmationMessage = value; RaisePropertyChanged("ConfirmationMessage"); }
        }

        public ICommand SubmitTicketCommand
        {
            get { return submitTicketCommand; }
            set { submitTicketCommand = value; }
        }

        public ICommand ClearFieldsCommand
        {
            get { return clearFieldsCommand; }
            set { clearFieldsCommand = value; }
        }

        public ICommand LaunchSupportSessionCommand
        {
            get { return launchSupportSessionCommand; }
            set { launchSupportSessionCommand = value; }
        }

        #endregion
    }
}
