/*
 * Declares a factory contract whose single method produces an HttpClient.
 */
using System.Net.Http;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IHttpClientBuilder
    {
        HttpClient Create();
    }
}
