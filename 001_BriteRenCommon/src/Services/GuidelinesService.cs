/*
 * Fetches the guidelines list from the backend for the signed-in user. It takes an access token,
 * sends a GET with bearer authentication, reads the JSON body as a collection DTO, and maps its
 * contents to Guidelines models. An empty list is returned when the request can't be made or the
 * body is empty. REST failures become a GuidelinesServiceException with the status code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;

namespace BriteRen.Common.Services
{
    public class GuidelinesService : IGuidelinesService
    {
        private readonly IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly ITransformer<GuidelinesDto, Guidelines> _guidelinesTransformer;

        public GuidelinesService(IRestClient restClient, IAuthenticationService authenticationService, ITransformer<GuidelinesDto, Guidelines> guidelinesTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _guidelinesTransformer = guidelinesTransformer;
        }

        public async Task<ICollection<Guidelines>> GetGuidelinesAsync()
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var guidelines = new List<Guidelines>();
                
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
                // A missing token or user ID returns the empty list without a request; the user ID
                // is only checked here and not sent.
                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return guidelines;
                }

                var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.Guidelines}", parameters =>
                {
                    return parameters.WithBearerAuthentication(token.AccessToken);
                });

                // Null JSON values are skipped, so the DTO keeps its defaults for those fields.
                var jsonSerializerSettings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                };

                var guidelinesJson = await response.Content.ReadAsStringAsync();
                // An empty or whitespace body gives an empty list instead of a deserialization
                // attempt.
                if (string.IsNullOrWhiteSpace(guidelinesJson))
                {
                    return guidelines;
                }

                var guidelinesList = JsonConvert.DeserializeObject<CollectionDto<GuidelinesDto>>(guidelinesJson, jsonSerializerSettings);
                // If the JSON deserializes to null, the empty list created above is returned.
                if (guidelinesList != null)
                {
                    guidelines = _guidelinesTransformer.Transform(guidelinesList.Contents).ToList();
                }

                return guidelines;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClientException e)
            {
                // The REST client error's message and HTTP status code are carried over into the
                // service exception.
                throw new GuidelinesServiceException(e.Message, e.HttpStatusCode);
            }
        }
    }
}
