/*
 * Fetches the advert list from the backend using a bearer token from the authentication service.
 * It deserializes the JSON into a collection DTO and maps each advert DTO into a model through the
 * injected transformer. The token is requested first, and the HTTP call is made only when it
 * carries a non-blank access token.
 */
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace BriteRen.Common.Services
{
    public class AdvertsService : IAdvertService
    {
        private readonly IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly ITransformer<AdvertDto, Advert> _advertTransformer;

        public AdvertsService(IRestClient restClient,
            IAuthenticationService authenticationService,
            ITransformer<AdvertDto, Advert> advertTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _advertTransformer = advertTransformer;
        }

        public async Task<ICollection<Advert>> GetAdvertsAsync()
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var adverts = new List<Advert>();

                // With no token or a blank access token, no request is sent and the empty list is
                // returned, which callers cannot tell apart from a server that has no adverts.
                if (!string.IsNullOrWhiteSpace(token?.AccessToken ?? string.Empty))
                {
                    var response = await _restClient.GetAsync(
                        SharedConfig.Instance.BaseUrl,
                        ServicesResources.Adverts,
                        parameters => parameters.WithBearerAuthentication(token.AccessToken));

                    // Ignoring nulls keeps the DTO's default values where the JSON holds explicit
                    // nulls.
                    var serializerSettings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    };

                    var responseString = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        // An empty body gives null rather than an empty list, so callers must
                        // handle both results.
                        return null;
                    }
                    var advertsDetails = JsonConvert.DeserializeObject<CollectionDto<AdvertDto>>(responseString, serializerSettings);
                    // A missing Contents array keeps the empty list; a transformer that returns
                    // null makes the whole result null.
                    adverts = advertsDetails.Contents != null
                        ? _advertTransformer.Transform(advertsDetails.Contents)?.ToList()
                        : adverts;
                }
                return adverts;
            }
            catch (RetrieveTokenException retrieveTokenException)
            {
                throw retrieveTokenException;
            }
        }
    }
}
