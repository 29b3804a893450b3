/*
 * Fetches the signed-in user's notifications from the backend and posts a set of notification ids
 * back to mark them read. Both calls take a token and the user id from the authentication service
 * and return early, without a request, when either is blank. REST client failures are wrapped in
 * ShootServiceException and token failures are rethrown. Any other exception is swallowed,
 * yielding an empty list or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestClient.Standard.Http;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Exceptions.Base;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;

namespace BriteRen.Common.Services
{
    public class NotificationService : INotificationService
    {
        private RestClient.Standard.IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly ITransformer<NotificationDto, Notification> _notificationTransformer;

        public NotificationService(RestClient.Standard.IRestClient restClient, IAuthenticationService authenticationService, ITransformer<NotificationDto, Notification> notificationTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _notificationTransformer = notificationTransformer;
        }

        /// <summary>
        /// The return differs by path: an empty list for a missing token or user, null for a blank
        /// body, and the transformed list on success. A new empty list is returned for any other
        /// unexpected exception, such as malformed JSON.
        /// </summary>
        public async Task<List<Notification>> GetNotificationsAsync()
        {
            List<Notification> notifications = new List<Notification>();
            try
	        {
	            Token token = await _authenticationService.GetTokenAsync();
                // A null UserDetails is mapped to an empty string, so the check below treats it as
                // a missing user.
                var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
	            if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
	                return notifications;

	            HttpResponseMessage response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.UsersBase}/{userId}{ServicesResources.Notifications}", parameters => parameters.WithBearerAuthentication(token.AccessToken));
	            var jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
	            string responseString = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrWhiteSpace(responseString))
	                return null;

	            var notificationDtos = JsonConvert.DeserializeObject<CollectionDto<NotificationDto>>(responseString, jsonSettings);
	            // If Transform returns null, ToList throws and the general handler below turns
	            // that into an empty list.
	            notifications = _notificationTransformer.Transform(notificationDtos.Contents).ToList();

	            return notifications;
            }
            catch (RetrieveTokenException e)
            {
                throw e;
            }
            catch (RestClient.Standard.RestClientException e)
            {
                throw new ShootServiceException(e.Message, e.HttpStatusCode);
            }
            catch (Exception e)
            {
                // The two specific handlers come first, so only exceptions other than token and
                // REST client failures reach this one.
                return new List<Notification>();
            }
        }

        public async Task<bool> MarkNotificationsAsReadAsync(ICollection<string> notificationIds)
        {
            try
	        {
	            Token token = await _authenticationService.GetTokenAsync();
	            var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
	            // ToArray runs before the token check, so a null notificationIds throws here and
	            // the general handler returns false.
	            string[] notificationIdArray = notificationIds.ToArray();
	            if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
	                return false;

	            // The id array is posted as the body to the same user notifications path that
	            // GetNotificationsAsync reads.
	            HttpResponseMessage response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.UsersBase}/{userId}{ServicesResources.Notifications}", notificationIdArray, parameters => parameters.WithBearerAuthentication(token.AccessToken));
	            string responseString = await response.Content.ReadAsStringAsync();

	            return response.IsSuccessStatusCode;
	        }
	        catch (RetrieveTokenException e)
	        {
	            throw e;
	        }
	        catch (RestClient.Standard.RestClientException e)
	        {
	            throw new ShootServiceException(e.Message, e.HttpStatusCode);
	        }
	        catch (Exception e)
	        {
	            return false;
	        }
        }
    }
}
