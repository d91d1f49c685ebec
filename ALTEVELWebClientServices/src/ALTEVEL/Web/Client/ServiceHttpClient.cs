using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ALTEVEL.Web.Client.Interfaces;
using Newtonsoft.Json;

namespace ALTEVEL.Web.Client
{
    /// <summary>
    /// IHttpClient over System.Net.Http.HttpClient: the access token and the licence code go with
    /// every request as default headers, and JSON bodies are written with Newtonsoft.
    /// </summary>
    public class ServiceHttpClient : IHttpClient
    {
        /// <summary>
        /// Name of the request header that carries the licence code.
        /// </summary>
        public const string LicenseCodeHeader = "LicenseCode";

        private readonly HttpClient _httpClient;
        private string _accessToken;
        private bool _isBearer;

        public ServiceHttpClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public HttpRequestHeaders DefaultRequestHeaders => _httpClient.DefaultRequestHeaders;

        public TimeSpan TimeOut
        {
            get => _httpClient.Timeout;
            set => _httpClient.Timeout = value;
        }

        /// <summary>
        /// Sets the Authorization header; a null token removes it.
        /// </summary>
        public string AccessToken
        {
            set
            {
                _accessToken = value;
                SetAuthorization();
            }
        }

        /// <summary>
        /// Sets the licence code header; a null code removes it.
        /// </summary>
        public string LicenseCode
        {
            set
            {
                DefaultRequestHeaders.Remove(LicenseCodeHeader);
                if (value != null)
                {
                    DefaultRequestHeaders.Add(LicenseCodeHeader, value);
                }
            }
        }

        /// <summary>
        /// When true the token is sent with the Bearer scheme, otherwise as the header's whole
        /// value.
        /// </summary>
        public bool IsBearer
        {
            get => _isBearer;
            set
            {
                _isBearer = value;
                SetAuthorization();
            }
        }

        public int TokenExpiresInSeconds { get; set; }
        public bool IsTokenExpired { get; set; }
        public bool IsTokenRefreshing { get; set; }
        public DateTimeOffset LastIdentityTokenRefresh { get; set; }

        public Task<HttpResponseMessage> PostAsJsonAsync<T>(string uri, T data)
        {
            return _httpClient.PostAsync(uri, CreateJsonContent(data));
        }

        public Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content)
        {
            return _httpClient.PostAsync(uri, content);
        }

        public Task<HttpResponseMessage> PutAsync(Uri uri, HttpContent content)
        {
            return _httpClient.PutAsync(uri, content);
        }

        public Task<HttpResponseMessage> PutAsJsonAsync<T>(string uri, T data)
        {
            return _httpClient.PutAsync(uri, CreateJsonContent(data));
        }

        public Task<HttpResponseMessage> DeleteAsync(string uri)
        {
            return _httpClient.DeleteAsync(uri);
        }

        public Task<HttpResponseMessage> GetAsync(string uri)
        {
            return _httpClient.GetAsync(uri);
        }

        /// <summary>
        /// Reads uri with the current token: true when the server answers with success.
        /// </summary>
        public async Task<bool> ValidateTokenAsync(string uri)
        {
            using (var response = await _httpClient.GetAsync(uri))
            {
                return response.IsSuccessStatusCode;
            }
        }

        private void SetAuthorization()
        {
            DefaultRequestHeaders.Authorization = null;
            if (_accessToken == null)
            {
                return;
            }
            if (_isBearer)
            {
                DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
            }
            else
            {
                DefaultRequestHeaders.TryAddWithoutValidation("Authorization", _accessToken);
            }
        }

        private static HttpContent CreateJsonContent<T>(T data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }
    }
}
