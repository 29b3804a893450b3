// Stand-in for RestClient.Standard's FlurlRestClient: real HTTP handed on to Flurl.Http.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using RestClient.Standard.Http;

namespace RestClient.Standard
{
    public class FlurlRestClient : IRestClient
    {
        public Task<HttpResponseMessage> GetAsync(string baseUrl, string resource, Func<RequestParameters, RequestParameters> configure)
        {
            return SendAsync(baseUrl, resource, Configure(configure), (request, token) => request.GetAsync(token));
        }

        public Task<T> GetAsync<T>(string baseUrl, string resource)
        {
            return SendAsync(baseUrl, resource, new RequestParameters(), (request, token) => request.GetJsonAsync<T>(token));
        }

        public Task<HttpResponseMessage> PostAsync(string baseUrl, string resource, object body, Func<RequestParameters, RequestParameters> configure = null)
        {
            return SendAsync(baseUrl, resource, Configure(configure), (request, token) => request.PostJsonAsync(body, token));
        }

        public Task<HttpResponseMessage> PutAsync(string baseUrl, string resource, object body, Func<RequestParameters, RequestParameters> configure)
        {
            return SendAsync(baseUrl, resource, Configure(configure), (request, token) => request.PutJsonAsync(body, token));
        }

        public Task<HttpResponseMessage> DeleteAsync(string baseUrl, string resource, Func<RequestParameters, RequestParameters> configure)
        {
            return SendAsync(baseUrl, resource, Configure(configure), (request, token) => request.DeleteAsync(token));
        }

        public Task<string> DownloadFileAsync(string baseUrl, string resource, Func<DownloadParameters, DownloadParameters> configure)
        {
            var parameters = configure(new DownloadParameters());
            return SendAsync(baseUrl, resource, parameters,
                (request, token) => request.DownloadFileAsync(parameters.Directory, parameters.FileName, cancellationToken: token));
        }

        private static RequestParameters Configure(Func<RequestParameters, RequestParameters> configure)
        {
            var parameters = new RequestParameters();
            return configure == null ? parameters : configure(parameters);
        }

        private static async Task<T> SendAsync<T>(string baseUrl, string resource, RequestParameters parameters,
            Func<IFlurlRequest, CancellationToken, Task<T>> send)
        {
            // Flurl joins base and resource with exactly one slash; an empty resource leaves the URL as it is.
            var url = new Url(baseUrl);
            if (!string.IsNullOrEmpty(resource))
            {
                url.AppendPathSegment(resource);
            }
            if (parameters.QueryParameters != null)
            {
                url.SetQueryParams(parameters.QueryParameters);
            }

            IFlurlRequest request = new FlurlRequest(url);
            if (parameters.BearerToken != null)
            {
                request = request.WithOAuthBearerToken(parameters.BearerToken);
            }
            if (parameters.TimeoutSeconds.HasValue)
            {
                request = request.WithTimeout(parameters.TimeoutSeconds.Value);
            }

            var cancellationToken = parameters.CancellationToken;
            try
            {
                return await send(request, cancellationToken).ConfigureAwait(false);
            }
            catch (FlurlHttpException ex) when (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(ex.Message, ex, cancellationToken);
            }
            catch (FlurlHttpException ex)
            {
                throw new RestClientException(ex.Message, ex.Call?.HttpStatus ?? default(HttpStatusCode), ex);
            }
        }
    }
}
