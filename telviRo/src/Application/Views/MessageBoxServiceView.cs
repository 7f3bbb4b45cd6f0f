/*
 * Builds and shows modal prompts and returns the user's answer, with each call using a fresh
 * MessageBoxWindow. Every public method goes through Create, which picks an owner window and calls
 * Prepare. Some methods then add a value box or a list of lines before ShowDialog blocks until the
 * window closes. The answer is read from Result afterwards, so closing without pressing a button
 * gives CustomDialogResult.None.
 */
using System.Linq;
using System.Windows;

using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// The prompts of the message box service. Each call opens a new modal
    /// <see cref="MessageBoxWindow"/> over the active window and returns the button chosen.
    /// </summary>
    public class MessageBoxServiceView : IMessageBoxServiceView
    {
        #region IMessageBoxServiceView Members

        public CustomDialogResult ShowMessage(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message)
        {
            // Passing CustomDialogIcon.None makes Prepare collapse the icon text.
            return this.ShowMessage(windowTitle, button, button1Label, button2Label, message, CustomDialogIcon.None);
        }

        public CustomDialogResult ShowMessage(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message, CustomDialogIcon icon)
        {
            var window = this.Create(windowTitle, button, button1Label, button2Label, null, message, icon);
            window.ShowDialog();
            return window.Result;
        }

        public CustomDialogResult ShowMessageWithText(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message, ref string txtValue)
        {
            var window = this.Create(windowTitle, button, button1Label, button2Label, null, message, CustomDialogIcon.None);
            // The value has to be set before ShowDialog, because nothing can reach the window
            // while the dialog is blocking.
            window.Value = txtValue;
            window.ShowValueBox();
            window.ShowDialog();
            // The typed text is copied back whatever the answer was, including None.
            txtValue = window.Value;
            return window.Result;
        }

        /// <summary>
        /// The entries of msgs, separated by '*', are listed under the message.
        /// </summary>
        public CustomDialogResult ShowMessageWithLabel(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message, string RESPACTION, string RESPACTIONDESC, string msg, string msgs)
        {
            var window = this.Create(windowTitle, button, button1Label, button2Label, null, message, CustomDialogIcon.None);
            // Empty entries are dropped, so "a*b**c*" lists a, b and c, and a null msgs lists
            // nothing.
            window.ShowLabels((msgs ?? string.Empty).Split('*').Where(m => m.Length > 0).ToArray());
            window.ShowDialog();
            return window.Result;
        }

        public CustomDialogResult ShowUpdateQuestion(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string button3Label, string message)
        {
            // If button3Label is null or empty, Prepare hides the third button for the Update set.
            var window = this.Create(windowTitle, button, button1Label, button2Label, button3Label, message, CustomDialogIcon.Question);
            window.ShowDialog();
            return window.Result;
        }

        #endregion

        private MessageBoxWindow Create(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string button3Label, string message, CustomDialogIcon icon)
        {
            var window = new MessageBoxWindow();
            // The new window is excluded from the owner search. If there is no application object
            // or no active window, the prompt has no owner and keeps its default start position.
            var owner = System.Windows.Application.Current == null ? null
                : System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != window);
            if (owner != null)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            window.Prepare(windowTitle, button, button1Label, button2Label, button3Label, message, icon);
            return window;
        }
    }
}
