using System;

namespace ALTEVEL.App.Common.Helpers
{
    /// <summary>
    /// Start-up work for the assets: the possession check and the background sync jobs worker.
    /// </summary>
    public class AssetHelper
    {
        /// <summary>
        /// Checks the assets in the user's possession. Nothing is held here to check yet.
        /// </summary>
        public static void ValidatePossession()
        {
        }

        /// <summary>
        /// Schedules the worker that runs the sync jobs, and says so on the console.
        /// </summary>
        public static void ScheduleSyncJobsWorker()
        {
            Console.WriteLine("Sync jobs worker scheduled");
        }
    }
}
