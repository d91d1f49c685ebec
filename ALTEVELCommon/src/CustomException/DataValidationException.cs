/*
 * Exception for failed validation that passes only its message to BaseException.
 */
namespace ALTEVEL.Common.CustomException
{
    public class DataValidationException : BaseException
    {
        public DataValidationException(string message) : base(message)
        {
        }
    }
}
