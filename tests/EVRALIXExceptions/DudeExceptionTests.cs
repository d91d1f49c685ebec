/*
 * Checks that each Dude exception reports its HTTP status through IDudeException.Code, and that
 * ToString gives the full type name, message and status, then any validation errors and the inner
 * exception with its end-of-trace line.
 */
using System;
using System.Linq;
using EVRALIX.Exceptions;
using Xunit;

namespace Enterprise.Tests.Exceptions
{
    public class DudeExceptionTests
    {
        [Theory]
        [InlineData(typeof(DudeException), 500, "EVRALIX.Exceptions.DudeException: INTERNAL SERVER ERROR, HttpStatusCode=500")]
        [InlineData(typeof(DudeNotAuthorizedException), 401, "EVRALIX.Exceptions.DudeNotAuthorizedException: NOT AUTHORIZED, HttpStatusCode=401")]
        [InlineData(typeof(DudeNotFoundException), 404, "EVRALIX.Exceptions.DudeNotFoundException: NOT FOUND, HttpStatusCode=404")]
        public void DudeExceptions_GiveCodeAndText(Type type, int code, string text)
        {
            // Builds one of each exception with its parameterless constructor and picks the one of
            // the row's type, so each row checks the default message and code.
            var exception = new IDudeException[] { new DudeException(), new DudeNotAuthorizedException(), new DudeNotFoundException() }
                .Single(candidate => candidate.GetType() == type);

            Assert.Equal(code, exception.Code);
            Assert.Equal(text, exception.ToString());
        }

        [Fact]
        public void DudeValidationException_ListsErrorsAndInnerException()
        {
            // The explicit message "denied" replaces the default text, and the code is 403.
            var exception = new DudeAccessValidationException(new[] { new ValidationError("required", "Name is required", "name") },
                "denied", new DudeNotFoundException());

            Assert.Equal(403, exception.Code);
            Assert.Equal("EVRALIX.Exceptions.DudeAccessValidationException: denied, HttpStatusCode=403, "
                + "ValidationErrors=[{Field: name, Code: required, Message: \"Name is required\"}] ---> "
                + "EVRALIX.Exceptions.DudeNotFoundException: NOT FOUND, HttpStatusCode=404" + Environment.NewLine
                + "   --- End of inner exception stack trace ---", exception.ToString());
            // A null single error still prints an empty ValidationErrors list, and with no message
            // the type name is followed directly by the status.
            Assert.Equal("EVRALIX.Exceptions.DudeValidationException, HttpStatusCode=400, ValidationErrors=[]",
                new DudeValidationException((ValidationError)null).ToString());
        }
    }
}
