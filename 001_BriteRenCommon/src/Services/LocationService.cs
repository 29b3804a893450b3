/*
 * Fetches locations, their images and single location records from the backend API, posts location
 * recommendations, and looks up postcodes through a separate postcode service. Each backend call
 * first gets a token from the authentication service and skips the request when there is no access
 * token. Otherwise it sends that token as bearer authentication against the shared base URL and
 * deserializes the JSON body with null values ignored. The resulting DTOs then go to the injected
 * transformers. Token failures are rethrown as they are, and REST client failures become a
 * LocationServiceException carrying the HTTP status. The postcode methods use no token and swallow
 * REST client failures, falling back to default coordinates or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using RestClient.Standard.Http;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Exceptions.Base;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;

namespace BriteRen.Common.Services
{
    public class LocationService : ILocationService
    {
        private readonly RestClient.Standard.IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// The location transformer handles both a collection of DTOs in the list call and a single
        /// DTO in the by-id call.
        /// </summary>
        private readonly ITransformer<LocationDto, Location> _locationTransformer;
        private readonly ITransformer<ImageDto, Image> _imageTransformer;

        public LocationService(
            RestClient.Standard.IRestClient restClient,
            IAuthenticationService authenticationService,
            ITransformer<LocationDto, Location> locationTransformer,
            ITransformer<ImageDto, Image> imageTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _locationTransformer = locationTransformer;
            _imageTransformer = imageTransformer;
        }

        /// <summary>
        /// limit and offset page the request; quarry, query and distance are filters, and position
        /// supplies the centre point. Returns an empty list when there is no token, the body is
        /// blank or the response has no Contents.
        /// </summary>
        public async Task<ICollection<Location>> GetLocationsAsync(int limit = 10, int offset = 0, string[] quarry = null, int distance = 250, Position position = null, string query = null)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                // Every request sends regular_view=true and status=live alongside the caller's
                // values. A non-positive distance is sent as 1, so 0 or -5 becomes 1 while 250
                // stays 250. A null position sends longitude and latitude of 0.
                var queryParameters = new
                {
                    limit,
                    offset,
                    quarry,
                    regular_view = true,
                    status = "live",
                    query,
                    distance = distance <= 0 ? 1 : distance,
                    longitude = position?.Longitude ?? 0d,
                    latitude = position?.Latitude ?? 0d
                };

                // Starting with an empty list makes the no-token and blank-body exits return an
                // empty collection rather than null.
                var locations = new List<Location>();
                if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, ServicesResources.LocationsBase, parameters => parameters.WithBearerAuthentication(token.AccessToken).WithQueryParameters(queryParameters));
                    // NullValueHandling.Ignore skips JSON nulls while deserializing, so those DTO
                    // properties keep their default or initialised values.
                    var jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                    var responseString = await response.Content.ReadAsStringAsync();
                    // A blank body is returned as the empty list before deserializing, since an
                    // empty string would not give a collection whose Contents could be read.
                    if (string.IsNullOrWhiteSpace(responseString))
                        return locations;

                    var locationDtoCollection = JsonConvert.DeserializeObject<CollectionDto<LocationDto>>(responseString, jsonSettings);
                    // With no Contents array the empty list is kept; otherwise the transformed
                    // items replace it.
                    locations = locationDtoCollection.Contents != null ? _locationTransformer.Transform(locationDtoCollection.Contents)?.ToList() : locations;
                }

                return locations;
            }
            catch (RetrieveTokenException e)
            {
                // Token failures reach the caller as the same RetrieveTokenException, not wrapped
                // in a location error.
                throw e;
            }
            catch (RestClient.Standard.RestClientException e)
            {
                // The REST client's message and HTTP status code are carried into a
                // LocationServiceException; other exception types, such as JSON errors, propagate
                // unchanged.
                throw new LocationServiceException(e.Message, e.HttpStatusCode);
            }
        }

        /// <summary>
        /// Unlike GetLocationsAsync, this returns null rather than an empty list when there is no
        /// token or the body is blank, so callers must check for null.
        /// </summary>
        public async Task<ICollection<Image>> GetLocationImagesAsync(string locationId)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    // The path joins LocationsBase, the location id and ImagesBase with slashes.
                    var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.LocationsBase}/{locationId}/{ServicesResources.ImagesBase}", parameters => parameters.WithBearerAuthentication(token.AccessToken));
                    var jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                    string responseString = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(responseString))
                        return null;

                    var locationImageDto = JsonConvert.DeserializeObject<CollectionDto<ImageDto>>(responseString, jsonSettings);
                    return _imageTransformer.Transform(locationImageDto.Contents)?.ToList();
                }

                return null;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClient.Standard.RestClientException e)
            {
                throw new LocationServiceException(e.Message, e.HttpStatusCode);
            }
        }

        /// <summary>
        /// The body is deserialized as a single LocationDto, not a collection wrapper. The result
        /// is null when there is no token or the body is blank.
        /// </summary>
        public async Task<Location> GetLocationByIdAsync(string locationId)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.LocationsBase}/{locationId}", parameters => parameters.WithBearerAuthentication(token.AccessToken));

                    var jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                    string responseString = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(responseString))
                        return null;

                    LocationDto locationDto = JsonConvert.DeserializeObject<LocationDto>(responseString, jsonSettings);
                    return _locationTransformer.Transform(locationDto);
                }

                return null;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClient.Standard.RestClientException e)
            {
                throw new LocationServiceException(e.Message, e.HttpStatusCode);
            }
        }

        /// <summary>
        /// Returns false without sending anything when no access token is available; otherwise the
        /// result is the response's IsSuccessStatusCode.
        /// </summary>
        public async Task<bool> RecommendLocationAsync(string locationId, ICollection<string> gunEmails, string message)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                if (string.IsNullOrWhiteSpace(token?.AccessToken))
                    return false;

                // gunEmails becomes the users array, message the content, and the signed-in user's
                // id the senderId. gunEmails must not be null, because ToArray runs on it here.
                var body = new
                {
                    users = gunEmails.ToArray(),
                    content = message,
                    senderId = _authenticationService.UserDetails.UserId
                };

                // No slash is inserted between the location id and RecommendLocation, unlike the
                // other location paths.
                var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.LocationsBase}/{locationId}{ServicesResources.RecommendLocation}", body, parameters => parameters.WithBearerAuthentication(token.AccessToken));
                return response.IsSuccessStatusCode;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClient.Standard.RestClientException e)
            {
                throw new LocationServiceException(e.Message, e.HttpStatusCode);
            }
        }

        /// <summary>
        /// Calls the postcode service directly with no token, using the postcode as the path under
        /// PostcodesApi.
        /// </summary>
        public async Task<Coordinates> GetLocationFromPostcode(string postcode)
        {
            // Starting at null lets a swallowed REST client failure fall through to the default
            // coordinates below.
            PostcodeResponseWrapper response = null;

            try
            {
                response = await _restClient.GetAsync<PostcodeResponseWrapper>(ServicesResources.PostcodesApi, postcode);
            }
            catch (RestClient.Standard.RestClientException)
            {
                // ignored
            }

            // A lookup counts as found only when its result carries a postcode. Otherwise,
            // including after a failed request, the configured default coordinates are returned,
            // so this never returns null.
            if (response?.Result?.Postcode != null)
                return new Coordinates(response.Result.Latitude, response.Result.Longitude);

            return new Coordinates(SharedConfig.Instance.DefaultCoordinates.Latitude, SharedConfig.Instance.DefaultCoordinates.Longitude);
        }

        /// <summary>
        /// Uses the postcode service's validate path; a REST client failure counts as an invalid
        /// postcode.
        /// </summary>
        public async Task<bool> ValidatePostcode(string postcode)
        {
            try
            {
                var response = await _restClient.GetAsync<PostcodeValidator>(ServicesResources.PostcodesApi, $"{postcode}{ServicesResources.PostcodesApiValidate}");
                return response.Result;
            }
            catch (RestClient.Standard.RestClientException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the creation time of the most recent location. With no token or a blank body it
        /// returns the current local time instead.
        /// </summary>
        public async Task<DateTime> GetLatestUpdateTime()
        {
            try
            {
                Token token = await _authenticationService.GetTokenAsync();
                if (!string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    HttpResponseMessage response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.LocationsBase}/mostRecent", parameters => parameters.WithBearerAuthentication(token.AccessToken));
                    var jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                    string responseString = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(responseString))
                        return DateTime.Now;

                    LatestLocationTimeDto latestLocationTimeDto = JsonConvert.DeserializeObject<LatestLocationTimeDto>(responseString, jsonSettings);
                    // DateCreated is a Unix timestamp, converted through the
                    // UnixTimeStampToDateTime helper.
                    return latestLocationTimeDto.DateCreated.UnixTimeStampToDateTime();
                }

                return DateTime.Now;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClient.Standard.RestClientException e)
            {
                throw new LocationServiceException(e.Message, e.HttpStatusCode);
            }
        }
    }
}
