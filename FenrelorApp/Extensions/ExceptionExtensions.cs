using System;
using Fenrelor.App.Common;

namespace Fenrelor.App.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Hands the exception to the crash handler as a warning, if it has been set up.
        /// </summary>
        public static void Report(this Exception exception)
        {
            Global.CrashHandler?.LogWarning(exception);
        }
    }
}
