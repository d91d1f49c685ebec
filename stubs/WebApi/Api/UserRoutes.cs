// Stand-in for the product's web API: users, permission checks, mobile profiles and secure
// settings, over the store's "users", "grants", "mobileprofiles" and "securesettings".
using ALTEVEL.App.Common.Models;
using Newtonsoft.Json.Linq;

namespace WebApi.Stub
{
    public static class UserRoutes
    {
        public static void MapUserRoutes(this IEndpointRouteBuilder api)
        {
            // Creates the user of the subject id when there is none, else updates it.
            api.MapPut("v2/users/{subId}/upsert", async (string subId, HttpRequest request) =>
            {
                var changes = (JObject)await Api.ReadBody(request);
                var user = FindUser(subId);
                changes["SubId"] = subId;
                return Api.Json(user == null
                    ? Store.Shared.Add("users", "UserId", changes)
                    : Store.Shared.Update("users", "UserId", (long)user["UserId"], changes));
            });

            api.MapPut("v2/users/{subId}/update", async (string subId, HttpRequest request) =>
            {
                var changes = (JObject)await Api.ReadBody(request);
                var user = FindUser(subId);
                return Api.Found(user == null ? null : Store.Shared.Update("users", "UserId", (long)user["UserId"], changes));
            });

            api.MapGet("v2/users/{subId}", (string subId) => Api.Found(FindUser(subId)));

            // A site id that is not sent asks whether the caller holds the permission at any site.
            api.MapGet("haspermission", (HttpContext context) =>
            {
                var siteId = context.Request.Query["siteId"].ToString();
                var permissionKeyType = context.Request.Query["permissionKeyType"].ToString();
                return Api.Json(Grants(context).Any(grant => (string)grant["PermissionKeyType"] == permissionKeyType
                    && PartRoutes.Equal(grant, "SiteId", siteId)));
            });

            // Answers each asked permission with the asked sites (as text) where the caller holds it.
            api.MapPost("checkpermission", async (HttpContext context) =>
            {
                var permissions = (await Api.ReadBody(context.Request)).ToObject<Permissions>();
                var grants = Grants(context);
                return Api.Json(permissions.PermissionKeyTypes.ToDictionary(key => key.ToString(), key =>
                    permissions.SiteIds.Where(siteId => grants.Any(grant => (string)grant["PermissionKeyType"] == key.ToString()
                        && (int?)grant["SiteId"] == siteId)).Select(siteId => siteId.ToString()).ToArray()));
            });

            // A user with no profiles gets no Items list.
            api.MapGet("mobileprofile", (int userId) =>
            {
                var profiles = Store.Shared.List("mobileprofiles", profile => (int)profile["UserId"] == userId);
                return Api.Json(new JObject { ["Items"] = profiles.Count == 0 ? null : new JArray(profiles) });
            });

            api.MapGet("securesettings", () => Api.Json(new JArray(Store.Shared.List("securesettings"))));
        }

        private static JObject FindUser(string subId)
        {
            return Store.Shared.List("users", user => (string)user["SubId"] == subId).FirstOrDefault();
        }

        /// <summary>
        /// The grants of the caller's subject.
        /// </summary>
        public static List<JObject> Grants(HttpContext context)
        {
            var subject = Api.Subject(context);
            return Store.Shared.List("grants", grant => (string)grant["Subject"] == subject);
        }
    }
}
