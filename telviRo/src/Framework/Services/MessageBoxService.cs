using System;
using System.Linq;
using System.Windows;
using telviRo.Application;
using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Services.Interfaces;
using telviRo.Framework;


namespace telviRo.Framework.Services
{
    /// <summary>
    /// Every dialog goes through the single view given to the constructor. Button labels come from
    /// StringDeclarations or from the literals below.
    /// </summary>
    public class MessageBoxService : Model, IMessageBoxService
    {
        private IMessageBoxServiceView View { get; set; }

        #region IMessageBoxService Members

        #region"   ShowMessage   "

        /// <summary>
        /// Show message 
        /// </summary>
        /// <param name="message">Message content</param>
        public CustomDialogResult ShowMessage(string message)
        {
            // The caption is always "Message" and the buttons are always Ok and Cancel. No icon is
            // passed to the view.
            string caption = "Message";
            return View.ShowMessage(caption, CustomDialogButton.OkCancel, StringDeclarations.Ok, StringDeclarations.Cancel, message);
        }
        /// <summary>
        /// Show message box with Yes, No button
        /// </summary>
        /// <param name="windowTitle">Title of the message box</param>
        /// <param name="message">Content to be displayed at the message box</param>
        /// <param name="icon">Icon to be displayed at the message box</param>
        /// <returns>Returns the selected option from the message box,</returns>
        public CustomDialogResult ShowYesNo(String windowTitle, String message, CustomDialogIcon icon)
        {
            return ShowQuestionWithButton(windowTitle, message, icon, CustomDialogButton.YesNo);
        }
        /// <summary>
        /// Show message box with custom button label and Yes, No buttons
        /// </summary>
        /// <param name="windowTitle">Title of the message box</param>
        /// <param name="message">Content to be displayed at the message box</param>
        /// <param name="button1Label">Button 1 label</param>
        /// <param name="button2Label">Button 2 label</param>
        /// <param name="icon">Icon to be displayed at the message box</param>
        /// <returns>Returns the selected option from the message box,</returns>
        public CustomDialogResult ShowYesNo(String windowTitle, String message, CustomDialogIcon icon, String button1Label, string button2Label)
        {
            return ShowQuestionWithButton(windowTitle, message, icon, CustomDialogButton.YesNo, button1Label, button2Label);
        }
        
        /// <summary>
        /// Shows the message box with yes,no and Cancel
        /// </summary>
        public CustomDialogResult ShowYesNoCancel(String windowTitle, String message, CustomDialogIcon icon)
        {
            return ShowQuestionWithButton(windowTitle, message, icon, CustomDialogButton.YesNoCancel);
        }
        /// <summary>
        /// Show message box with Ok, Cancel button
        /// </summary>
        /// <param name="windowTitle">Title of the message box</param>
        /// <param name="message">Content to be displayed at the message box</param>
        /// <param name="icon">Icon to be displayed at the message box</param>
        /// <returns>Returns the selected option from the message box,</returns>

        public CustomDialogResult ShowOkCancel(String windowTitle, String message, CustomDialogIcon icon)
        {
            return ShowQuestionWithButton(windowTitle, message, icon, CustomDialogButton.OkCancel);
        }

        public CustomDialogResult ShowOkCancelWithText(String windowTitle, String message, CustomDialogIcon icon,ref string textValue)
        {
            // textValue is passed by ref, so text entered in the dialog comes back to the caller.
            return View.ShowMessageWithText(windowTitle, CustomDialogButton.OkCancel, StringDeclarations.Ok, "Cancel", message,ref textValue);

        }

        public CustomDialogResult ShowUpdateQuestion(String windowTitle, String message, CustomDialogIcon icon)
        {
            // The Update dialog gets three labels: yes, remind later, and do not remind.
            return View.ShowUpdateQuestion(windowTitle, CustomDialogButton.Update, "Yes", StringDeclarations.RemindLater, StringDeclarations.DoNotRemindLater, message);
        }
        /// <summary>
        /// Show message box with Ok button
        /// </summary>
        /// <param name="windowTitle">Title of the message box</param>
        /// <param name="message">Content to be displayed at the message box</param>
        /// <param name="icon">Icon to be displayed at the message box</param>
        /// <returns>Returns the selected option from the message box,</returns>


        public CustomDialogResult ShowOk(String windowTitle, String message, CustomDialogIcon icon)
        {
            return ShowQuestionWithButton(windowTitle, message, icon, CustomDialogButton.Ok);
        }
        /// <summary>
        /// Show message box with Ok, Cancel button and additional labels
        /// </summary>
        /// <param name="windowTitle">Title of the message box</param>
        /// <param name="message">Content to be displayed at the message box</param>
        /// <param name="icon">Icon to be displayed at the message box</param>
        /// <returns>Returns the selected option from the message box,</returns>

         
        public CustomDialogResult ShowOkCancelWithLabel(string windowTitle, string message, CustomDialogIcon icon,string RESPACTION,string RESPACTIONDESC,
                                                        string msg, string msgs)
        {
            // The extra label strings are passed to the view unchanged.
            return View.ShowMessageWithLabel(windowTitle, CustomDialogButton.OkCancel, StringDeclarations.Ok, "Cancel", message, RESPACTION, RESPACTIONDESC, msg, msgs);
        }
        #endregion
        private CustomDialogResult ShowQuestionWithButton(String windowTitle, String message, CustomDialogIcon icon, CustomDialogButton button)
        {
            // Ok gets an empty second label, and OkCancel gets Ok and Cancel. Every other button
            // set, including YesNoCancel, gets Yes and No.
            switch (button)
            {
                case CustomDialogButton.Ok:
                    return ShowQuestionWithButton(windowTitle, message, icon, button, StringDeclarations.Ok, "");
                case CustomDialogButton.OkCancel:
                    return ShowQuestionWithButton(windowTitle, message, icon, button, StringDeclarations.Ok, "Cancel");
                default:
                    return ShowQuestionWithButton(windowTitle, message, icon, button, "Yes", "No");
            }
        }
        private CustomDialogResult ShowQuestionWithButton(String windowTitle, String message, CustomDialogIcon icon, CustomDialogButton button, String button1Label, String button2Label)
        {
            return View.ShowMessage(windowTitle, button, button1Label, button2Label, message, icon);
        }
        #endregion


        /// <summary>
        /// view must not be null, since every Show method calls it.
        /// </summary>
        public MessageBoxService(IMessageBoxServiceView view)
        {
            View = view;
        }
        protected virtual bool CanClose()
        {
            return true;
        }
    }
}
