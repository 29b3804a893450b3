/*
 * Wraps a REST backend for shoot events: it reads a user's events, a single event, event images
 * and attended-shoot dates, and posts changes such as new events, cancellation, gun lists, bag
 * size, gun status, notes, images, visibility and feedback. Each network method first awaits a
 * token from the authentication service, then builds a path from SharedConfig's base URL and
 * ServicesResources segments and sends the request with bearer authentication. Write methods
 * return only the HTTP success flag, while read methods deserialize the JSON with nulls ignored
 * and map the DTOs through injected transformers. The synchronous status helpers feed the filter
 * applied to the fetched event list. Most methods rewrap RestClientException as
 * ShootServiceException with the message and HTTP status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using BriteRen.Common.Dto;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;
using RestClient.Standard;

namespace BriteRen.Common.Services
{
	public class ShootService : Interfaces.IShootService
	{
		private readonly IRestClient _restClient;

		private readonly IAuthenticationService _authenticationService;
		private readonly ITransformer<ShootDto, Shoot> _shootTransformer;
		private readonly ITransformer<ArrangeEventDto, ArrangeEvent> _eventTransformer;
		private readonly ITransformer<BagDto, Bag> _bagTransformer;
		private readonly ITransformer<ImageDto, Image> _imageTransformer;
		private readonly ITransformer<Image, ImageDto> _cloudinaryImageTransformer;
		private readonly ITransformer<ShootDateDto, ShootDate> _shootDateTransformer;

		public ShootService(IRestClient restClient,
			IAuthenticationService authenticationService,
			ITransformer<ShootDto, Shoot> shootTransformer,
			ITransformer<ArrangeEventDto, ArrangeEvent> eventTransformer,
			ITransformer<BagDto, Bag> bagTransformer,
			ITransformer<ImageDto, Image> imageTransformer,
			ITransformer<Image, ImageDto> cloudinaryImageTransformer,
			ITransformer<ShootDateDto, ShootDate> shootDateTransformer
		)
		{
			_restClient = restClient;

			_authenticationService = authenticationService;
			_shootTransformer = shootTransformer;
			_eventTransformer = eventTransformer;
			_bagTransformer = bagTransformer;
			_imageTransformer = imageTransformer;
			_cloudinaryImageTransformer = cloudinaryImageTransformer;
			_shootDateTransformer = shootDateTransformer;
		}

		public async System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Shoot>> GetShootEventsAsync()
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				var shoots = new System.Collections.Generic.List<Shoot>();

				// When UserDetails is null the id becomes empty, so the check below returns early
				// instead of building a path with a blank segment.
				var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
				// A missing access token or user id yields an empty list rather than an exception,
				// so callers see "no shoots" without making a request.
				if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
				{
					return shoots;
				}

				// The user id is inserted between UsersBase and EventsBase, and EventsBase follows
				// the id with no added slash.
				var result = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.UsersBase}/{userId}{ServicesResources.EventsBase}", parameters => parameters.WithBearerAuthentication(token.AccessToken));

				var serializerSettings = new JsonSerializerSettings
				{
					NullValueHandling = NullValueHandling.Ignore
				};

				var content = await result.Content.ReadAsStringAsync();

				if (string.IsNullOrWhiteSpace(content))
				{
					return shoots;
				}

				// The event list arrives wrapped in a CollectionDto, and its Contents holds the
				// shoot DTOs.
				var shootsDto = JsonConvert.DeserializeObject<CollectionDto<ShootDto>>(content, serializerSettings);
				// Shoots whose Date is zero or negative are dropped before transformation, so only
				// dated events reach the past-shoot filter.
				shoots = _shootTransformer.Transform(shootsDto.Contents.ToList().Where(shoot => shoot.Date > 0)).ToList();

				return RemoveUnattendedPastShoots(shoots);
			}
			catch(RetrieveTokenException ex)
			{
				// Token failures pass to the caller as RetrieveTokenException and are not wrapped
				// like REST errors.
				throw (ex);
			}
			catch (RestClientException e)
			{
				// REST errors become ShootServiceException, keeping the original message and HTTP
				// status code.
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<Shoot> GetShootFromIdAsync(string shootId)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
				if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
				{
					return null;
				}

				// The event is fetched directly under EventsBase by its id, so this path does not
				// contain the user id, even though that id must be present.
				var result = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.EventsBase}/{shootId}", parameters => parameters.WithBearerAuthentication(token.AccessToken));

				var serializerSettings = new JsonSerializerSettings
				{
					NullValueHandling = NullValueHandling.Ignore
				};

				var content = await result.Content.ReadAsStringAsync();

				if (string.IsNullOrWhiteSpace(content))
				{
					return null;
				}

				// A single event comes back as a bare object, not the collection wrapper used by
				// the event list.
				var shootDto = JsonConvert.DeserializeObject<ShootDto>(content, serializerSettings);
				
				return _shootTransformer.Transform(shootDto);
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> SendShootEventAsync(ArrangeEvent shoot)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();

				// The ArrangeEvent is mapped to its DTO before posting, and only the success flag
				// of the response is returned; its body is not read.
				var shootDto = _eventTransformer.Transform(shoot);
				var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, ServicesResources.EventsBase, shootDto, parameters => parameters.WithBearerAuthentication(token.AccessToken));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> CancelEventAsync(string eventId)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// Here the event id is part of the base resource, and the action segment
				// (EventCancel) is passed as the second argument, so the request goes to the
				// event's own cancel endpoint.
				var resource = $"{SharedConfig.Instance.BaseUrl}{ServicesResources.EventsBase}/{eventId}";

				// An empty anonymous object is sent as the body because the cancel action needs no
				// data.
				var response = await _restClient.PostAsync(resource, ServicesResources.EventCancel, new { }, parameters => parameters.WithBearerAuthentication(token.AccessToken));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> UpdateEventGunsAsync(string eventId, bool addNewGuns, ICollection<string> guns)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// The same endpoint adds or removes guns, and the query parameter "action" selects
				// which, based on addNewGuns.
				var queryParameters = new { action = addNewGuns ? ServicesResources.ActionAddNewGuns : ServicesResources.ActionRemoveGuns };
				var resource = $"{SharedConfig.Instance.BaseUrl}{ServicesResources.EventsBase}/{eventId}";

				// The gun id collection itself is the request body; the action travels in the
				// query string.
				var response = await _restClient.PostAsync(resource, ServicesResources.EventUpdateGuns, guns, parameters => parameters.WithBearerAuthentication(token.AccessToken).WithQueryParameters(queryParameters));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> UpdateRequestedBagSizeAsync(string eventId, Bag bag)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// The transformed bag is nested under a "bag" key rather than sent as the
				// top-level body.
				var bodyJson = new { bag = _bagTransformer.Transform(bag) };
				var resource = $"{SharedConfig.Instance.BaseUrl}{ServicesResources.EventsBase}/{eventId}";

				var response = await _restClient.PostAsync(resource, ServicesResources.EventUpdateBag, bodyJson, parameters => parameters.WithBearerAuthentication(token.AccessToken));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> UpdateGunStatusAsync(string eventId, string gunId, ShootInvitationStatus status)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// The status is sent as its integer enum value, not as its name.
				var bodyJson = new { gun = gunId, status = (int)status };
				var resource = $"{SharedConfig.Instance.BaseUrl}{ServicesResources.EventsBase}/{eventId}";

				var response = await _restClient.PostAsync(resource, ServicesResources.EventUpdateGunStatus, bodyJson, parameters => parameters.WithBearerAuthentication(token.AccessToken));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> UpdateUserNoteAsync(string eventId, Note userNote)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// The body takes the id from the note's Gun and the message text, so userNote.Gun
				// must be set.
				var bodyJson = new { gun = userNote.Gun.Id, note = userNote.Message };
				var resource = $"{SharedConfig.Instance.BaseUrl}{ServicesResources.EventsBase}/{eventId}";
				// Notes are updated with PUT, whereas the other event updates in this class use
				// POST.
				var response = await _restClient.PutAsync(resource, ServicesResources.EventUpdateNotes, bodyJson, parameters => parameters.WithBearerAuthentication(token.AccessToken));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Image>> GetEventImagesAsync(string eventId)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				var images = new System.Collections.Generic.List<Image>();

				var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
				if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
				{
					return images;
				}

				// ImagesBase is joined with its own slash here, unlike the event paths built from
				// EventsBase.
				var result = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.EventsBase}/{eventId}/{ServicesResources.ImagesBase}", parameters => parameters.WithBearerAuthentication(token.AccessToken));

				var serializerSettings = new JsonSerializerSettings
				{
					NullValueHandling = NullValueHandling.Ignore
				};

				var content = await result.Content.ReadAsStringAsync();

				if (string.IsNullOrWhiteSpace(content))
				{
					return images;
				}

				// The images response is a bare JSON array, unlike the event list's CollectionDto
				// wrapper.
				var imagesDto = JsonConvert.DeserializeObject<System.Collections.Generic.List<ImageDto>>(content, serializerSettings);
				var imageList = _imageTransformer.Transform(imagesDto);
				images = imageList.ToList();

				return images;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<string> UploadImageToEventAsync(Image image, string eventId)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// Only the image URL and owner are sent; the server assigns the id read back
				// below.
				var imageDto = new { imageUrl = image.Url, user = image.ImageOwner };

				var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.EventsBase}/{eventId}/{ServicesResources.ImagesBase}", imageDto, parameters => parameters.WithBearerAuthentication(token.AccessToken));
				var content = await response.Content.ReadAsStringAsync();

				// The body is read before the status is checked; a blank body or a non-success
				// status both give an empty string.
				if (string.IsNullOrWhiteSpace(content) || !response.IsSuccessStatusCode)
				{
					return string.Empty;
				}

				// The response is parsed dynamically and only its "id" field is read; a missing id
				// also returns an empty string.
				var contentJson = JsonConvert.DeserializeObject<dynamic>(content);
				string imageId = contentJson?.id;
				return imageId ?? string.Empty;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> UpdateImageHiddenStatusAsync(Image image, bool toggleVisibility)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				// The current user is sent as requestedBy, and the hidden flag is passed on
				// exactly as given.
				var body = new { requestedBy = _authenticationService.UserDetails.UserId, hidden = toggleVisibility };

				var response = await _restClient.PutAsync(SharedConfig.Instance.BaseUrl, $"/{ServicesResources.ImagesBase}/{image.Id}", body, parameters => parameters.WithBearerAuthentication(token.AccessToken));
				return response.IsSuccessStatusCode;

			}
			catch (RetrieveTokenException)
			{   
				// Unlike most methods here, a token failure is reported as false instead of being
				// rethrown.
				return false;
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public async System.Threading.Tasks.Task<bool> DeleteImageFromGalleryAsync(Image image, string eventId)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();

				// Removal goes through the event's image path, so both the event id and the image
				// id are needed.
				var response = await _restClient.DeleteAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.EventsBase}/{eventId}/{ServicesResources.ImagesBase}/{image.Id}", parameters => parameters.WithBearerAuthentication(token.AccessToken));

				return response.IsSuccessStatusCode;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public ShootInvitationStatus GetUserStatusForEvent(Shoot shoot)
		{
			// The current user is matched to a gun by Id == UserId. A user who is not among the
			// guns reads as Declined: not going, and not host.
			var gun = shoot.Guns.FirstOrDefault(item => item.Id == _authenticationService.UserDetails.UserId);

			// Cancelled is checked first, so a cancelled shoot reads as Cancelled even for its
			// organiser.
			if (shoot.Status == ShootStatus.Cancelled)
			{
				return ShootInvitationStatus.Cancelled;
			}

			// An organiser reads as Host whatever status is stored on their gun entry.
			if (gun?.Organiser == true) 
			{
				return ShootInvitationStatus.Host;
			}

			return gun?.Status ?? ShootInvitationStatus.Declined;
		}

		public async System.Threading.Tasks.Task<ICollection<DateTime>> GetShootDatesAsync()
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				var userId = _authenticationService.UserDetails?.UserId ?? string.Empty;
				var shootDates = new List<DateTime>();
				// The same user events endpoint is queried with attendedShootsOnly=true, and the
				// response is read as a plain list of date DTOs.
				var queryParameters = new { attendedShootsOnly = true };

				if (string.IsNullOrWhiteSpace(token?.AccessToken) || string.IsNullOrWhiteSpace(userId))
				{
					return shootDates;
				}

				var result = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, $"{ServicesResources.UsersBase}/{userId}{ServicesResources.EventsBase}", parameters => parameters.WithBearerAuthentication(token.AccessToken).WithQueryParameters(queryParameters));
				var serializerSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
				var content = await result.Content.ReadAsStringAsync();

				if (string.IsNullOrWhiteSpace(content))
				{
					return shootDates;
				}

				var shootDatesDto = JsonConvert.DeserializeObject<List<ShootDateDto>>(content, serializerSettings);
				var parsedDates = _shootDateTransformer.Transform(shootDatesDto);
				// Only the Date of each transformed entry is kept.
				shootDates = parsedDates.Select(item => item.Date).ToList();

				return shootDates;
			}
			catch (RetrieveTokenException ex)
			{
				throw (ex);
			}
			catch (RestClientException e)
			{
				throw new ShootServiceException(e.Message, e.HttpStatusCode);
			}
		}

		public bool HasAttendedShoot(Shoot shoot)
		{
			// A shoot counts as attended when it is not Future and the user is Accepted or Host.
			// For example, a past shoot the user hosted gives true, a present shoot the user
			// accepted gives true, and a past cancelled shoot gives Cancelled and so false.
			return (shoot.TimeStatus != TimeStatus.Future) && (GetUserStatusForEvent(shoot) == ShootInvitationStatus.Accepted || GetUserStatusForEvent(shoot) == ShootInvitationStatus.Host);
		}

		public async System.Threading.Tasks.Task<bool> ChangeGunVisibility(string eventId)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				var body = new
				{
					userId = _authenticationService.UserDetails.UserId
				};

				// The path starts with a slash before EventsBase, and ChangeGunVisibility is
				// appended directly after the event id; the current user id is sent in the body.
				var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, $"/{ServicesResources.EventsBase}/{eventId}{ServicesResources.ChangeGunVisibility}", body, parameters => parameters.WithBearerAuthentication(token.AccessToken));
				return response.IsSuccessStatusCode;
			}
			catch(RetrieveTokenException)
			{
				// As in UpdateImageHiddenStatusAsync, a token failure gives false instead of an
				// exception.
				return false;
			}
			catch(RestClientException ex)
			{
				throw new ShootServiceException(ex.Message, ex.HttpStatusCode);
			}
		}

		/// <summary>
		/// Removes past events user has not attended
		/// </summary>
		private ICollection<Shoot> RemoveUnattendedPastShoots(ICollection<Shoot> shoots)
		{
			var keptShoots = new List<Shoot>();

			foreach (var shoot in shoots)
			{
				// Present and Future shoots are always kept, whatever the user's response to them.
				var isNotPastShoot = (shoot.TimeStatus == TimeStatus.Present || shoot.TimeStatus == TimeStatus.Future);
				var hasAttended = HasAttendedShoot(shoot);

				// Past shoots are kept only when HasAttendedShoot is true. For example, a past
				// shoot the user declined is dropped, while a past shoot the user hosted stays in
				// the list.
				var include = isNotPastShoot || hasAttended;

				if (include)
				{
					keptShoots.Add(shoot);
				}
			}

			return keptShoots;
		}

		public async System.Threading.Tasks.Task<bool> SendFeedbackAsync(string feedbackType, string message)
		{
			try
			{
				var token = await _authenticationService.GetTokenAsync();
				var body = new
				{
					user = _authenticationService.UserDetails.UserId,
					type = feedbackType,
					message
				};

				// Feedback goes to its own top-level resource, with the current user id, the type
				// and the message in the body.
				var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, ServicesResources.Feedback, body, paremeters => paremeters.WithBearerAuthentication(token.AccessToken));
				return response.IsSuccessStatusCode;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

}
