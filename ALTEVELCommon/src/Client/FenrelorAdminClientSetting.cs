/*
 * Property bag of per-client settings with no logic. Values are whatever a provider fills in, and
 * the units of the cookie expiration times are not fixed here.
 */
namespace ALTEVEL.Common.Client
{
    public class FenrelorAdminClientSetting
    {
        public string ClientId { get; set; }

        public string ConnectionString { get; set; }

        public int ImportRecordLimit { get; set; }

        public bool Debug { get; set; }

        public string Uri { get; set; }

        public string UploadFolderPhysicalPath { get; set; }

        public int CookieDefaultExpirationTime { get; set; }

        public int CookieRememberMeExpirationTime { get; set; }

        public bool IsSlidingSessionEnabled { get; set; }

        public string Name { get; set; }
    }
}
