// Stand-in for the product's sign-in server: OpenID discovery, a JWKS of an RSA key generated at start
// and signed tokens made from what the caller sends.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;

namespace WebApi.Stub
{
    /// <summary>
    /// Sign-in routes: the issuer is the authority the server is reached at.
    /// </summary>
    public static class SignIn
    {
        /// <summary>
        /// The key that signs every token; generated once per process.
        /// </summary>
        internal static readonly RsaSecurityKey SigningKey = new RsaSecurityKey(RSA.Create(2048))
        {
            KeyId = Guid.NewGuid().ToString("N")
        };

        public static void MapSignIn(this IEndpointRouteBuilder app)
        {
            app.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
            {
                var issuer = GetIssuer(request);
                return Results.Json(new Dictionary<string, object>
                {
                    ["issuer"] = issuer,
                    ["jwks_uri"] = issuer + "/.well-known/openid-configuration/jwks",
                    ["token_endpoint"] = issuer + "/connect/token",
                    ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 }
                });
            });

            app.MapGet("/.well-known/openid-configuration/jwks", () =>
            {
                var parameters = SigningKey.Rsa.ExportParameters(false);
                return Results.Json(new
                {
                    keys = new[]
                    {
                        new
                        {
                            kty = "RSA",
                            use = "sig",
                            alg = SecurityAlgorithms.RsaSha256,
                            kid = SigningKey.KeyId,
                            e = Base64UrlEncoder.Encode(parameters.Exponent),
                            n = Base64UrlEncoder.Encode(parameters.Modulus)
                        }
                    }
                });
            });

            app.MapPost("/connect/token", CreateToken).DisableAntiforgery();
        }

        /// <summary>
        /// Issues a token from the form fields subject, name, role (any number), audience and
        /// lifetime (seconds, 3600 when absent; a negative lifetime gives an expired token).
        /// </summary>
        private static async Task<IResult> CreateToken(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            var lifetime = int.TryParse(form["lifetime"], out var seconds) ? seconds : 3600;
            var now = DateTime.UtcNow;
            var expires = now.AddSeconds(lifetime);

            var claims = new List<Claim> { new Claim("sub", form["subject"].ToString()) };
            claims.AddRange(form["name"].Select(name => new Claim("name", name)));
            claims.AddRange(form["role"].Select(role => new Claim("role", role)));

            var token = new JwtSecurityToken(
                GetIssuer(request),
                form["audience"],
                claims,
                (expires < now ? expires : now).AddSeconds(-1),
                expires,
                new SigningCredentials(SigningKey, SecurityAlgorithms.RsaSha256));

            return Results.Json(new
            {
                access_token = new JwtSecurityTokenHandler().WriteToken(token),
                token_type = "Bearer",
                expires_in = lifetime
            });
        }

        private static string GetIssuer(HttpRequest request)
        {
            return $"{request.Scheme}://{request.Host}{request.PathBase}";
        }
    }
}
