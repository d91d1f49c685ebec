using System.IO;
using Xamarin.Forms;
using ALTEVEL.App.Common.Helpers;
using Fenrelor.App.Helpers;

namespace Fenrelor.App.Common
{
    /// <summary>
    /// App-wide state that the platform heads set up at start.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Key of the core site, used in the site-specific API addresses.
        /// </summary>
        public const string FmsCoreKey = "fmscore";

        /// <summary>
        /// Null until IntiliazeShared runs.
        /// </summary>
        public static CrashHandler CrashHandler { get; private set; }

        /// <summary>
        /// The installed app's version name, as the platform reports it.
        /// </summary>
        public static string AppVersion => DependencyService.Get<IAppInfoService>()?.AppVersionName;

        public static void IntiliazeShared()
        {
            CrashHandler = new CrashHandler();
        }

        public static AssetHelper IntiliazeAssetHelperAndroid() => new AssetHelper();

        /// <summary>
        /// Creates the cache folder that the image loader keeps its images in.
        /// </summary>
        public static void ImageLoaderinIt(string cacheFolderName)
        {
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), cacheFolderName));
        }
    }
}
