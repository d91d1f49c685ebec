// Stand-in for IdentityModel 3.x's DiscoveryClient (removed in 4.0); hands on to IdentityModel 4.3.0's
// HttpClient.GetDiscoveryDocumentAsync.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace IdentityModel.Client
{
    /// <summary>
    /// Reads the discovery document and key set of one authority.
    /// </summary>
    public class DiscoveryClient
    {
        private readonly HttpClient _client = new HttpClient();
        private readonly string _authority;

        public DiscoveryClient(string authority)
        {
            _authority = authority;
        }

        /// <summary>
        /// Rules the discovery document must meet (HTTPS, issuer name, endpoints on the authority).
        /// </summary>
        public DiscoveryPolicy Policy { get; set; } = new DiscoveryPolicy();

        /// <summary>
        /// Fetches the discovery document and the key set on every call.
        /// </summary>
        public async Task<DiscoveryResponse> GetAsync(CancellationToken cancellationToken = default)
        {
            var response = await _client.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest
            {
                Address = _authority,
                Policy = Policy
            }, cancellationToken);

            return new DiscoveryResponse(response);
        }
    }
}
