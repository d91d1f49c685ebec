/*
 * Exception whose message defaults to a fixed client-id-not-found text when none is given.
 */
namespace ALTEVEL.Common.CustomException
{
    public class InvalidClientIdException : BaseException
    {
        public InvalidClientIdException(string message = "Client id cannot be found.") : base(message)
        {
        }
    }
}
