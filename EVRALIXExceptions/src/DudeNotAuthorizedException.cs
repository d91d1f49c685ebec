/*
 * Exception for status 401 whose message defaults to "NOT AUTHORIZED".
 */
namespace EVRALIX.Exceptions
{
    public class DudeNotAuthorizedException : DudeException
    {
        private const string NotAuthorized = "NOT AUTHORIZED";
        public override int Code => 401;

        public DudeNotAuthorizedException(string message = NotAuthorized, System.Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
