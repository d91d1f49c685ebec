/*
 * Exception that reports HTTP 403 while keeping the validation error list of its base class.
 */
namespace EVRALIX.Exceptions
{
    public class DudeAccessValidationException : DudeValidationException
    {
        public override int Code => 403;

        public DudeAccessValidationException(
            System.Collections.Generic.IList<ValidationError> validationErrors = null,
            string message = "",
            System.Exception innerException = null) : base(validationErrors, message, innerException)
        {
        }
    }
}
