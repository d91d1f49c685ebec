using System;

namespace ALTEVEL.Common.CustomException
{
    /// <summary>
    /// Base of the common library's own exceptions.
    /// </summary>
    public class BaseException : Exception
    {
        /// <summary>
        /// Leaves the message to the default text of Exception.
        /// </summary>
        public BaseException()
        {
        }

        public BaseException(string message) : base(message)
        {
        }
    }
}
