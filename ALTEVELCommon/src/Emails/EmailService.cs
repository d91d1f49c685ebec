/*
 * Sends a MailMessage through a fresh SmtpClient built from EmailSettings, and the using block
 * disposes that client after each send. Host and port come straight from the settings.
 * Authentication and SSL are applied only while the client's delivery method is Network. When
 * authentication is required, a non-blank User gets explicit credentials from User and Password,
 * and a blank one falls back to the process's default network credentials.
 */
using System.Net;
using System.Net.Mail;

namespace ALTEVEL.Common.Emails
{
    public class EmailService : IEmailService
    {
        public void SendEmail(MailMessage message, EmailSettings settings)
        {
            using (var smtpClient = CreateSmtpClient(settings))
            {
                smtpClient.Send(message);
            }
        }

        private SmtpClient CreateSmtpClient(EmailSettings settings)
        {
            var smtpClient = new SmtpClient(settings.Host, settings.Port);

            // A new SmtpClient takes its delivery method from application mail settings, so a
            // pickup-directory setup skips this block.
            if (smtpClient.DeliveryMethod == SmtpDeliveryMethod.Network)
            {
                if (settings.RequireAuthentication)
                {
                    if (!string.IsNullOrWhiteSpace(settings.User))
                    {
                        smtpClient.UseDefaultCredentials = false;
                        var credentials = new NetworkCredential(settings.User, settings.Password);
                        smtpClient.Credentials = credentials;
                    }
                    else
                    {
                        smtpClient.UseDefaultCredentials = true;
                        smtpClient.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                }
                smtpClient.EnableSsl = settings.RequireSSL;
            }

            return smtpClient;
        }
    }
}
