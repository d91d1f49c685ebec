/*
 * Exception for status 404 whose message defaults to "NOT FOUND".
 */
namespace EVRALIX.Exceptions
{
    public class DudeNotFoundException : DudeException
    {
        private const string NotFound = "NOT FOUND";
        public override int Code => 404;

        public DudeNotFoundException(string message = NotFound, System.Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
