/*
 * Validates a JWT against signing keys taken from an OpenID Connect discovery document and returns
 * the resulting principal. DecodeJwt builds its validation parameters by calling GetSecurityKeys.
 * That method calls GetDiscoveryResponse and turns each JSON web key's exponent and modulus into
 * an RSA key. One static DiscoveryClient is created on the first call and reused afterwards, so
 * the authority and HTTPS policy of that first call apply to every later call.
 */
using IdentityModel;
using IdentityModel.Client;
using IdentityModel.Jwk;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;

namespace ALTEVEL.Common.Auth
{
    public static class TokenUtilities
    {
        /// <summary>
        /// Set once, on the first GetDiscoveryResponse call, then reused whatever authority or
        /// baseUrl later calls pass.
        /// </summary>
        private static DiscoveryClient _discoveryClient;

        public static async Task<ClaimsPrincipal> DecodeJwt(string token, string resourceName, string authority, string baseUrl)
        {
            try
            {
                // An empty claim type map keeps claim types as they appear in the token, so the
                // "name" and "role" claim types set below match the raw claims.
                var tokenHandler = new JwtSecurityTokenHandler()
                {
                    InboundClaimTypeMap = new Dictionary<string, string>()
                };

                var validationParameters = new TokenValidationParameters
                {
                    RequireExpirationTime = true,
                    ValidateAudience = true,
                    ValidAudience = resourceName,
                    ValidateIssuer = true,
                    ValidIssuer = authority,
                    ValidateLifetime = true,
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKeys = await GetSecurityKeys(baseUrl, authority),
                    NameClaimType = "name",
                    RoleClaimType = "role"
                };

                SecurityToken securityToken;
                return tokenHandler.ValidateToken(token, validationParameters, out securityToken);
            }
            catch (Exception ex)
            {
                // Any failure, whether in discovery or in validation, is written to the console
                // and returned as a null principal, so callers must check for null.
                Console.WriteLine(ex);
                return null;
            }
        }

        public static async Task<DiscoveryResponse> GetDiscoveryResponse(string baseUrl, string authority)
        {
            if (_discoveryClient == null)
            {
                var baseUri = new Uri(baseUrl);
                // Only the scheme of baseUrl is used: HTTPS is required of the discovery endpoint
                // only when baseUrl itself is https.
                var isHttps = baseUri.Scheme == Uri.UriSchemeHttps;

                _discoveryClient = new DiscoveryClient(authority)
                {
                    Policy = new DiscoveryPolicy {RequireHttps = isHttps}
                };
            }

            return await _discoveryClient.GetAsync();
        }

        private static async Task<IEnumerable<SecurityKey>> GetSecurityKeys(string baseUrl, string authority)
        {
            var discovery = await GetDiscoveryResponse(baseUrl, authority);

            var keys = new List<SecurityKey>();

            foreach (var webKey in discovery.KeySet.Keys)
            {
                // E and N are base64url strings in the JWK, and decoding gives the raw bytes that
                // RSAParameters takes.
                var e = Base64Url.Decode(webKey.E);
                var n = Base64Url.Decode(webKey.N);

                var key = new RsaSecurityKey(new System.Security.Cryptography.RSAParameters
                {
                    Exponent = e,
                    Modulus = n
                })
                {
                    // The key id lets the handler pick the key whose kid matches the token header.
                    KeyId = webKey.Kid
                };

                keys.Add(key);
            }

            return keys;
        }
    }
}
