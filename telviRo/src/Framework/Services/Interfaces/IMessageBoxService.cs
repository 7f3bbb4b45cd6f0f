namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Provides methods to display message boxes.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Displays a message box that has a message.
        /// </summary>
        /// <param name="message">Text of message box.</param>
        CustomDialogResult ShowMessage(string message);

        /// <summary>
        /// Displays a message box that has Yes and No buttons.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        CustomDialogResult ShowYesNo(string windowTitle, string message, CustomDialogIcon icon);

        /// <summary>
        /// Displays a message box that has Yes and No buttons.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        /// <param name="button1Label">Text for Yes button.</param>
        /// <param name="button2Label">Text for No button.</param>
        CustomDialogResult ShowYesNo(string windowTitle, string message, CustomDialogIcon icon, string button1Label, string button2Label);

        /// <summary>
        /// Displays a message box that has Yes , No and Cancel buttons.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        CustomDialogResult ShowYesNoCancel(string windowTitle, string message, CustomDialogIcon icon);

        /// <summary>
        /// Displays a message box that has Ok and Cancel buttons.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        CustomDialogResult ShowOkCancel(string windowTitle, string message, CustomDialogIcon icon);

        /// <summary>
        /// Displays a message box that has Ok button only.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        CustomDialogResult ShowOk(string windowTitle, string message, CustomDialogIcon icon);

        /// <summary>
        /// Displays a message box that has Ok and Cancel buttons with a Text entry.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
      /// <param name="textValue">Return the text entered in the Dialog Box.</param>
        CustomDialogResult ShowOkCancelWithText(string windowTitle, string message, CustomDialogIcon icon, ref string textValue);

        /// <summary>
        /// Displays a message box that has Ok and Cancel buttons with labels for numeric reponses.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="RESPACTION">Text of button 1 of dialog box.</param>
        /// <param name="RESPACTIONDESC">Text for Button 2 of dialog box.</param>
        /// <param name="msg">Label for button 1.</param>
        /// <param name="msgs">Label for button 2.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        CustomDialogResult ShowOkCancelWithLabel(string windowTitle, string message, CustomDialogIcon icon, string RESPACTION, string RESPACTIONDESC, string msg, string msgs);

        /// <summary>
        /// Displays a message box that prompts for update.
        /// </summary>
        /// <param name="windowTitle">Title of message box</param>
        /// <param name="message">Text of message box.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        CustomDialogResult ShowUpdateQuestion(string windowTitle, string message, CustomDialogIcon icon);
    }
}
