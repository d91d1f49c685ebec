/*
 * Chooses its message by precedence: a non-empty message wins; otherwise the fixed text names
 * clientId when given, so "abc" gives "Client setting for abc cannot be found or is disabled."
 */
namespace ALTEVEL.Common.CustomException
{
    public class InvalidClientSettingException : BaseException
    {
        public InvalidClientSettingException(string clientId = null, string message = null)
            : base(string.IsNullOrEmpty(message)
                ? (string.IsNullOrEmpty(clientId)
                    ? "Client setting cannot be found or is disabled."
                    : "Client setting for " + clientId + " cannot be found or is disabled.")
                : message)
        {
        }
    }
}
