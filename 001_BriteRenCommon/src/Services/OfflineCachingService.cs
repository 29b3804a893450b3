/*
 * Keeps the user's latest shoot and captured images usable offline, and pushes local changes to
 * the server when connectivity returns. The constructor subscribes to InternetConnectionChanged.
 * Gaining a connection runs UploadOfflineChangesAsync, and losing it runs NavigateToCurrentShoot,
 * which offers to open the cached shoot. The shoot is one JSON record in the event database keyed
 * by the user id, which UpdateStoredShootNote, LookForLatestShootAsync and UploadNoteChangesAsync
 * all read or rewrite. Images are JSON rows in the image repository: rows flagged LocalImage are
 * uploaded and re-keyed by the id taken from the uploaded URL, and non-local rows for other shoots
 * are pruned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Newtonsoft.Json;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Offline;

namespace BriteRen.Common.Services {
    public class OfflineCachingService : IOfflineCachingService
    {
        /// <summary>
        /// Image options applied to the item view model in NavigationConfirmedAsync before it opens
        /// the offline shoot: 22 by 22 and rounded.
        /// </summary>
        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions() {Height = 22, Width = 22, Rounded = true};

        /// <summary>
        /// Set while UploadOfflineChangesAsync runs, so a repeated connection-regained event
        /// returns at once instead of starting a second upload in parallel.
        /// </summary>
        private bool _uploadInProgress;
        private readonly IEventDatabaseService _eventDatabaseService;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IShootService _shootService;
        private readonly IDatabaseRepository<ImageData> _imageDatabaseRepository;
        private readonly ICapturePictureService _capturePictureService;
        private readonly IConnectivityService _connectivityService;

        /// <summary>
        /// Not injected: it is resolved from the Mvx container on the first offline event and stays
        /// null until that resolution succeeds.
        /// </summary>
        private IMvxNavigationService _navigationService;

        public OfflineCachingService(
            IAuthenticationService authenticationService,
            IEventDatabaseService eventDatabaseService,
            IUserInteractionService userInteractionService,
            IShootService shootService,
            IDatabaseRepository<ImageData> imagesDatabaseService,
            ICapturePictureService capturePictureService,
            IConnectivityService connectivityService)
        {
            _authenticationService = authenticationService;
            _eventDatabaseService = eventDatabaseService;
            _userInteractionService = userInteractionService;
            _shootService = shootService;
            _imageDatabaseRepository = imagesDatabaseService;
            _capturePictureService = capturePictureService;
            _connectivityService = connectivityService;
            // From here on, every connectivity change triggers either an upload or the offline
            // prompt.
            _connectivityService.InternetConnectionChanged += HandleInternetConnectionChanged;
        }

        /// <summary>
        /// This is async void because it is an event handler, so UploadOfflineChangesAsync catches
        /// its own exceptions rather than letting them reach the raiser.
        /// </summary>
        private async void HandleInternetConnectionChanged(object sender, bool hasInternetConnection)
        {
            if (hasInternetConnection)
            {
                await UploadOfflineChangesAsync();
            }
            else
            {
                NavigateToCurrentShoot();
            }
        }

        /// <summary>
        /// Applies a note edit to the cached shoot and sets NotesUpdatedOffline so the next
        /// reconnect uploads it. It does nothing when no shoot is cached, and it reserializes the
        /// whole shoot under the user id.
        /// </summary>
        public async Task UpdateStoredShootNote(Note note)
        {
            var latestShoot = await LookForLatestShootAsync();
            if (latestShoot != null)
            {
                latestShoot.UpdateUserNote(note);
                latestShoot.NotesUpdatedOffline = true;
                var userId = _authenticationService.UserDetails.UserId;
                var latestShootJson = JsonConvert.SerializeObject(latestShoot);
                await _eventDatabaseService.UpdateAsync(new EventData() {Id = userId, JsonData = latestShootJson});
            }
        }

        private async Task UploadOfflineChangesAsync()
        {
            if (_uploadInProgress)
            {
                return;
            }

            try
            {
                _uploadInProgress = true;
                // The user details may be absent here, for example after logout, so the
                // null-conditional chain ends the upload quietly.
                var userId = _authenticationService?.UserDetails?.UserId;
                if (userId == null)
                {
                    return;
                }

                var latestShoot = await LookForLatestShootAsync();
                // Missing shoot or a cleared flag skips only the note upload; the image steps
                // below still run.
                if (latestShoot?.NotesUpdatedOffline ?? false)
                {
                    // Picks the note whose Gun id equals the user id; if none matches,
                    // UploadNoteChangesAsync receives null and returns.
                    var userNote = latestShoot.Notes.FirstOrDefault(note => note.Gun.Id == userId);
                    await UploadNoteChangesAsync(latestShoot, userNote);
                }

                // Runs even when latestShoot is null; in that case only the pruning inside
                // RemoveCachedImagesForPastShoots is skipped.
                await UploadUnsyncedImages(latestShoot);

                _uploadInProgress = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            finally
            {
                // Clears the flag on every exit path, including the early return for a missing
                // user id and the catch.
                _uploadInProgress = false;
            }
        }

        /// <summary>
        /// Only when the server reports success is the offline flag cleared and the cache
        /// rewritten. On failure or any exception the flag stays set, so a later reconnect sends
        /// the note again.
        /// </summary>
        private async Task UploadNoteChangesAsync(Shoot latestShoot, Note note)
        {
            if (note == null)
            {
                return;
            }

            try
            {
                var success = await _shootService.UpdateUserNoteAsync(latestShoot.Id, note);
                if (success)
                {
                    latestShoot.NotesUpdatedOffline = false;
                    // Written back under the user id, the key LookForLatestShootAsync reads.
                    await _eventDatabaseService.UpdateAsync(new EventData()
                    {
                        Id = _authenticationService.UserDetails.UserId,
                        JsonData = JsonConvert.SerializeObject(latestShoot)
                    });
                }
            }
            catch
            {
                // ignored
            }
        }

        private void NavigateToCurrentShoot()
        {
            // Without a signed-in user there is no cached shoot key, so no prompt is shown.
            if (_authenticationService?.UserDetails?.UserId == null)
            {
                return;
            }

            // TryResolve yields null if the service is not registered yet, and the next offline
            // event then tries again.
            _navigationService = _navigationService ?? (Mvx.TryResolve<IMvxNavigationService>(out var nav) ? nav : null);
            
            // With navigation available but no event database, the code goes straight to the empty
            // offline card; with no navigation service, nothing happens.
            if (_navigationService != null && _eventDatabaseService != null)
            {
                _userInteractionService?.ShowAlert(
                    MessageResources.OfflineMessageTitle,
                    MessageResources.OfflineMessageBody,
                    async () => await NavigationConfirmedAsync(),
                    MessageResources.OfflineMessageButton);
            }
            else
            {
                _navigationService?.Navigate<OfflineEmptyGameCardViewModel>();
            }
        }
        
        /// <summary>
        /// Reads the shoot JSON stored under the user id, or returns null when nothing is stored;
        /// UserDetails must already be set.
        /// </summary>
        private async Task<Models.Shoot> LookForLatestShootAsync()
        {
            var userId = _authenticationService.UserDetails.UserId;
            var latestShootJson = await _eventDatabaseService.FindAsync(userId);
            return latestShootJson != null
               ? JsonConvert.DeserializeObject<Models.Shoot>(latestShootJson)
               : null;
        }

        private async Task<ShootEventItemViewModel> LookForLatestShootItemViewModelAsync()
        {
          var latestShoot = await LookForLatestShootAsync();  
          // Wraps the shoot with Accepted status; the null arguments and the two flags are passed
          // as given.
          return latestShoot != null
              ? new ShootEventItemViewModel(latestShoot, null, null, ShootInvitationStatus.Accepted, false, true)
              : null;
        }

        /// <summary>
        /// Confirm action of the offline alert. It opens UpcomingShootViewModel with LoadOffline
        /// true for the cached shoot, or the empty offline card when nothing is cached.
        /// </summary>
        private async Task NavigationConfirmedAsync()
        {
            var latestShootItemViewModel = await LookForLatestShootItemViewModelAsync();
            if (latestShootItemViewModel != null)
            {
                latestShootItemViewModel.SetSyndicateOptions(SyndicateOptions);
                var parameters = new UpcomingShootViewModel.Parameters
                {
                    NavigatedFromUpload = false,
                    ShootId = latestShootItemViewModel.Shoot.Id,
                    SelectedItemViewModel = latestShootItemViewModel,
                    LoadOffline = true
                };

                await _navigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(parameters);
            }
            else
            {
                await _navigationService.Navigate<OfflineEmptyGameCardViewModel>();
            }
        }

        /// <summary>
        /// Uploads LocalImage rows one by one, then prunes other shoots' images. With retry true it
        /// rereads the rows and makes one more pass with retry false, so there are at most two
        /// passes. Example: with 5 local images where the third upload returns null, the second
        /// pass finds that row still flagged and tries it once more.
        /// </summary>
        private async Task UploadUnsyncedImages(Shoot latestShoot, bool retry = true)
        {
            var imagesToSync = await GetLocalImagesFromDatabase();
            if (imagesToSync == null)
            {
                return;
            }

            for (var i = 0; i < imagesToSync.Count; i++)
            {
                // Checked before each image, so a dropped connection stops the loop and leaves the
                // rest for the next reconnect.
                if (!_connectivityService.HasInternetConnection)
                {
                    break;
                }

                await UploadUnSyncedImage(imagesToSync[i]);
            }

            await RemoveCachedImagesForPastShoots(latestShoot);
            
            if (retry)
            {
                imagesToSync = await GetLocalImagesFromDatabase();
                // Nothing left pending means no second pass.
                if (imagesToSync.IsNullOrEmpty())
                {
                    return;
                }
                
                await UploadUnsyncedImages(latestShoot, false);
            }
        }

        /// <summary>
        /// Each step returns early on a null or blank result, leaving the local row untouched for a
        /// later attempt.
        /// </summary>
        private async Task UploadUnSyncedImage(Image image)
        {
            if (image == null)
            {
                return;
            }

            try
            {
                /* STEP 1 - UPLOAD IT TO CLOUDINARY */
                var uploadedImage = await _capturePictureService.UploadImageAsync(
                    CloudinaryUploadPresets.ShootEvent,
                    image.Url);
                if (uploadedImage == null)
                {
                    return;
                }

                // Kept so that the row handed to DeleteAsync in step 3 carries the same Url as the
                // cached local row.
                var originalUrl = image.Url;
                
                /* STEP 2 - ADD IT ON GAME CARD */
                image.Url = uploadedImage.Url;
                // The game card receives the uploaded URL, since image.Url was replaced just
                // above.
                var uploadResult = await _shootService.UploadImageToEventAsync(image, image.EventId);
                if (string.IsNullOrWhiteSpace(uploadResult))
                {
                    return;
                }
                
                image.Url = originalUrl;

                /* STEP 3 - REMOVE LOCAL IMAGE FROM CACHE */
                var existingImageData = new ImageData()
                {
                    Id = image.Id,
                    ImageJson = JsonConvert.SerializeObject(image)
                };
                await _imageDatabaseRepository.DeleteAsync(existingImageData);

                /* STEP 4 - STORE IMAGE AS CLOUDINARY IMAGE WITH NEW ID */
                image.Url = uploadedImage.Url;
                // The row is now keyed by the id taken from the uploaded URL instead of the local
                // id.
                var uploadedImageId = StringHelper.GetImageIdFromUrl(uploadedImage.Url);
                image.Id = uploadedImageId;
                var imageData = new ImageData()
                {
                    Id = uploadedImageId,
                    ImageJson = JsonConvert.SerializeObject(image)
                };
                
                await _imageDatabaseRepository.InsertAsync(imageData);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Deletes cached rows whose EventId differs from the latest shoot, but only rows not
        /// flagged LocalImage, so pending uploads for other shoots survive. Nothing is deleted
        /// without a latest shoot or with an empty repository.
        /// </summary>
        private async Task RemoveCachedImagesForPastShoots(Shoot latestShoot)
        {
            if (latestShoot == null)
            {
                return;
            }

            var imagesDb = await _imageDatabaseRepository.GetAsync();
            if (imagesDb.IsNullOrEmpty())
            {
                return;
            }

            var imagesToRemove = imagesDb
                .Select(item => JsonConvert.DeserializeObject<Image>(item.ImageJson))
                .Where(image => image.EventId != latestShoot.Id && !image.LocalImage)
                .ToList();

            for (int i = 0; i < imagesToRemove.Count; i++)
            {
                var imageToRemove = new ImageData()
                {
                    Id = imagesToRemove[i].Id,
                    ImageJson = JsonConvert.SerializeObject(imagesToRemove[i])
                };
                await _imageDatabaseRepository.DeleteAsync(imageToRemove);
            }
        }

        /// <summary>
        /// Returns null when the repository returns null; otherwise it returns a possibly empty
        /// list of rows flagged LocalImage.
        /// </summary>
        private async Task<List<Image>> GetLocalImagesFromDatabase()
        {
            var imagesDb = await _imageDatabaseRepository.GetAsync();
            return imagesDb?
                .Select(json => JsonConvert.DeserializeObject<Image>(json.ImageJson))
                .Where(item => item.LocalImage)
                .ToList();
        }
    }
}
