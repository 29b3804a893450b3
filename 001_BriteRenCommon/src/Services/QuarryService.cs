/*
 * Fetches quarries and their locations from the REST API using a bearer token from the
 * authentication service. The JSON is deserialized into DTOs with null values ignored and mapped
 * to models through the injected transformers. Only the full quarry list is cached, in _quarry;
 * details and locations are fetched on each call. Each method returns null when no access token is
 * available or the body is blank, passes token failures through, and wraps REST client errors in
 * QuarryServiceException with the HTTP status code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;
using Location = BriteRen.Common.Models.Location;
using Quarry = BriteRen.Common.Models.Quarry;
using Token = BriteRen.Common.Models.Token;

namespace BriteRen.Common.Services
{
    public class QuarryService : IQuarryService
    {
        private readonly IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly ITransformer<QuarryDto, Quarry> _quarryTransformer;
        private readonly ITransformer<LocationDto, Location> _locationTransformer;

        /// <summary>
        /// Only assigned after a successful load, so tokenless or blank-body calls retry next time;
        /// no code in this class resets it.
        /// </summary>
        private ICollection<Quarry> _quarry;

        public QuarryService(IRestClient restClient,
            IAuthenticationService authenticationService,
            ITransformer<QuarryDto, Quarry> quarryTransformer,
            ITransformer<LocationDto, Location> locationTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _quarryTransformer = quarryTransformer;
            _locationTransformer = locationTransformer;
        }

        /// <summary>
        /// Without an access token this returns the current cache, which is null before the first
        /// successful load.
        /// </summary>
        public async Task<ICollection<Quarry>> GetQuarryAsync()
        {
            try
            {
                if (_quarry == null)
                {
                    var token = await _authenticationService.GetTokenAsync();

                    if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                    {
                        var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                            Resources.ServicesResources.QuarryBase,
                            parameters => parameters.WithBearerAuthentication(token.AccessToken));

                        var settings =
                            new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore};

                        var resultJson = await response.Content.ReadAsStringAsync();
                        // A blank body returns null and leaves the cache unset.
                        if (string.IsNullOrWhiteSpace(resultJson))
                        {
                            return null;
                        }

                        var resultDto =
                            JsonConvert.DeserializeObject<CollectionDto<QuarryDto>>(resultJson, settings);
                        // ToList materializes the transformed sequence, so the cache holds a
                        // concrete list.
                        _quarry = _quarryTransformer.Transform(resultDto.Contents).ToList();
                    }
                }

                return _quarry;
            }
            catch (RetrieveTokenException e)
            {
                // Token failures reach the caller with their own exception type.
                throw e;
            }
            catch (RestClientException exception)
            {
                // Keeps the message and HTTP status code of the REST failure for the caller.
                throw new QuarryServiceException(exception.Message, exception.HttpStatusCode);
            }
        }

        /// <summary>
        /// Requests QuarryBase/{quarryId} with the id inserted as given, uncached; it returns null
        /// without a token or with a blank body.
        /// </summary>
        public async Task<Quarry> GetQuarryDetailsAsync(string quarryId)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();

                if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                        $"{Resources.ServicesResources.QuarryBase}/{quarryId}",
                        parameters => parameters.WithBearerAuthentication(token.AccessToken));

                    var settings =
                        new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore};

                    var resultJson = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(resultJson))
                    {
                        return null;
                    }

                    var resultDto =
                        JsonConvert.DeserializeObject<QuarryDto>(resultJson, settings);
                    // A single DTO maps to a single quarry model.
                    return _quarryTransformer.Transform(resultDto);
                }

                return null;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClientException exception)
            {
                throw new QuarryServiceException(exception.Message, exception.HttpStatusCode);
            }
        }
        
        /// <summary>
        /// Requests QuarryBase/{quarryId}/LocationsBase with the resource values substituted; for
        /// id 7 the path is the quarry base, then 7, then the locations base.
        /// </summary>
        public async Task<ICollection<Location>> GetLocationForGiveQuarry(string quarryId)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();

                if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                        $"{Resources.ServicesResources.QuarryBase}/{quarryId}/{Resources.ServicesResources.LocationsBase}",
                        parameters => parameters.WithBearerAuthentication(token.AccessToken));

                    var settings =
                        new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore};

                    var resultJson = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(resultJson))
                    {
                        return null;
                    }

                    var resultDto =
                        JsonConvert.DeserializeObject<CollectionDto<LocationDto>>(resultJson, settings);
                    // The null-conditional returns null if the transformer yields null instead of
                    // a sequence.
                    return _locationTransformer.Transform(resultDto.Contents)?.ToList();
                }

                return null;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClientException exception)
            {
                // Failures are wrapped the same way as in the other two methods, so callers handle
                // one exception type.
                throw new QuarryServiceException(exception.Message, exception.HttpStatusCode);
            }
        }
    }
}
