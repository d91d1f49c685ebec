// Stand-in for IdentityModel 3.x's DiscoveryResponse (removed in 4.0); wraps IdentityModel 4.3.0's
// DiscoveryDocumentResponse.
using IdentityModel.Jwk;

namespace IdentityModel.Client
{
    /// <summary>
    /// The discovery document of an authority with its key set.
    /// </summary>
    public class DiscoveryResponse
    {
        private readonly DiscoveryDocumentResponse _response;

        public DiscoveryResponse(DiscoveryDocumentResponse response)
        {
            _response = response;
        }

        /// <summary>
        /// The keys of the authority's JWKS; null when discovery failed.
        /// </summary>
        public JsonWebKeySet KeySet => _response.KeySet;
    }
}
