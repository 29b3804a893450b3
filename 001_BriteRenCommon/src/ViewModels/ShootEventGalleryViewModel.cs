/*
 * Drives the gallery screen for one shoot event. When online it loads the event's images from the
 * server, and when offline it loads them from the local image database. It then splits them into
 * visible and per-user hidden sets, and lets the user add a photo from the camera or the phone
 * gallery. Each image is held twice, as a thumbnail copy in CollectionOfImages and a full-size
 * copy in LargeImageCollection, and every add, remove, show or hide changes both lists in the same
 * order, so they stay aligned by position. Picking a photo opens the event dropdown menu, whose
 * upload action calls back into UploadClicked; that path uploads to Cloudinary, links the result
 * to the event and caches it, or only caches it locally when offline. While the view is shown,
 * each connectivity change triggers a full reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class ShootEventGalleryViewModel : BaseViewModel<ShootEventGalleryViewModel.Parameters>
    {
        #region Services

        private readonly ICapturePictureService _capturePictureService;
        private readonly IShootService _shootService;
        private readonly IGunService _gunService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IConnectivityService _connectivityService;
        private readonly IDatabaseRepository<ImageData> _imagesDatabaseService;
        private readonly IDownloadService _downloadService;
        #endregion

        #region Fields

        /// <summary>
        /// Replaced on each online upload after the previous source is cancelled; CloseDropdown
        /// cancels the current one, which makes the Cloudinary upload return null.
        /// </summary>
        private CancellationTokenSource _uploadImageCancellationTokenSource;
        /// <summary>
        /// Mirrors EventDropdownMenuVM.IsUploading; both are set true when an online upload starts
        /// and cleared when it ends or yields no image id.
        /// </summary>
        public bool IsUploading = false;
        /// <summary>
        /// Guns handed to the preview screen; after a successful remote load the current user's own
        /// gun is appended last.
        /// </summary>
        private List<Gun> _listOfGuns;
        /// <summary>
        /// Working list whose Image objects SortImages rewrites in place to thumbnail URLs, so it
        /// must not share objects with _unSortedLargeImages.
        /// </summary>
        private List<Image> _listOfImages;
        private string _imageToUpload;
        private bool _isLoadingData;
        private bool _navigatedFromUpload;
        private Shoot _selectedShoot;
        /// <summary>
        /// Hidden images split off by SortImages, kept so ShowHiddenImages can append them without
        /// a reload; _largeHiddenImages holds the matching full-size copies.
        /// </summary>
        private List<Image> _hiddenImages;
        private List<Image> _largeHiddenImages;
        /// <summary>
        /// Full-size copy of the loaded list, taken before URLs are rewritten; it is also the
        /// fallback source when a remote load fails.
        /// </summary>
        private List<Image> _unSortedLargeImages;
        /// <summary>
        /// Invoked from LoadData's finally block, so it fires after every load that gets past the
        /// re-entry guard, failed ones included.
        /// </summary>
        public Action StoppedLoading;

        #endregion

        #region Public Properties

        public bool IsLoadingData
        {
            get => _isLoadingData;
            set
            {
                SetProperty(ref _isLoadingData, value);
                // IsGalleryEmpty depends on the loading flag, so its binding is refreshed whenever
                // loading starts or stops.
                RaisePropertyChanged(() => IsGalleryEmpty);
            }
        }

        /// <summary>
        /// Used as the event key for server calls and new uploads; falls back to string.Empty when
        /// Prepare received no shoot.
        /// </summary>
        private string EventId => _selectedShoot?.Id ?? string.Empty;

        /// <summary>
        /// When true, LoadData re-appends hidden images after each reload, so the toggle survives
        /// reloads.
        /// </summary>
        public bool IsHiddenImagesShown { get; set; }

        public event EventHandler OnDropDownOpen;
        public event EventHandler OnDropDownClose;
        public event EventHandler OnDataLoading;
        #endregion

        #region Public ViewModel Interactions

        private MvxObservableCollection<Image> _collectionOfImages;

        public MvxObservableCollection<Image> CollectionOfImages
        {
            get => _collectionOfImages;
            set
            {
                SetProperty(ref _collectionOfImages, value);
                // Replacing the collection, as LoadData does, refreshes the empty-state binding
                // too.
                RaisePropertyChanged(() => IsGalleryEmpty);
            }
        }

        private List<Image> _LargeImageCollection;

        public List<Image> LargeImageCollection
        {
            get => _LargeImageCollection;
            // Full-size images in the same order as CollectionOfImages; the preview screen gets
            // this list with a position taken from CollectionOfImages.
            set => SetProperty(ref _LargeImageCollection, value);
        }

        private EventDropdownMenuViewModel _eventDropdownMenuVM;

        public EventDropdownMenuViewModel EventDropdownMenuVM
        {
            get => _eventDropdownMenuVM;
            set => SetProperty(ref _eventDropdownMenuVM, value);
        }
        #endregion

        #region PublicProperties

        /// <summary>
        /// Gate against overlapping photo picks in AddImageAsync.
        /// </summary>
        public bool CanAddImage = true;

        /// <summary>
        /// Makes ViewAppeared load only on the first appearance; later reloads come from
        /// connectivity changes or preview results.
        /// </summary>
        public bool FirstLoad = true;

        /// <summary>
        /// Gallery thumbnails are requested at 188 by 188 pixels; user avatars at 88 by 88,
        /// rounded.
        /// </summary>
        public CloudinaryOptions GalleryImageOptions { get; } = new CloudinaryOptions() { Height = 188, Width = 188 };
        public CloudinaryOptions UserAvatarImageOptions { get; } = new CloudinaryOptions() { Height = 88, Width = 88, Rounded = true };

        public bool IsConnectedToInternet
        {
            get => _isConnectedtoInternet;
            set => SetProperty(ref _isConnectedtoInternet, value);
        }

        /// <summary>
        /// Computed on each read, so the setters and list changes in this class raise its change
        /// notification by hand.
        /// </summary>
        public bool IsGalleryEmpty => ValidateGalleryEmptiness();

        #endregion

        #region Commands

        public MvxAsyncCommand<Image> OpenPreviewCommand =>
            new MvxAsyncCommand<Image>(OpenPreview);

        public IMvxAsyncCommand AddImageFromGalleryCommand =>
            new MvxAsyncCommand(() => AddImageAsync(true));

        public IMvxCommand CloseDropdownCommand =>
            new MvxCommand(CloseDropdown);

        public IMvxAsyncCommand TakePhotoCommand =>
            new MvxAsyncCommand(() => AddImageAsync(false));

        public IMvxCommand ShowHideHiddenImagesCommand => new MvxCommand(ToggleHiddenImages);

        #endregion

        private bool _isConnectedtoInternet = true;

        public ShootEventGalleryViewModel(IAuthenticationService authenticationService,
            IGunService gunService,
            IShootService shootService,
            ICapturePictureService capturePictureService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IConnectivityService connectivityService,
            IDatabaseRepository<ImageData> imagesDatabaseService,
            IDownloadService downloadService
        ) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _capturePictureService = capturePictureService;
            _shootService = shootService;
            _gunService = gunService;
            _authenticationService = authenticationService;
            _connectivityService = connectivityService;
            _imagesDatabaseService = imagesDatabaseService;
            _downloadService = downloadService;

            EventDropdownMenuVM = new EventDropdownMenuViewModel(navigationService, userInteractionService,
                pushNotificationService, platformService, AnalyticsService);

            // The dropdown's upload action is routed back here, so pressing upload there runs
            // UploadClicked for the path stored by AddImageAsync.
            EventDropdownMenuVM.UploadDelegate = async () => { await UploadClicked(); };
        }

        /// <summary>
        /// A null parameter leaves the earlier values untouched.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _navigatedFromUpload = parameter.NavigatedFromUpload;
                _selectedShoot = parameter.SelectedShoot;
            }
        }

        /// <summary>
        /// Connectivity is read fresh on each appearance and the handler is attached;
        /// ViewDisappearing detaches it, so each appearance adds one subscription. LoadData is
        /// started without being awaited.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
            if (FirstLoad)
            {
                FirstLoad = false;
                LoadData();
            }
        }

        public override void ViewDisappearing()
        {
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;
            base.ViewDisappearing();
        }

        /// <summary>
        /// Coming from the upload flow, back navigation opens the upcoming-shoot screen for this
        /// shoot, with a freshly built item view model and NavigatedFromUpload set, instead of the
        /// default back step.
        /// </summary>
        public override async Task OnGoBackAsync()
        {
            if (_navigatedFromUpload)
            {
                ShootEventItemViewModel shootToMap =
                    new ShootEventItemViewModel(_selectedShoot, null, null, _shootService.GetUserStatusForEvent(_selectedShoot), false, true);

                UpcomingShootViewModel.Parameters param = new UpcomingShootViewModel.Parameters
                {
                    SelectedItemViewModel = shootToMap,
                    ShootId = _selectedShoot.Id,
                    NavigatedFromUpload = true
                };

                await NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(param);
            }
            else
            {
                await base.OnGoBackAsync();
            }
        }

        /// <summary>
        /// Reloads the whole gallery: fetches data from the remote or offline source, rebuilds both
        /// visible lists and both hidden lists from scratch, then re-applies the hidden-images
        /// toggle.
        /// </summary>
        public async Task LoadData()
        {
            // A call made while a load is running returns at once, so connectivity changes during
            // a load don't start a parallel one.
            if (IsLoadingData)
            {
                return;
            }

            OnDataLoading?.Invoke(this, EventArgs.Empty);
            IsLoadingData = true;
            try
            {
                if (IsConnectedToInternet)
                {
                    await LoadRemoteDataAsync();
                }
                else
                {
                    await LoadOffline();
                }

                // New instances replace the old lists, so bindings see one property change rather
                // than item-by-item removals; SortImages needs all four lists to exist.
                CollectionOfImages = new MvxObservableCollection<Image>();
                LargeImageCollection = new List<Image>();
                _hiddenImages = new List<Image>();
                _largeHiddenImages = new List<Image>();

                SortImages();

                if (IsHiddenImagesShown)
                {
                    ShowHiddenImages();
                }
            }
            catch (RetrieveTokenException ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "LoadData RetrieveTokenException"}
                };
                // Token failures are logged and passed on to the caller.
                AnalyticsService.TrackError(ex, properties);
                throw ex;
            }
            catch (RestClientException ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "LoadData RestClientException"}
                };
                // REST failures are only logged; the load ends without an error reaching the
                // caller.
                AnalyticsService.TrackError(ex, properties);
            }
            finally
            {
                // Runs on success and failure alike, so the loading flag never stays set.
                IsLoadingData = false;
                StoppedLoading?.Invoke();
            }
        }


        private async Task OpenPreview(Image selectedImage)
        {
            // The loop keeps the last matching position and stays at 0 when the image isn't found;
            // because both lists share their order, this position points at the same image in
            // LargeImageCollection.
            int imageIndex = 0;
            for (int i = 0; i < _collectionOfImages.Count; i++)
            {
                if (selectedImage.Id == _collectionOfImages[i].Id)
                {
                    imageIndex = i;
                }
            }

            AnalyticsService.TrackEvent("ShootEventGallery",
                new Dictionary<string, string> {{"Navigation", "Navigates to Shoot Event Gallery Preview screen"}});
            // Waits for the preview screen to close and return its result.
            Image removedImage = await NavigationService
                .Navigate<ShootEventGalleryPreviewViewModel, ShootEventGalleryPreviewViewModel.Parameters, Image>(
                    new ShootEventGalleryPreviewViewModel.Parameters
                    {
                        GunsInformation = _listOfGuns, Images = LargeImageCollection, SelectedItem = selectedImage,
                        ImagePosition = imageIndex, EventId = EventId
                    });

            // The preview returns the image the user removed, which is then dropped from both
            // lists by its Id, as each list holds its own copy. Any other return triggers a full
            // reload, picking up changes such as hide or unhide.
            if (removedImage != null)
            {
                CollectionOfImages.Remove(CollectionOfImages.FirstOrDefault(image => image.Id == removedImage.Id));
                LargeImageCollection.RemoveAll(image => image.Id == removedImage.Id);
                RaisePropertyChanged(() => IsGalleryEmpty);
            }
            else
            {
                await LoadData();
            }
        }

        private void SortImages()
        {
            // Each image lands either in the visible collection or in the hidden list, depending
            // on the current user's hidden state.
            foreach (Image image in _listOfImages)
            {
                // Rewritten in place to a 188-pixel Cloudinary thumbnail with a bundled fallback
                // image.
                image.Url = CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(image.Url, "res:empty.png",
                    GalleryImageOptions);

                if (CheckForHidden(image))
                {
                    _hiddenImages.Add(image);
                }
                else
                {
                    CollectionOfImages.Add(image);
                    RaisePropertyChanged(() => IsGalleryEmpty);
                }
            }

            // The full-size copies pass the same hidden test without URL rewriting, giving
            // LargeImageCollection the same images in the same order as CollectionOfImages.
            foreach (Image largeImage in _unSortedLargeImages)
            {
                if (CheckForHidden(largeImage))
                {
                    _largeHiddenImages.Add(largeImage);
                }
                else
                {
                    LargeImageCollection.Add(largeImage);
                }
            }
        }


        /// <summary>
        /// Hidden is per user: an image is hidden only when one of its states has the signed-in
        /// user's id as GunId and Hidden set. With states gun A hidden and gun B visible, the image
        /// is hidden for user A and shown for user B.
        /// </summary>
        private bool CheckForHidden(Image image)
        {
            return image.ImageStates.Any(imageState =>
                imageState.GunId == _authenticationService.UserDetails.UserId && imageState.Hidden);
        }

        /// <summary>
        /// Flips the flag and adds or strips hidden images in place, without a reload.
        /// </summary>
        private void ToggleHiddenImages()
        {
            if (IsHiddenImagesShown)
            {
                IsHiddenImagesShown = false;
                HideHiddenImages();
            }
            else
            {
                IsHiddenImagesShown = true;
                ShowHiddenImages();
            }
        }

        /// <summary>
        /// Hidden images are appended after the visible ones in both lists, so the two lists stay
        /// aligned by position.
        /// </summary>
        private void ShowHiddenImages()
        {
            foreach (Image hiddenImage in _hiddenImages)
            {
                CollectionOfImages.Add(hiddenImage);
            }

            foreach (Image hiddenImage in _largeHiddenImages)
            {
                LargeImageCollection.Add(hiddenImage);
            }

            RaisePropertyChanged(() => IsGalleryEmpty);
        }

        /// <summary>
        /// Hidden status is re-checked on the live items instead of using _hiddenImages, so
        /// everything ShowHiddenImages added is removed by the same rule.
        /// </summary>
        private void HideHiddenImages()
        {
            for (int count = 0; count < CollectionOfImages.Count; count++)
            {
                if (CheckForHidden(CollectionOfImages[count]))
                {
                    CollectionOfImages.Remove(CollectionOfImages[count]);
                    //So that when theres more than one hidden image in a row, it doesnt skip one.
                    count--;
                }
            }

            for (int count = 0; count < LargeImageCollection.Count; count++)
            {
                if (CheckForHidden(LargeImageCollection[count]))
                {
                    LargeImageCollection.Remove(LargeImageCollection[count]);
                    count--;
                }
            }

            RaisePropertyChanged(() => IsGalleryEmpty);
        }

        /// <summary>
        /// Lets the user pick a gallery photo or take a new one, stores its local path and opens
        /// the dropdown; the upload itself waits for the dropdown's upload action.
        /// </summary>
        private async Task AddImageAsync(bool fromGallery)
        {
            if (!CanAddImage)
            {
                return;
            }

            // Cleared before the picker opens; this method sets it back to true only when no
            // usable path comes back.
            CanAddImage = false;
            try
            {
                if (fromGallery)
                {
                    _imageToUpload = await _capturePictureService.SelectPhotoFromPhoneGallery();
                }
                else
                {
                    _imageToUpload = await _capturePictureService.TakePhotoFromPhoneCamera();
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "AddImageAsync RestClientException"}
                };
                // Picker failures are logged and swallowed; the path check below decides whether
                // to go on.
                AnalyticsService.TrackError(ex, properties);
                Console.WriteLine(ex);
            }

            // A cancelled pick gives no path, so the method ends and re-enables adding.
            if (string.IsNullOrWhiteSpace(_imageToUpload))
            {
                CanAddImage = true;
                return;
            }

            // The dropdown gets the path to show, and OnDropDownOpen asks the view to display it.
            EventDropdownMenuVM.ImagePath = _imageToUpload;
            if (_imageToUpload != null)
            {
                OnDropDownOpen?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Has three outcomes: with no path it shows an error; offline, it stores the image only in
        /// the local database; online, it uploads to Cloudinary and then links the image to the
        /// event.
        /// </summary>
        private async Task UploadClicked()
        {
            if (string.IsNullOrWhiteSpace(_imageToUpload))
            {
                UserInteractionService.ShowAlert(MessageResources.FailedToUploadImage,
                    MessageResources.FailedToUploadImageMessage);
                OnDropDownClose?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (!IsConnectedToInternet)
            {
                // Offline images get a random Guid id and keep the local file path as Url; the
                // same object goes into both lists, because no thumbnail rewrite is applied.
                Image image = await AddImageInDB(_imageToUpload);
                OnDropDownClose?.Invoke(this, EventArgs.Empty);
                CollectionOfImages.Insert(0, image);
                LargeImageCollection.Insert(0, image);
                RaisePropertyChanged(() => IsGalleryEmpty);

                return;
            }

            // Both uploading flags stay set until an image id comes back or the upload ends
            // without one.
            EventDropdownMenuVM.IsUploading = true;
            IsUploading = true;

            // Any earlier upload still running is cancelled so only the latest can finish;
            // CloseDropdown cancels through this same source.
            _uploadImageCancellationTokenSource?.Cancel();
            _uploadImageCancellationTokenSource = new CancellationTokenSource();
            // UploadImageToCloudinary returns null after a cancel or a handled error; the image
            // is then not sent to the event service.
            Image shootImage = await UploadImageToCloudinary();
            string imageId = shootImage == null ? null : await ConnectImageToEvent(shootImage);

            // With no image or no id from the event service, the image is not stored; the
            // dropdown closes and the uploading flags are cleared.
            if (imageId == null)
            {
                OnDropDownClose?.Invoke(this, EventArgs.Empty);
                EventDropdownMenuVM.IsUploading = false;
                IsUploading = false;
                return;
            }

            // The id from the event service replaces the one derived from the Cloudinary URL
            // before the image is cached and shown.
            shootImage.Id = imageId;

            // Cached before the URL rewrite, so the database keeps the full-size Url.
            await AddImageInDB(shootImage, imageId);

            // The large list gets its own copy, which keeps the full-size URL.
            Image largeImage = new List<Image> { shootImage }.Clone()[0];
            // Only the thumbnail copy gets the 188-pixel URL, matching what SortImages does for
            // loaded images.
            shootImage.Url =
                CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(shootImage.Url, "res:empty.png", GalleryImageOptions);
            OnDropDownClose?.Invoke(this, EventArgs.Empty);

            EventDropdownMenuVM.IsUploading = false;
            IsUploading = false;

            // New uploads go to the front of both lists, so the lists stay aligned by position.
            CollectionOfImages.Insert(0, shootImage);
            LargeImageCollection.Insert(0, largeImage);
            RaisePropertyChanged(() => IsGalleryEmpty);

            EventDropdownMenuVM.IsUploading = false;
            IsUploading = false;

        }

        /// <summary>
        /// Uploads the picked file with the shoot-event preset and the current token, then wraps
        /// the returned URL in a new Image owned by the current user for this event, with no
        /// states. Cancellation, token and REST failures return null, the last two after an alert;
        /// other exceptions reach the caller.
        /// </summary>
        private async Task<Image> UploadImageToCloudinary()
        {
            Image shootImage = null;
            try
            {
                AnalyticsService.TrackEvent("ShootEventGallery",
                    new Dictionary<string, string> {{"Data", "Uploads new image to cloudinary"}});
                CloudinaryImage cloudinaryImage = await _capturePictureService.UploadImageAsync(CloudinaryUploadPresets.ShootEvent,
                    _imageToUpload, false, _uploadImageCancellationTokenSource.Token);

                if (cloudinaryImage == null)
                {
                    return null;
                }

                // The id here is derived from the Cloudinary URL; UploadClicked later replaces it
                // with the event service's id.
                shootImage = new Image(StringHelper.GetImageIdFromUrl(cloudinaryImage.Url), cloudinaryImage.Url,
                    _authenticationService.UserDetails.UserId, new List<ImageState>(),
                    string.Empty, EventId);
            }
            catch (OperationCanceledException)
            {
                // No worries! Task was cancelled intentionally by user cancellation
            }
            catch (RetrieveTokenException ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "UploadClicked RetrieveTokenException"}
                };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(MessageResources.FailedToUploadImage,
                    MessageResources.FailedToUploadImageMessage);
            }
            catch (RestClientException ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "UploadClicked RestClientException"}
                };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(MessageResources.FailedToUploadImage,
                    MessageResources.FailedToUploadImageMessage);
            }

            return shootImage;
        }

        /// <summary>
        /// Registers the uploaded image with the event and returns the id the service assigns; a
        /// ShootServiceException shows an alert and yields null.
        /// </summary>
        private async Task<string> ConnectImageToEvent(Image image)
        {
            AnalyticsService.TrackEvent("ShootEventGallery",
                new Dictionary<string, string> {{"Data", "Uploads new image to shoot event"}});
            string cloudId = null;
            try
            {
                cloudId = await _shootService.UploadImageToEventAsync(image, EventId);
            }
            catch (ShootServiceException ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "UploadClicked ShootServiceException"}
                };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(MessageResources.FailedToUploadImage,
                    MessageResources.FailedToUploadImageMessage);
            }

            // Blank ids are turned into null, so UploadClicked needs a single null check.
            return string.IsNullOrWhiteSpace(cloudId) ? null : cloudId;
        }


        /// <summary>
        /// Caches an uploaded image as JSON, keyed by what StringHelper.GetImageIdFromUrl returns
        /// for the service id.
        /// </summary>
        private async Task AddImageInDB(Image image, string id)
        {
            ImageData data = new ImageData
            {
                Id = StringHelper.GetImageIdFromUrl(id),
                ImageJson = JsonConvert.SerializeObject(image)
            };

            await _imagesDatabaseService.InsertAsync(data);
        }

        /// <summary>
        /// Builds and caches an offline image with a random Guid id, the local path as Url, the
        /// uploader's first and last name joined by a space, and the selected shoot as its event.
        /// The database row uses the same id as the image.
        /// </summary>
        private async Task<Image> AddImageInDB(string url)
        {
            Image imageToSave = new Image(Guid.NewGuid().ToString(), url,
                _authenticationService.UserDetails.UserId,
                new List<ImageState>(),
                $"{_authenticationService.UserDetails.UserFirstName} {_authenticationService.UserDetails.UserLastName}");
            imageToSave.EventId = _selectedShoot.Id;
            string json = JsonConvert.SerializeObject(imageToSave);

            await _imagesDatabaseService.InsertAsync(new ImageData {Id = imageToSave.Id, ImageJson = json});
            return imageToSave;
        }

        /// <summary>
        /// Offline load: every cached row is deserialized, only this shoot's images are kept, and
        /// images sharing a CloudinaryId are reduced to the first one.
        /// </summary>
        private async Task LoadOffline()
        {
            List<ImageData> datas = await _imagesDatabaseService.GetAsync();
            _listOfImages = new List<Image>();
            List<string> jsonsToDeserialize = datas.Select(item => item.ImageJson).ToList();
            List<Image> cachedImages = DeserializeAllImages(jsonsToDeserialize).Where(item => item.EventId == _selectedShoot.Id).ToList();
            cachedImages = cachedImages.DistinctBy(image => image.CloudinaryId).ToList();

            cachedImages.RemoveAll(image => _listOfImages.Select(i => i.Id).Contains(image.Id));
            cachedImages.RemoveAll(image => image.EventId != _selectedShoot.Id);
            cachedImages.RemoveAll(image => _listOfImages.Select(i => i.CloudinaryId).Contains(image.CloudinaryId));
            _listOfImages = cachedImages;

            // Full-size copy taken before SortImages rewrites URLs.
            _unSortedLargeImages = _listOfImages.Clone();
        }


        /// <summary>
        /// A failure in any of the three calls is logged and the method returns early.
        /// _listOfImages is then set back to a copy of the previous full-size list (empty if
        /// nothing was loaded yet), so SortImages rewrites each URL once.
        /// </summary>
        private async Task LoadRemoteDataAsync()
        {
            Gun userGun;
            ICollection<Image> images;
            ICollection<Gun> guns;
            try
            {
                // The three calls run one after another, so a failure in any of them skips the
                // rest.
                userGun = await _gunService.GetGunUserDetailsAsync();
                images = await _shootService.GetEventImagesAsync(EventId);
                guns = await _gunService.GetGunsForUserAsync();
            }
            catch (Exception ex)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"ShootEventGallery", "LoadRemoteDataAsync Exception"}
                };
                AnalyticsService.TrackError(ex, properties);
                Console.WriteLine(ex.Message);
                _unSortedLargeImages = _unSortedLargeImages ?? new List<Image>();
                _listOfImages = _unSortedLargeImages.Clone();
                return;
            }

            // Null results become empty lists, so later steps can enumerate them.
            _listOfGuns = guns != null ? guns.ToList() : new List<Gun>();
            _listOfImages = images?.ToList() ?? new List<Image>();

            // Saves new server images to the database and merges cached images the server did not
            // return into _listOfImages.
            await CacheImages();

            // The large list is a separate copy of the Image objects, so SortImages can rewrite
            // thumbnail URLs in _listOfImages.
            _unSortedLargeImages = _listOfImages.Clone();

            // The user's own gun is added to the guns list after its avatar URL is rewritten to an
            // 88-pixel rounded image.
            if (userGun != null)
            {
                userGun.SetAvatar(
                    CloudinaryHelper.ToCloudinaryUrl(userGun.Avatar, UserAvatarImageOptions));
                _listOfGuns.Add(userGun);
            }
        }

        /// <summary>
        /// Deserializes each cached row; for images marked LocalImage, the Url is replaced with the
        /// platform's media path for the stored FileName.
        /// </summary>
        private List<Image> DeserializeAllImages(List<string> jsonsToDeserialize)
        {
            List<Image> images = new List<Image>();
            foreach (string jsonToDeserialize in jsonsToDeserialize)
            {
                Image deserializedImage = JsonConvert.DeserializeObject<Image>(jsonToDeserialize);
                if (deserializedImage.LocalImage)
                {
                    deserializedImage.Url =
                        PlatformService.GetMediaPathFromMedia(deserializedImage.FileName);
                }

                images.Add(deserializedImage);
            }

            return images;
        }

        /// <summary>
        /// Each connectivity change updates the flag and reloads from the matching source; LoadData
        /// ignores the call while a load is running.
        /// </summary>
        private async void ConnectionChanged(object sender, bool isConnected)
        {
            IsConnectedToInternet = isConnected;
            await LoadData();
        }

        /// <summary>
        /// Runs after a successful remote fetch. It saves server images missing from the database,
        /// downloads the files of cached non-local images, and appends to _listOfImages the cached
        /// images of this shoot that the server did not return.
        /// </summary>
        private async Task CacheImages()
        {
            List<string> jsonsToDeserialize = (await _imagesDatabaseService.GetAsync()).Select(item => item.ImageJson)
                .ToList();
            // There is nothing to save or merge when both the database and the server list are
            // empty.
            if (jsonsToDeserialize.Count == 0 && _listOfImages.Count == 0)
            {
                return;
            }
            
            List<Image> cachedImages = new List<Image>();
            cachedImages = DeserializeAllImages(jsonsToDeserialize);

            //everything thats not in cachedImages i.e everything thats not in the db
            List<Image> unCachedImages = _listOfImages.Where(image =>
                cachedImages.All(cachedImage => cachedImage.Id != image.Id)).ToList();

            //add everything not in the db, to the db. so the db gets cached
            if (unCachedImages.Any())
            {
                // Images with no EventId are tagged with the selected shoot before being
                // serialized, so filtering by event finds them later.
                foreach (Image imageToAdd in unCachedImages)
                {
                    if (string.IsNullOrWhiteSpace(imageToAdd.EventId))
                    {
                        imageToAdd.EventId = _selectedShoot.Id;
                    }
                }

                // Selects the same images as unCachedImages, now serialized with their event id.
                List<ImageData> imagesToCache = _listOfImages.Where(imageToCache => cachedImages.All(imageInCache => imageInCache.Id != imageToCache.Id))
                    .Select(item => new ImageData {Id = item.Id, ImageJson = JsonConvert.SerializeObject(item)})
                    .ToList();
                
                await _imagesDatabaseService.InsertAllAsync(imagesToCache);
                cachedImages.AddRange(unCachedImages);

                try
                {
                    // Downloads run in parallel for every non-local cached image, not only the new
                    // ones, each saved under its FileName in the pictures directory; a failure is
                    // logged and doesn't stop the load.
                    await Task.WhenAll(cachedImages.Where(image => !image.LocalImage).Select(i =>
                        _downloadService.DownloadFileAsync(i.Url, PlatformService.PicturesDirectory, i.FileName)));
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> properties = new Dictionary<string, string>
                    {
                        {"ShootEventGallery", "CacheImages Exception"}
                    };
                    AnalyticsService.TrackError(ex, properties);
                    Console.WriteLine(ex.Message);
                }
            }

            // Example: the server returns r1 and r2, and the database holds r1, an offline image
            // g1 for this shoot and x1 for another shoot. r2 is saved; the filters then drop r1
            // and r2 by id and x1 by event. If g1's CloudinaryId matches no server image, g1 is
            // appended after r1 and r2.
            cachedImages = cachedImages.DistinctBy(image => image.CloudinaryId).ToList();
            cachedImages.RemoveAll(image => _listOfImages.Select(i => i.Id).Contains(image.Id));
            cachedImages.RemoveAll(image => image.EventId != _selectedShoot.Id);
            cachedImages.RemoveAll(image => _listOfImages.Select(i => i.CloudinaryId).Contains(image.CloudinaryId));

            _listOfImages.AddRange(cachedImages);
        }

        /// <summary>
        /// Cancelling the token makes a running Cloudinary upload return null, so UploadClicked
        /// stops before linking or caching the image.
        /// </summary>
        private void CloseDropdown()
        {
            _uploadImageCancellationTokenSource?.Cancel();
            OnDropDownClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// While loading, the gallery never reports empty; otherwise it is empty when the
        /// collection is missing or has no items.
        /// </summary>
        private bool ValidateGalleryEmptiness()
        {
            if (IsLoadingData)
            {
                return false;
            }

            return CollectionOfImages == null || CollectionOfImages?.Count == 0;
        }

        /// <summary>
        /// Navigation input read in Prepare: the shoot to show and whether back navigation goes to
        /// the upcoming-shoot screen.
        /// </summary>
        public class Parameters
        {
            public bool NavigatedFromUpload { get; set; }

            public Shoot SelectedShoot { get; set; }
        }
    }
}
