/*
 * Builds exception text with the type name and message, then the output of a caller-supplied
 * formatter, then the inner exception and the stack trace.
 */
using System;
using System.Text;

namespace EVRALIX.Exceptions
{
    public static class ExceptionExtensions
    {
        public static string ToString(this Exception exception, Action<StringBuilder> fieldFormatterAction)
        {
            var builder = new StringBuilder();
            // A null or empty message leaves out the ": message" part, so only the full type name
            // is written.
            if (string.IsNullOrEmpty(exception.Message)) {
                builder.Append(exception.GetType().FullName);
            }
            else
            {
                builder.AppendFormat("{0}: {1}", exception.GetType().FullName, exception.Message);
            }

            // The formatter appends directly after the message, so its text should start with a
            // separator such as ", ".
            if (fieldFormatterAction != null)
            {
                fieldFormatterAction(builder);
            }

            if (exception.InnerException != null)
            {
                // The inner exception is written using its own ToString, then a newline and the
                // end marker.
                builder.AppendFormat(
                    " ---> {0}{1}" +
                    "   --- End of inner exception stack trace ---",
                    exception.InnerException,
                    Environment.NewLine);
            }

            // StackTrace is null until the exception has been thrown, so unthrown exceptions have
            // no trace section.
            if (exception.StackTrace != null)
            {
                builder.AppendLine();
                builder.Append(exception.StackTrace);
            }
            
            return builder.ToString();
        }
    }
}
