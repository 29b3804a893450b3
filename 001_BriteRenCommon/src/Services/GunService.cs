/*
 * Wraps the user-scoped REST endpoints for guns, search, profile updates, invites, in-common
 * details and contacts, and turns the JSON replies into models through the injected transformers.
 * Every public call follows one pattern. It gets a token from the authentication service and reads
 * the user id from its UserDetails. If either is missing it returns an empty or default result;
 * otherwise it sends a bearer-authenticated request to a route built from UsersBase, the user id
 * and a resource suffix. Read calls deserialize the body with null values ignored and transform
 * it, while write calls return only whether the status was successful. RetrieveTokenException
 * passes through unchanged, and RestClientException is rewrapped as GunServiceException with its
 * message and status code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;

namespace BriteRen.Common.Services
{
    /// <summary>
    /// Keeps no per-call state in fields; each method reads the token and the user id afresh on
    /// every call, so a change of signed-in user is picked up on the next request.
    /// </summary>
    public class GunService : IGunService
    {
        private readonly IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// The same gun transformer serves a single item in GetGunUserDetailsAsync and a whole
        /// collection in GetGunsForUserAsync.
        /// </summary>
        private readonly ITransformer<GunDto, Gun> _gunTransformer;
        private readonly ITransformer<SearchResultDto, SearchResult> _searchResultTransformer;
        private readonly ITransformer<InCommonDetailsDto, InCommonDetails> _inCommonTransformer;
        private readonly ITransformer<ContactDto, Contact> _contactTransformer;

        public GunService(IRestClient restClient,
                          IAuthenticationService authenticationService,
                          ITransformer<GunDto, Gun> gunTransformer,
                          ITransformer<SearchResultDto, SearchResult> searchResultTransformer,
                          ITransformer<InCommonDetailsDto, InCommonDetails> inCommonTransformer,
                          ITransformer<ContactDto, Contact> contactsTransformer)
        {
            // No argument is null-checked here, so a missing dependency only surfaces when a
            // method first uses it.
            _restClient = restClient;
            _authenticationService = authenticationService;
            _gunTransformer = gunTransformer;
            _searchResultTransformer = searchResultTransformer;
            _inCommonTransformer = inCommonTransformer;
            _contactTransformer = contactsTransformer;
        }

        public async Task<ICollection<Gun>> GetGunsForUserAsync()
        {
            try
            {
                // The token is awaited before UserDetails is read, and every method in this class
                // uses that same order.
                var token = await _authenticationService.GetTokenAsync();
                var guns = new List<Gun>();
                // A null UserDetails or a null UserId both collapse to an empty string, so the
                // single whitespace check below covers both cases.
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

                // A null token, a null or blank AccessToken, or a blank user id each end the call
                // with an empty list, and no request is sent.
                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return guns;
                }

                // The route is UsersBase, a slash, the user id and the UsersGuns suffix; the
                // bearer header carries the access token read above.
                var response = await _restClient.GetAsync(
                SharedConfig.Instance.BaseUrl,
                $"{ServicesResources.UsersBase}/{userId}{ServicesResources.UsersGuns}",
                (parameters) => parameters.WithBearerAuthentication(token.AccessToken));

                // With nulls ignored, explicit JSON nulls leave the DTO properties at their
                // defaults instead of overwriting them.
                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                // The status code is checked as well. An error body is never parsed as a
                // collection; an empty list is returned for it.
                if (string.IsNullOrWhiteSpace(jsonContent) || !response.IsSuccessStatusCode)
                {
                    return guns;
                }

                // Malformed JSON throws here, and neither handler below catches it, so the parse
                // error reaches the caller unwrapped.
                var result = JsonConvert.DeserializeObject<CollectionDto<GunDto>>(jsonContent, settings);

                if (result != null)
                {
                    // The Contents of the collection envelope are transformed and materialised
                    // into a new list that replaces the empty one.
                    guns = _gunTransformer.Transform(result.Contents).ToList();
                }

                return guns;
            }
            catch (RetrieveTokenException exception)
            {
                // Token failures reach the caller with their own type rather than as
                // GunServiceException.
                throw exception;
            }
            catch (RestClientException ex)
            {
                // The message and HTTP status code of the failed request are carried into
                // GunServiceException.
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        /// <summary>
        /// Returns the id from the response Message, or an empty string when there is no token, no
        /// user id, no body or an error status, so an error body's Message is never taken for an id.
        /// </summary>
        public async Task<string> AddGunAsync(string contactEmail, string contactPhoneNumber, string customMessage)
        {
            try
            {
                var gunId = string.Empty;
                var token = await _authenticationService.GetTokenAsync();
                // The contact details and the message travel in one body whose property names are
                // email, phoneNumber and message.
                var addGunRequest = new
                {
                    email = contactEmail,
                    phoneNumber = contactPhoneNumber,
                    message = customMessage
                };
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return gunId;
                }

                var response = await _restClient.PutAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}{ServicesResources.UsersAddGun}",
                                                          addGunRequest,
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken));

                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrWhiteSpace(jsonContent) || !response.IsSuccessStatusCode)
                {
                    return gunId;
                }

                var result = JsonConvert.DeserializeObject<MessageResponseDto>(jsonContent, settings);

                if (result != null)
                {
                    // The Message field is taken as the new gun id as it stands, so a reply
                    // without a Message gives null rather than an empty string.
                    gunId = result.Message;
                }

                return gunId;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        public async Task<bool> RemoveGunAsync(string gunId)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return false;
                }

                // The anonymous object takes its single property name, gunId, from the parameter.
                var removeGunRequest = new { gunId };
                var response = await _restClient.PutAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}{ServicesResources.UsersRemoveGun}",
                                                          removeGunRequest,
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken));

                // The response body is never read; any status from 200 to 299 counts as removed,
                // and anything else gives false.
                return response.IsSuccessStatusCode;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        public async Task<SearchResult> SearchFor(string query)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                // The search text goes out as a query-string parameter named q, not in the route
                // or the body.
                var queryParameters = new { q = query };
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
                // A new, empty SearchResult is the fallback when the token, the user id or the
                // body is missing.
                var result = new SearchResult();

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return result;
                }

                var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}{ServicesResources.UsersSearch}",
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken)
                                                                                  .WithQueryParameters(queryParameters));

                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrWhiteSpace(jsonContent))
                {
                    return result;
                }

                // The whole body maps onto one SearchResultDto, which the transformer turns into
                // the returned model.
                var searchResultDto = JsonConvert.DeserializeObject<SearchResultDto>(jsonContent, settings);

                if (searchResultDto != null)
                {
                    result = _searchResultTransformer.Transform(searchResultDto);
                }

                return result;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        public async Task<Gun> GetGunUserDetailsAsync()
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
                // Starts as null, so unlike the other reads this method returns null, not an empty
                // object, when there is no token, user id or body; callers must check for it.
                Gun gun = null;

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return gun;
                }

                // The route is the user's own resource with no suffix, which is the same path that
                // UpdateUserAsync writes to.
                var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}",
                                                          (parameters) => parameters.WithBearerAuthentication(token.AccessToken));

                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrWhiteSpace(jsonContent))
                {
                    return gun;
                }

                var result = JsonConvert.DeserializeObject<GunDto>(jsonContent, settings);

                if (result != null)
                {
                    gun = _gunTransformer.Transform(result);
                }

                return gun;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        public async Task<bool> UpdateUserDetailsAsync(string firstName, string lastName)
        {
            // Anonymous-type projection names the properties after the parameters, so the body
            // holds firstName and lastName and nothing else.
            var requestBody = new
            {
                firstName,
                lastName
            };

            return await UpdateUserAsync(requestBody);
        }

        public async Task<bool> UpdateUserAvatarAsync(string avatar)
        {
            // Only avatar is sent, so no other user field is part of this update.
            var requestBody = new
            {
                avatar
            };

            return await UpdateUserAsync(requestBody);
        }

        public async Task<bool> UpdateUserGunLicenceAsync(string gunLicence)
        {
            var requestBody = new
            {
                gunLicence
            };

            return await UpdateUserAsync(requestBody);
        }

        public async Task<bool> UpdatePhoneNumberAsync(string phoneNumber)
        {
            var requestBody = new
            {
                phoneNumber
            };

            return await UpdateUserAsync(requestBody);
        }

        /// <summary>
        /// Shared by the four update methods. It PUTs whatever object it is given to the user
        /// resource and reports only success or failure. When the token or the user id is missing
        /// it returns false without sending a request.
        /// </summary>
        private async Task<bool> UpdateUserAsync(object json)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return false;
                }

                var response = await _restClient.PutAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}",
                                                          json,
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken));

                return response.IsSuccessStatusCode;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        /// <summary>
        /// Accept and reject differ only in the route suffix passed to the shared helper; the
        /// helper has no handlers of its own, so this try block is what maps its exceptions.
        /// </summary>
        public async Task<bool> AcceptGunInviteAsync(string notificationId, string gunId)
        {
            try
            {
                return await AccectRejectGunInviteAsync(notificationId, gunId, ServicesResources.AcceptGun);
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        public async Task<bool> RejectGunInviteAsync(string notificationId, string gunId)
        {
            try
            {
                return await AccectRejectGunInviteAsync(notificationId, gunId, ServicesResources.RejectGun);
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        /// <summary>
        /// Exceptions raised inside propagate through the awaiting caller's handlers. The gun id is
        /// sent under the property name gun, next to notificationId.
        /// </summary>
        private async Task<bool> AccectRejectGunInviteAsync(string notificationId, string gunId, string inviteOption)
        {
            var token = await _authenticationService.GetTokenAsync();
            var acceptGunInviteRequest = new
            {
                gun = gunId,
                notificationId
            };
            var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

            if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
            {
                return false;
            }

            // The route suffix is the inviteOption argument, which is AcceptGun or RejectGun
            // depending on the caller.
            var response = await _restClient.PutAsync(SharedConfig.Instance.BaseUrl,
                                                      $"{ServicesResources.UsersBase}/{userId}{inviteOption}",
                                                      acceptGunInviteRequest,
                                                      parameters => parameters.WithBearerAuthentication(token.AccessToken));

            return response.IsSuccessStatusCode;
        }

        public async Task<InCommonDetails> CheckDetailsInCommonAsync(string gunId)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                // The gun id is passed as a query parameter, not in the route or a body.
                var queryParameters = new { gunId };
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
                // A default InCommonDetails is returned from the early exits when the token, the
                // user id or the body is missing, so none of those paths yields null.
                var inCommonDetails = new InCommonDetails();

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return inCommonDetails;
                }

                var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}{ServicesResources.InCommonDetails}",
                                                          parameters => parameters.WithBearerAuthentication(token.AccessToken)
                                                                                  .WithQueryParameters(queryParameters));

                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrWhiteSpace(jsonContent))
                {
                    return inCommonDetails;
                }

                var inCommonDetailsDto = JsonConvert.DeserializeObject<InCommonDetailsDto>(jsonContent, settings);

                if (inCommonDetailsDto != null)
                {
                    inCommonDetails = _inCommonTransformer.Transform(inCommonDetailsDto);
                }

                return inCommonDetails;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
        }

        /// <summary>
        /// Sends the phone's contacts to the server and returns the ones it reports back as app
        /// users. Unlike the other methods, it swallows unexpected failures.
        /// </summary>
        public async Task<ICollection<Contact>> GetUserContactsAsync(ICollection<Contact> phoneContacts)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var contacts = new List<Contact>();
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;

                if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
                {
                    return contacts;
                }

                // Each phone contact is reduced to one identifier: its email when that has
                // non-whitespace text, otherwise its phone number, which may itself be null or
                // empty. A contact whose Email is a single space sends its phone number instead.
                // The order of the array matches the input.
                var requestBody = phoneContacts.Select(contact =>
                    !string.IsNullOrWhiteSpace(contact.Email) ? contact.Email : contact.PhoneNumber).ToArray();

                // This is a POST whose body is the identifier array; only the reply body is used
                // below.
                var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl,
                                                          $"{ServicesResources.UsersBase}/{userId}{ServicesResources.UserContacts}",
                                                          requestBody,
                                                          (parameters) => parameters.WithBearerAuthentication(token.AccessToken));

                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                var jsonContent = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrWhiteSpace(jsonContent))
                {
                    return contacts;
                }

                // The body is read as a bare JSON array of contacts, not the Contents envelope
                // used for guns.
                var contactsDto = JsonConvert.DeserializeObject<ICollection<ContactDto>>(jsonContent, settings);

                // The transformer is only called when IsNullOrEmpty reports false; otherwise the
                // empty list stands.
                if (!contactsDto.IsNullOrEmpty())
                {
                    contacts = _contactTransformer.Transform(contactsDto).ToList();
                }

                return contacts;
            }
            catch (RetrieveTokenException exception)
            {
                throw exception;
            }
            catch (RestClientException ex)
            {
                throw new GunServiceException(ex.Message, ex.HttpStatusCode);
            }
            catch (Exception)
            {
                // Any other failure gives an empty list instead of an exception, including a null
                // phoneContacts collection (which makes Select throw) or malformed JSON.
                return new List<Contact>();
            }
        }
    }
}
