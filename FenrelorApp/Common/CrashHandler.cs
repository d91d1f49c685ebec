using System;

namespace Fenrelor.App.Common
{
    /// <summary>
    /// Writes the app's information and warnings to the console.
    /// </summary>
    public class CrashHandler
    {
        public void LogInformation(string message)
        {
            Console.WriteLine($"Information: {message}");
        }

        public void LogWarning(Exception exception)
        {
            Console.WriteLine($"Warning: {exception}");
        }

        /// <summary>
        /// Nothing is set up for barcodes here.
        /// </summary>
        public void Barcoder()
        {
        }
    }
}
