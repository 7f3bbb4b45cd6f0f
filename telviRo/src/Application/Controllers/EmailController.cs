/*
 * Builds and sends one HTML mail message with at most one address each for to, cc and bcc, plus an
 * optional file attachment.
 */
using System.Management;
using System.Net.Mail;
using telviRo.Framework;

namespace telviRo.Application.Controllers
{
    public class EmailController : Controller
    {
        public static void SendEmail(string from, string to, string bcc, string cc, string subject, string body, string mAttachment)
        {
            var message = new MailMessage();

            // The sender address doubles as its display name.
            message.From = new MailAddress(from, from);
            message.To.Add(new MailAddress(to));
            if (!string.IsNullOrEmpty(bcc))
            {
                message.Bcc.Add(new MailAddress(bcc));
            }

            if (!string.IsNullOrEmpty(cc))
            {
                message.CC.Add(new MailAddress(cc));
            }

            message.Subject = subject;
            message.Body = body;

            if (!string.IsNullOrEmpty(mAttachment))
            {
                // mAttachment is a path to a file that is opened when the attachment is created.
                var attachment = new System.Net.Mail.Attachment(mAttachment);
                message.Attachments.Add(attachment);
            }

            message.IsBodyHtml = true;

            message.Priority = MailPriority.Normal;

            // The parameterless SmtpClient takes its host and port from the application
            // configuration; send failures propagate to the caller.
            var smtpClient = new SmtpClient();
            smtpClient.Send(message);
        }
    }
}
