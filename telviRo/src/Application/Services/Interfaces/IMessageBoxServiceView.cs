/*
 * Declares dialog calls that show a titled message with a CustomDialogButton choice and
 * caller-supplied button labels, and return the user's CustomDialogResult.
 */
using telviRo.Framework.Services.Interfaces;
namespace telviRo.Application.Services.Interfaces
{
    public interface IMessageBoxServiceView
    {
        CustomDialogResult ShowMessage(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message);
        CustomDialogResult ShowMessage(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message, CustomDialogIcon icon);
        /// <summary>
        /// txtValue is passed by ref, so the implementation can write entered text back into the
        /// caller's variable.
        /// </summary>
        CustomDialogResult ShowMessageWithText(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message, ref string txtValue);
        CustomDialogResult ShowMessageWithLabel(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string message, string RESPACTION, string RESPACTIONDESC, string msg, string msgs);
        /// <summary>
        /// The only method here that takes a third button label.
        /// </summary>
        CustomDialogResult ShowUpdateQuestion(string windowTitle, CustomDialogButton button, string button1Label, string button2Label, string button3Label, string message);
    }
}
