/*
 * Sends one message through EmailService to a netDumbster SMTP server on a random loopback port,
 * then checks the server got exactly that message with its subject and recipient; the using
 * declaration stops the server when the test ends.
 */
using System.Linq;
using System.Net.Mail;
using ALTEVEL.Common.Emails;
using netDumbster.smtp;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class EmailServiceTests
    {
        [Fact]
        public void SendEmail_DeliversToSmtpServer()
        {
            using var server = Configuration.Configure().WithAddress(System.Net.IPAddress.Loopback).WithRandomPort().Build();

            new EmailService().SendEmail(new MailMessage("from@example.com", "to@example.com", "Report", "Body text"),
                new EmailSettings { Host = "127.0.0.1", Port = server.Configuration.Port });

            var email = Assert.Single(server.ReceivedEmail);
            Assert.Equal("Report", email.Subject);
            Assert.Equal("to@example.com", email.ToAddresses.Single().Address);
        }
    }
}
