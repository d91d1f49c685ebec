/*
 * Sends a prepared mail message using the given email settings.
 */
using System.Net.Mail;

namespace ALTEVEL.Common.Emails
{
    public interface IEmailService
    {
        void SendEmail(MailMessage message, EmailSettings settings);
    }
}
