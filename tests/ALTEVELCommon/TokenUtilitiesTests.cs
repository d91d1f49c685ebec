/*
 * Checks TokenUtilities.DecodeJwt against tokens from the WebApiServer class fixture, one instance
 * shared by every test in the class, with the server's URL passed for both of DecodeJwt's last two
 * arguments.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ALTEVEL.Common.Auth;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class TokenUtilitiesTests : IClassFixture<WebApiServer>
    {
        private readonly WebApiServer _server;

        public TokenUtilitiesTests(WebApiServer server)
        {
            _server = server;
        }

        [Fact]
        public async Task DecodeJwt_TokenSignedByIssuer_GivesNameAndRole()
        {
            var token = _server.GetToken("alice", "admin", "api");

            var principal = await TokenUtilities.DecodeJwt(token, "api", _server.Url, _server.Url);

            Assert.Equal("alice", principal.Identity.Name);
            Assert.True(principal.IsInRole("admin"));
        }

        /// <summary>
        /// Each row breaks one thing: an audience other than "api", a lifetime of -600 seconds that
        /// yields an already expired token, or a signature by a fresh RSA key whose key id
        /// "unknown" is not among the server's keys; every row expects null rather than an
        /// exception.
        /// </summary>
        [Theory]
        [InlineData("other", 3600, false)]
        [InlineData("api", -600, false)]
        [InlineData("api", 3600, true)]
        public async Task DecodeJwt_WrongAudienceExpiredOrUnknownKey_GivesNull(string audience, int lifetime, bool unknownKey)
        {
            var token = unknownKey
                ? new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(_server.Url, audience,
                    new[] { new Claim("name", "alice") }, DateTime.UtcNow, DateTime.UtcNow.AddSeconds(lifetime),
                    new SigningCredentials(new RsaSecurityKey(RSA.Create(2048)) { KeyId = "unknown" }, SecurityAlgorithms.RsaSha256)))
                : _server.GetToken("alice", "admin", audience, lifetime);

            Assert.Null(await TokenUtilities.DecodeJwt(token, "api", _server.Url, _server.Url));
        }
    }
}
