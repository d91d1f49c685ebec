// Stand-in for the product's web API: maps the API routes, checks each caller's token, and holds
// what the route files share.
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApi.Stub
{
    /// <summary>
    /// The routes under /api. Each route file adds its routes to the group handed to it.
    /// </summary>
    public static class Api
    {
        private const string SubjectKey = "subject";

        public static void MapApi(this IEndpointRouteBuilder app)
        {
            var api = app.MapGroup("api").RequireCaller();
            api.MapPartRoutes();
            api.MapUserRoutes();
            api.MapWorkOrderRoutes();
            api.MapWorkOrderItemRoutes();
        }

        /// <summary>
        /// Each route of the group answers 401 without a token that SignIn signed and that has not
        /// expired; the token's subject is kept for Subject.
        /// </summary>
        public static RouteGroupBuilder RequireCaller(this RouteGroupBuilder group)
        {
            return group.AddEndpointFilter(async (context, next) =>
            {
                var subject = ReadSubject(context.HttpContext.Request.Headers.Authorization.ToString());
                if (subject == null)
                {
                    return Results.Unauthorized();
                }
                context.HttpContext.Items[SubjectKey] = subject;
                return await next(context);
            });
        }

        /// <summary>
        /// The subject of the caller's token.
        /// </summary>
        public static string Subject(HttpContext context)
        {
            return (string)context.Items[SubjectKey];
        }

        public static async Task<JToken> ReadBody(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
            {
                return JToken.Parse(await reader.ReadToEndAsync());
            }
        }

        /// <summary>
        /// The IncludeNulls query field; true when absent.
        /// </summary>
        public static bool IncludeNulls(HttpRequest request)
        {
            return !bool.TryParse(request.Query["IncludeNulls"], out var includeNulls) || includeNulls;
        }

        /// <summary>
        /// Writes value as JSON; without nulls, every field whose value is null is left out.
        /// </summary>
        public static IResult Json(object value, bool includeNulls = true)
        {
            var token = value as JToken ?? JToken.FromObject(value);
            if (!includeNulls && token is JContainer container)
            {
                container.Descendants().OfType<JProperty>().Where(property => property.Value.Type == JTokenType.Null).ToList()
                    .ForEach(property => property.Remove());
            }
            return Results.Content(token.ToString(Formatting.None), "application/json");
        }

        /// <summary>
        /// The item as JSON, or 404 when it is null.
        /// </summary>
        public static IResult Found(JToken item, bool includeNulls = true)
        {
            return item == null ? Results.NotFound() : Json(item, includeNulls);
        }

        /// <summary>
        /// One page of items (Items and TotalCount) by the query fields pageNumber, pageSize,
        /// sortBy and isDesc; without pageSize every item is on the first page.
        /// </summary>
        public static IResult Page(HttpRequest request, IEnumerable<JObject> items)
        {
            var sortBy = request.Query["sortBy"].ToString();
            if (sortBy.Length > 0)
            {
                Func<JObject, JValue> key = item => item.GetValue(sortBy, StringComparison.OrdinalIgnoreCase) as JValue;
                items = bool.TryParse(request.Query["isDesc"], out var isDesc) && isDesc ? items.OrderByDescending(key) : items.OrderBy(key);
            }
            var pageNumber = int.TryParse(request.Query["pageNumber"], out var number) ? number : 1;
            var pageSize = int.TryParse(request.Query["pageSize"], out var size) ? size : (int?)null;
            return Json(Page(items, pageNumber, pageSize), IncludeNulls(request));
        }

        public static JObject Page(IEnumerable<JObject> items, int pageNumber, int? pageSize)
        {
            var all = items.ToList();
            var page = pageSize.HasValue ? all.Skip((Math.Max(pageNumber, 1) - 1) * pageSize.Value).Take(pageSize.Value) : all;
            return new JObject { ["Items"] = new JArray(page), ["TotalCount"] = all.Count };
        }

        private static string ReadSubject(string authorization)
        {
            const string scheme = "Bearer ";
            if (!authorization.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
            var parameters = new TokenValidationParameters
            {
                IssuerSigningKey = SignIn.SigningKey,
                ValidateIssuer = false,
                ValidateAudience = false,
                ClockSkew = TimeSpan.Zero
            };
            try
            {
                return handler.ValidateToken(authorization.Substring(scheme.Length), parameters, out _).FindFirst("sub")?.Value;
            }
            catch (Exception)
            {
                // Any token that does not validate (bad signature, expired, malformed) is refused.
                return null;
            }
        }
    }
}
