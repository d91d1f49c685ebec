/*
 * Status 400 exception that holds zero or more ValidationError items as a read-only collection.
 * Either constructor gives a non-null collection. The overridden formatter adds the list after the
 * status code when the exception is turned into text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace EVRALIX.Exceptions
{
    public class DudeValidationException : DudeException
    {
        public override int Code => 400;
        public IReadOnlyCollection<ValidationError> ValidationErrors { get; }

        public DudeValidationException(
            IList<ValidationError> validationErrors = null,
            string message = "",
            System.Exception innerException = null) : base(message, innerException)
        {
            // A null list becomes an empty list, so ValidationErrors is never null.
            if (validationErrors == null)
            {
                validationErrors = new List<ValidationError>();
            }
            // ReadOnlyCollection wraps the caller's list rather than copying it, so later changes
            // to that list still show here.
            ValidationErrors = new ReadOnlyCollection<ValidationError>(validationErrors);
        }

        public DudeValidationException(
            ValidationError validationError = null,
            string message = "",
            System.Exception innerException = null) : base (message, innerException)
        {
            var validationErrors = new List<ValidationError>();
            // A null single error gives an empty collection instead of one null entry.
            if (validationError != null)
            {
                validationErrors.Add(validationError);
            }
            ValidationErrors = new ReadOnlyCollection<ValidationError>(validationErrors);
        }

        protected override void FormatCustomProperties(StringBuilder formatBuilder)
        {
            base.FormatCustomProperties(formatBuilder);
            // Each error is put in braces. Two errors give "{Field: a, ...}, {Field: b, ...}", and
            // no errors give "ValidationErrors=[]".
            var validationErrorFormats = string.Join(", ", ValidationErrors.Select(v => $"{{{v}}}"));
            formatBuilder.AppendFormat(", ValidationErrors=[{0}]", validationErrorFormats);
        }
    }
}
