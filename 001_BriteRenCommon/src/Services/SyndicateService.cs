/*
 * Makes the syndicate REST calls: listing the user's syndicates, creating one, and adding or
 * removing a gun. Each call first gets an access token from the authentication service and sends
 * it as a bearer header against SharedConfig's base URL. The syndicate transformer maps DTOs that
 * come back, and the gun-invite transformer maps invites that go out. Add and remove share one PUT
 * helper that differs only by the path suffix.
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
    /// <summary>
    /// Syndicate REST calls. Like the other services, a missing token or user id gives an empty or
    /// false result, and RestClientException becomes SyndicateServiceException.
    /// </summary>
    public class SyndicateService : ISyndicateService
    {
        private readonly IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly ITransformer<SyndicateDto, Syndicate> _syndicateTransformer;
        private readonly ITransformer<GunInviteDto, GunInvite> _gunInviteTransformer;

        public SyndicateService(IRestClient restClient,
                                IAuthenticationService authenticationService,
                                ITransformer<SyndicateDto, Syndicate> syndicateTransformer,
                                ITransformer<GunInviteDto, GunInvite> gunInviteTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _syndicateTransformer = syndicateTransformer;
            _gunInviteTransformer = gunInviteTransformer;
        }

        public async Task<ICollection<Syndicate>> GetSyndicatesAsync()
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var syndicates = new List<Syndicate>();
                // Missing user details or a missing user id become an empty string, which the
                // guard below treats as no user.
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return syndicates;
                }

                // The path puts the user id between the users base and the syndicates base, for
                // example user u1 gives {UsersBase}/u1{SyndicatesBase}.
                var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}{ServicesResources.SyndicatesBase}",
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken));

                // Null JSON values are skipped, so DTO members keep their defaults instead of
                // being set to null.
                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                // The body is read before the status is checked; an empty body and a failure
                // status both give the empty list, not an exception.
                if (string.IsNullOrWhiteSpace(jsonContent) || !response.IsSuccessStatusCode)
                {
                    return syndicates;
                }

                var result = JsonConvert.DeserializeObject<CollectionDto<SyndicateDto>>(jsonContent, settings);

                // A response without a Contents collection also yields the empty list.
                if (result?.Contents != null)
                {
                    syndicates = _syndicateTransformer.Transform(result.Contents).ToList();
                }

                return syndicates;
            }
            catch (RetrieveTokenException exception)
            {
                // Token failures reach the caller as RetrieveTokenException and are not wrapped in
                // the service exception.
                throw exception;
            }
            catch (RestClientException ex)
            {
                // Only RestClientException is wrapped, keeping its message and HTTP status; any
                // other exception, such as a JSON parse failure, passes through unchanged.
                throw new SyndicateServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        /// <summary>
        /// The guns go as sent; the creator is expected among them with Organiser set.
        /// </summary>
        public async Task<bool> CreateNewSyndicateAsync(string syndicateChatUrl, List<GunInvite> gunInvites, string customMessage)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();

                // Only the token is checked here; the chat URL and the message are sent even when
                // null or empty.
                if (string.IsNullOrWhiteSpace(token?.AccessToken))
                {
                    return false;
                }

                // The anonymous members chatUrl, guns and customMessage become the JSON field
                // names of the request body.
                var newSyndicateRequest = new
                {
                    chatUrl = syndicateChatUrl,
                    guns = _gunInviteTransformer.Transform(gunInvites ?? new List<GunInvite>()).ToList(),
                    customMessage
                };

                var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl,
                                                           ServicesResources.SyndicatesBase,
                                                           newSyndicateRequest,
                                                           parameters => parameters.WithBearerAuthentication(token.AccessToken));

                // Success is judged by the status code alone; the response body is not read.
                return response.IsSuccessStatusCode;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new SyndicateServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        /// <summary>
        /// Adds the gun with a PUT to the syndicate path that ends in the add-gun suffix.
        /// </summary>
        public Task<bool> AddToSyndicate(string gun, string syndicateId)
        {
            return UpdateSyndicateGunAsync(gun, syndicateId, ServicesResources.UsersAddGun);
        }

        /// <summary>
        /// The caller passes the gun's e-mail here, not its id.
        /// </summary>
        public Task<bool> RemoveFromSyndicate(string gun, string syndicateId)
        {
            return UpdateSyndicateGunAsync(gun, syndicateId, ServicesResources.UsersRemoveGun);
        }

        private async Task<bool> UpdateSyndicateGunAsync(string gun, string syndicateId, string action)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();

                // A missing token or syndicate id returns false without sending a request; the gun
                // value itself is not checked.
                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(syndicateId))
                {
                    return false;
                }

                // The member name gun becomes the JSON field name.
                var response = await _restClient.PutAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.SyndicatesBase}/{syndicateId}{action}",
                                                          new { gun },
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken));

                return response.IsSuccessStatusCode;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new SyndicateServiceException(ex.Message, ex.HttpStatusCode);
            }
        }
    }
}
