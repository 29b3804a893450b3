// Stand-in for RestClient.Standard's IRestClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using RestClient.Standard.Http;

namespace RestClient.Standard
{
    public interface IRestClient
    {
        Task<HttpResponseMessage> GetAsync(string baseUrl, string resource, Func<RequestParameters, RequestParameters> configure);

        Task<T> GetAsync<T>(string baseUrl, string resource);

        Task<HttpResponseMessage> PostAsync(string baseUrl, string resource, object body, Func<RequestParameters, RequestParameters> configure = null);

        Task<HttpResponseMessage> PutAsync(string baseUrl, string resource, object body, Func<RequestParameters, RequestParameters> configure);

        Task<HttpResponseMessage> DeleteAsync(string baseUrl, string resource, Func<RequestParameters, RequestParameters> configure);

        /// <summary>Saves the file where the configuration's target path says and returns its full path.</summary>
        Task<string> DownloadFileAsync(string baseUrl, string resource, Func<DownloadParameters, DownloadParameters> configure);
    }
}
