/*
 * Builds one exception of each kind behind the IDudeException interface, then writes each to the
 * console twice: once as its code and message on one line, then as its full text.
 */
using System;

namespace EVRALIX.Exceptions.Example
{
    /// <summary>
    /// Prints the HTTP code and text of each exception type, the way an error handler reads them.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Both validation exceptions below are given these same two errors.
            var errors = new[] { new ValidationError("required", "Name is required", "name"), new ValidationError("range", "Too long", "code") };
            var exceptions = new IDudeException[]
            {
                new DudeException(),
                new DudeNotAuthorizedException(),
                new DudeNotFoundException("Work order 7 not found"),
                new DudeValidationException(errors, "Invalid work order"),
                new DudeAccessValidationException(errors, "No access", new DudeNotAuthorizedException())
            };

            foreach (var exception in exceptions)
            {
                Console.WriteLine($"{exception.Code} {exception.Message}");
                // Passing the exception itself prints its ToString text rather than only its
                // message.
                Console.WriteLine(exception);
                // A blank line separates one exception's output from the next.
                Console.WriteLine();
            }
        }
    }
}
