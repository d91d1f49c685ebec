using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;
using ALTEVEL.Web.Client.Interfaces;
using Newtonsoft.Json;

namespace ALTEVEL.Web.Client.Services
{
    /// <summary>
    /// Shared base of the services: joins each relative URL to the server address and sends every
    /// call through the given HTTP client.
    /// </summary>
    public abstract class HttpClientBase
    {
        private readonly IHttpClient _client;
        private readonly string _serverAddress;
        private readonly IEventTrackerService _eventTrackerService;

        /// <summary>
        /// The event tracker may be null; when given, it is told of every unsuccessful response.
        /// </summary>
        protected HttpClientBase(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService)
        {
            _client = client;
            _serverAddress = serverAddress;
            _eventTrackerService = eventTrackerService;
        }

        /// <summary>
        /// Reads the body as T. The filters and the page of the query parameters are added to the
        /// query string; an unsuccessful status throws HttpRequestException.
        /// </summary>
        protected async Task<T> Get<T>(string url, QueryParams queryParams)
        {
            var response = Track(await _client.GetAsync(GetAddress(url, queryParams)));
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Posts the body as JSON, written with the given converters; the status is left to the
        /// caller.
        /// </summary>
        protected async Task<HttpResponseMessage> Post(string url, object body, params JsonConverter[] converters)
        {
            return Track(await _client.PostAsync(new Uri(GetAddress(url, null)), CreateContent(body, converters)));
        }

        /// <summary>
        /// Puts the body as JSON, written with the given converters; the status is left to the
        /// caller.
        /// </summary>
        protected async Task<HttpResponseMessage> Put(string url, object body, params JsonConverter[] converters)
        {
            return Track(await _client.PutAsync(new Uri(GetAddress(url, null)), CreateContent(body, converters)));
        }

        protected async Task<HttpResponseMessage> Delete(string url)
        {
            return Track(await _client.DeleteAsync(GetAddress(url, null)));
        }

        private string GetAddress(string url, QueryParams queryParams)
        {
            var address = new StringBuilder(_serverAddress.TrimEnd('/')).Append('/').Append(url.TrimStart('/'));
            if (queryParams == null)
            {
                return address.ToString();
            }
            var fields = new List<string>();
            foreach (var filter in queryParams.Filters ?? new Dictionary<string, string>())
            {
                fields.Add(filter.Key + "=" + Uri.EscapeDataString(filter.Value ?? string.Empty));
            }
            if (queryParams.Page != null)
            {
                fields.Add("pageNumber=" + queryParams.Page.PageNumber);
                fields.Add("pageSize=" + queryParams.Page.PageSize);
                if (!string.IsNullOrEmpty(queryParams.Page.SortBy))
                {
                    fields.Add("sortBy=" + Uri.EscapeDataString(queryParams.Page.SortBy));
                }
                fields.Add("isDesc=" + queryParams.Page.IsDesc);
            }
            if (fields.Count > 0)
            {
                // A URL that already has a query goes on with '&'.
                address.Append(url.Contains("?") ? '&' : '?').Append(string.Join("&", fields));
            }
            return address.ToString();
        }

        private static HttpContent CreateContent(object body, JsonConverter[] converters)
        {
            var json = JsonConvert.SerializeObject(body, converters);
            return new StringContent(json, Encoding.UTF8, "application/json");
        }

        private HttpResponseMessage Track(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                _eventTrackerService?.TrackEvent($"HttpRequestFailed_{(int)response.StatusCode}_{response.RequestMessage?.RequestUri?.AbsolutePath}");
            }
            return response;
        }
    }
}
