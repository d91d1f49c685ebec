/*
 * Base exception that attaches an HTTP-style status code and adds that code to the text from
 * ToString.
 */
using System;
using System.Text;
namespace EVRALIX.Exceptions
{
    public class DudeException : Exception, IDudeException
    {
        private const string InternalServerError = "INTERNAL SERVER ERROR";
        public virtual int Code => 500;

        public DudeException(string message = InternalServerError, System.Exception innerException = null) : base(message, innerException)
        {
        }

        /// <summary>
        /// Calls the extension overload with a formatter, e.g. "EVRALIX.Exceptions.DudeException:
        /// INTERNAL SERVER ERROR, HttpStatusCode=500".
        /// </summary>
        public override string ToString()
        {
            return this.ToString(FormatCustomProperties);
        }

        /// <summary>
        /// Subclasses that override this should call the base first so that the status code stays
        /// in the output.
        /// </summary>
        protected virtual void FormatCustomProperties(StringBuilder formatBuilder)
        {
            formatBuilder.AppendFormat(", HttpStatusCode={0}", Code);
        }
    }
}
