// Stand-in for the product's web API: the mobile app's routes (the current app version of a site,
// the devices installed for push notifications), over the store's "appversions" and "installations".
// They answer without a token, since the app asks for the version before anyone signs in.
using Newtonsoft.Json.Linq;

namespace WebApi.Stub
{
    public static class AppRoutes
    {
        public static void MapAppRoutes(this IEndpointRouteBuilder app)
        {
            // The app asks for api/sites//{site}/appversion; the empty segment after "sites" is not
            // matched by a plain {site} segment, so the rest of the path is read here.
            app.MapGet("api/sites/{**sitePath}", (string sitePath) =>
            {
                var segments = sitePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
                var version = segments.Length == 2 && segments[1] == "appversion"
                    ? Store.Shared.List("appversions", item => (string)item["Site"] == segments[0]).FirstOrDefault()
                    : null;
                return version == null ? Results.NotFound() : Results.Text((string)version["Version"]);
            });

            // Stores the device's installation, replacing the one stored before under its InstallationId.
            app.MapPut("api/notifications/installations", async (HttpRequest request) =>
            {
                var installation = (JObject)await Api.ReadBody(request);
                var stored = Installation((string)installation["InstallationId"]);
                return Api.Json(stored == null
                    ? Store.Shared.Add("installations", "Id", installation)
                    : Store.Shared.Update("installations", "Id", (long)stored["Id"], installation));
            });

            app.MapGet("api/notifications/installations/{installationId}", (string installationId) => Api.Found(Installation(installationId)));
        }

        private static JObject Installation(string installationId)
        {
            return Store.Shared.List("installations", item => (string)item["InstallationId"] == installationId).FirstOrDefault();
        }
    }
}
