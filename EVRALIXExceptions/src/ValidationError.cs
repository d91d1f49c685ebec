/*
 * Immutable description of a single failed check: the field, an error code and a message.
 */
namespace EVRALIX.Exceptions
{
    public class ValidationError
    {
        public string Field { get; }
        public string Code { get; }
        public string Message { get; }

        /// <summary>
        /// The message and field default to empty strings. The code has no default.
        /// </summary>
        public ValidationError(string code, string message = "", string field = "")
        {
            Code = code;
            Message = message;
            Field = field;
        }

        public override string ToString()
        {
            // The message is quoted, so commas inside it stay readable in the list.
            return $"Field: {Field}, Code: {Code}, Message: \"{Message}\"";
        }
    }
}
