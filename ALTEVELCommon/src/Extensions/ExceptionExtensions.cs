using System;

namespace ALTEVEL.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Returns the deepest inner exception that was thrown.
        /// </summary>
        /// <param name="ex">Exception we need the inner exception for.</param>
        /// <returns>Exception that was the ultimate cause of <paramref name="ex"/> (if <paramref name="ex"/>> is <c>null</c>, <c>null</c> will be returned.</returns>
        /// <remarks>
        /// As the outermost exception can already provide details on why an exception was thrown we would like to 
        /// retrieve the actual exception thrown (by application or framework) rather than "just" the outside circumstance.
        /// </remarks>
        public static Exception GetDeepestInnerException(this Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }

            return ex;
        }
    }
}
