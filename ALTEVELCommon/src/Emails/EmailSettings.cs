/*
 * Settings read by EmailService: host and port for the client, flags for authentication and SSL,
 * and login credentials.
 */
namespace ALTEVEL.Common.Emails
{
    public class EmailSettings
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public bool RequireAuthentication { get; set; }
        public bool RequireSSL { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }
}
