/*
 * Describes the HTTP transport the services rely on: verb methods that return the raw
 * HttpResponseMessage, plus shared request headers, a timeout and token state kept on one object.
 * Post and Put take a Uri with prepared HttpContent, while the JSON and other methods take a
 * string uri.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System;

namespace ALTEVEL.Web.Client.Interfaces
{
    public interface IHttpClient
    {
        HttpRequestHeaders DefaultRequestHeaders { get; }
        TimeSpan TimeOut { get; set; }
        /// <summary>
        /// Set-only, so credentials can be assigned but not read back through this interface.
        /// </summary>
        string AccessToken { set; }
        string LicenseCode { set; }
        bool IsBearer { get; set; }
        int TokenExpiresInSeconds { get; set; }
        bool IsTokenExpired { get; set; }
        bool IsTokenRefreshing { get; set; }
        DateTimeOffset LastIdentityTokenRefresh { get; set; }

        Task<HttpResponseMessage> PostAsJsonAsync<T>(string uri, T data);

        Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content);
        Task<HttpResponseMessage> PutAsync(Uri uri, HttpContent content);
        Task<HttpResponseMessage> PutAsJsonAsync<T>(string uri, T data);
        Task<HttpResponseMessage> DeleteAsync(string uri);
        Task<HttpResponseMessage> GetAsync(string uri);

        Task<bool> ValidateTokenAsync(string uri);
    }
}
