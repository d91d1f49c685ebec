using System.Collections.Generic;
using ALTEVEL.App.Common.Enumerations;

namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// The user data sent when a user is created or changed; the subject id goes in the URL.
    /// </summary>
    public class V2User
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A user as the server stores it.
    /// </summary>
    public class UserDomainModel
    {
        public int UserId { get; set; }
        public string SubId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The short form of a user.
    /// </summary>
    public class UserLite
    {
        public int UserId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The permissions and sites asked about in one check.
    /// </summary>
    public class Permissions
    {
        public List<PermissionKeyType> PermissionKeyTypes { get; set; }
        public List<int> SiteIds { get; set; }
    }

    /// <summary>
    /// A quick order entry profile of a user.
    /// </summary>
    public class MobileProfile
    {
        public int MobileProfileId { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The profiles of a user; Items is absent when the user has none.
    /// </summary>
    public class MobileProfileItems
    {
        public MobileProfile[] Items { get; set; }
    }

    /// <summary>
    /// A named setting kept by the server.
    /// </summary>
    public class SecureSetting
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
