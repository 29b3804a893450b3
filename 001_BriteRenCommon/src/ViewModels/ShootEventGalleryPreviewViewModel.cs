/*
 * Backs a screen that previews one photo from an event gallery and lets the current user delete
 * it, hide or unhide it, or upload a new photo to the same event. Prepare stores the navigation
 * input. ViewAppearing then fills in the uploader details and wraps each image model in an item
 * view model. The connectivity flag is kept current only while the view is shown. Menu actions
 * reach the view as a label-to-action dictionary through OnOptionsClicked, and GetImageOptions
 * decides which entry applies to the user. Uploads start from the dropdown menu view model, whose
 * UploadDelegate calls back into UploadImage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using RestClient.Standard;
using BriteRen.Common.Enum;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Shoots;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// The second type argument matches the Image that DeleteSelectedImage passes to
    /// NavigationService.Close, so a deletion hands the removed image back to the caller.
    /// </summary>
    public class ShootEventGalleryPreviewViewModel :
            BaseViewModel<ShootEventGalleryPreviewViewModel.Parameters, Image>
    {
        /// <summary>
        /// Signature shared by the parameterless events below.
        /// </summary>
        public delegate void EmptyDelagete();

        /// <summary>
        /// Raised by the UpdateIndex command. ViewAppearing attaches UpdateImageInfo to it so the
        /// uploader name and avatar are refreshed.
        /// </summary>
        public event EmptyDelagete OnSelectedIndexChanged;

        /// <summary>
        /// Raised by OpenOptionsCommand with a freshly built OptionsArg.
        /// </summary>
        public event EventHandler<OptionsMenuEventArguments> OnOptionsClicked;

        /// <summary>
        /// Raised by TakeAndSendImageMessage once a photo path has been handed to the dropdown view
        /// model.
        /// </summary>
        public event EmptyDelagete OnDropDownOpen;

        /// <summary>
        /// Raised by CloseDropdownCommand and after UploadImage succeeds.
        /// </summary>
        public event EmptyDelagete OnDropDownClose;

        private readonly ICapturePictureService _capturePictureService;

        private readonly IShootService _shootService;

        private readonly IAuthenticationService _authenticationService;

        private readonly IConnectivityService _connectivityService;

        private readonly IDatabaseRepository<ImageData> _imageDatabaseRepository;

        /// <summary>
        /// Starts as true until ViewAppeared reads the real state from the connectivity service.
        /// </summary>
        private bool _isConnectedToInternet = true;

        private string _eventId;

        /// <summary>
        /// Set only by TakeAndSendImageMessage, and read by UploadImage as the file to send.
        /// </summary>
        private string _imageToUpload;

        /// <summary>
        /// Raw models kept from Prepare; ViewAppearing turns them into ListOfImages.
        /// </summary>
        private List<Image> _listOfImageModels;

        private ShootEventGalleryLargeItemViewModel _selectedImage;

        private List<Gun> _listofGuns;

        private MvxObservableCollection<ShootEventGalleryLargeItemViewModel> _listOfImages;

        private EventDropdownMenuViewModel _eventDropdownMenuVM;


        /// <summary>
        /// ImageUrl is derived from this value, so the setter also raises a change for it.
        /// </summary>
        public ShootEventGalleryLargeItemViewModel SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                SetProperty(ref _selectedImage, value);
                RaisePropertyChanged(() => ImageUrl);
            }
        }

        public List<Gun> ListOfGuns
        {
            get { return _listofGuns; }
            set { SetProperty(ref _listofGuns, value); }
        }

        /// <summary>
        /// Built anew on each read, so every options tap gets a fresh dictionary.
        /// </summary>
        private OptionsMenuEventArguments OptionsArg => new OptionsMenuEventArguments(OptionsDictionary,
            StringResources.GalleryUpload);

        /// <summary>
        /// Maps each menu label to its action. The hide and unhide entries are async lambdas stored
        /// as Action, so the caller gets control back at the first await inside ToogleImage.
        /// </summary>
        private Dictionary<string, Action> OptionsDictionary => new Dictionary<string, Action>
        {
            { StringResources.DeleteThisPhoto, DeleteImage },
            { StringResources.HideImage, async () => await ToogleImage(true) },
            { StringResources.UnhideImage, async () => await ToogleImage(false) }
        };

        public MvxObservableCollection<ShootEventGalleryLargeItemViewModel> ListOfImages
        {
            get { return _listOfImages; }
            set { SetProperty(ref _listOfImages, value); }
        }

        public EventDropdownMenuViewModel EventDropdownMenuVM
        {
            get
            {
                return _eventDropdownMenuVM;
            }
            set
            {
                SetProperty(ref _eventDropdownMenuVM, value);
            }
        }

        public bool IsConnectedToInternet
        {
            get
            {
                return _isConnectedToInternet;
            }
            set
            {
                SetProperty(ref _isConnectedToInternet, value);
            }
        }

        /// <summary>
        /// Falls back to the bundled placeholder when the URL is blank. It reads SelectedImage, so
        /// Prepare must already have set it.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(SelectedImage.Image.Url))
                    return SelectedImage.Image.Url;
                return "res:empty_profile.png";
            }
        }

        public string UploaderImage { get; set; }

        public string UploaderName { get; set; }

        /// <summary>
        /// Comes from Parameters.ImagePosition. DeleteSelectedImage removes the entry at this index
        /// from ListOfImages, so it must match the shown image's position there.
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Each command property builds a new command object on every read.
        /// </summary>
        public IMvxCommand UpdateIndex
            => new MvxCommand(() => OnSelectedIndexChanged?.Invoke());

        public IMvxCommand OpenOptionsCommand
           => new MvxCommand(() => OnOptionsClicked?.Invoke(this, OptionsArg));

        public IMvxAsyncCommand UploadCommand
           => new MvxAsyncCommand(UploadImage);

        public IMvxCommand CloseDropdownCommand
            => new MvxCommand(() => OnDropDownClose?.Invoke());

        /// <summary>
        /// A single circle crop, handed to the image loader so the uploader avatar renders round.
        /// </summary>
        public List<ITransformation> Transformations
            => new List<ITransformation>
                {
                    new CircleTransformation()
                };

        public ShootEventGalleryPreviewViewModel(IAuthenticationService authenticationService,
                                                 IShootService shootService,
                                                 ICapturePictureService capturePictureService,
                                                 IMvxNavigationService navigationService,
                                                 IUserInteractionService userInteractionService,
                                                 IPushNotificationService pushNotificationService,
                                                 IPlatformService platformService,
                                                 IAnalyticsService analyticsService,
                                                 IConnectivityService connectivityService,
                                                 IDatabaseRepository<ImageData> imageDatabaseRepository) 
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _capturePictureService = capturePictureService;
            _shootService = shootService;
            _authenticationService = authenticationService;
            _connectivityService = connectivityService;
            _imageDatabaseRepository = imageDatabaseRepository;
            // The dropdown view model is built here with the same services. Its UploadDelegate
            // routes its upload action into this view model's UploadImage.
            EventDropdownMenuVM = new EventDropdownMenuViewModel(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService);
            EventDropdownMenuVM.UploadDelegate = async () => await UploadImage();
        }

        /// <summary>
        /// Copies navigation input into state. The selected image gets its own item view model,
        /// separate from the ones built later for ListOfImages. A null parameter assigns nothing.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if(parameter != null)
            {
                SelectedImage = new ShootEventGalleryLargeItemViewModel(NavigationService, parameter.SelectedItem);
                ListOfGuns = parameter.GunsInformation;
                _listOfImageModels = parameter.Images;
                SelectedIndex = parameter.ImagePosition;
                _eventId = parameter.EventId;
            }
        }

        /// <summary>
        /// UpdateImageInfo runs once first so the initial image shows its uploader. The handler is
        /// then attached for later index changes, and ListOfImages is built from the models kept by
        /// Prepare.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            UpdateImageInfo();
            OnSelectedIndexChanged += UpdateImageInfo;
            ListOfImages = BuildLargeImageViewModels(_listOfImageModels);
        }

        /// <summary>
        /// Reads the current state before subscribing, so the flag is right even if no change event
        /// ever fires.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
        }

        /// <summary>
        /// Detaches the handler so the connectivity service no longer calls into this view model
        /// once the view goes away.
        /// </summary>
        public override void ViewDisappearing()
        {
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;
            base.ViewDisappearing();
        }

        /// <summary>
        /// The owner always gets Delete. Otherwise the first state whose GunId equals the user's id
        /// decides the option. Example: with states [{GunId "a", Hidden true}], user "a" gets
        /// UnhideImage and user "b" falls through to HideImage. Null or empty states also give
        /// HideImage.
        /// </summary>
        public ImageOptions GetImageOptions()
        {
            if (SelectedImage.Image.ImageOwner == _authenticationService.UserDetails.UserId)
                return ImageOptions.DeleteImage;
            else if(SelectedImage.Image.ImageStates == null || SelectedImage.Image.ImageStates.Count == 0)
            {
                return ImageOptions.HideImage;
            }
            else
            {
                foreach (var state in SelectedImage.Image.ImageStates)
                {
                    if (state.GunId == _authenticationService.UserDetails.UserId)
                        return state.Hidden ? ImageOptions.UnhideImage : ImageOptions.HideImage;
                }
                return ImageOptions.HideImage;
            }
           
        }

        /// <summary>
        /// Takes the avatar of the first gun whose Id equals the image owner. The placeholder is
        /// used when ListOfGuns is null or the avatar left in UploaderImage is blank. Both
        /// properties are plain auto-properties, so change notifications are raised by hand at the
        /// end.
        /// </summary>
        private void UpdateImageInfo()
        {
            if (ListOfGuns != null)
            {
                foreach (var gun in ListOfGuns)
                {
                    if (gun.Id == SelectedImage.Image.ImageOwner)
                    {
                        UploaderImage = gun.Avatar;
                        break;
                    }

                }
                if (string.IsNullOrWhiteSpace(UploaderImage))
                    UploaderImage = "res:empty_profile.png";
            }
            else
                UploaderImage = "res:empty_profile.png";

            UploaderName = SelectedImage.Image.UploadedBy;
            RaisePropertyChanged(() => UploaderName);
            RaisePropertyChanged(() => UploaderImage);
        }


        /// <summary>
        /// Only the Yes choice runs DeleteSelectedImage; the No callback does nothing.
        /// </summary>
        private void DeleteImage()
        {
            UserInteractionService.ShowConfirmationDialog(
                StringResources.AreYouShure,
                StringResources.AreYouShureSubText,
                StringResources.YesPhotoDelete,
                DeleteSelectedImage,
                StringResources.NoPhotoDelete, () => { });
        }
        /// <summary>
        /// Does nothing at all when no event id was passed in. Because the server delete is awaited
        /// before RemoveAt and Close, a ShootServiceException leaves the list and the page
        /// unchanged and shows an alert instead. A RetrieveTokenException is logged and then thrown
        /// again.
        /// </summary>
        private async void DeleteSelectedImage()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(_eventId))
                {
                    AnalyticsService.TrackEvent("ShootEventGalleryPreview", new Dictionary<string, string>
                    {
                        { "Click", $"Delete selected images" }
                     });

                    // This delete is started without awaiting. The server delete below is awaited,
                    // so its failure reaches the handlers below before the list removal and
                    // navigation; a photo not yet uploaded has no server copy to delete.
                    _imageDatabaseRepository.DeleteAsync(new ImageData { Id = SelectedImage.Image.Id, ImageJson = JsonConvert.SerializeObject(SelectedImage.Image) }, new System.Threading.CancellationToken());

                    if (!SelectedImage.Image.LocalImage)
                    {
                        await _shootService.DeleteImageFromGalleryAsync(SelectedImage.Image, _eventId);
                    }
                    // Removes by position rather than by identity, relying on SelectedIndex lining
                    // up with ListOfImages.
                    ListOfImages.RemoveAt(SelectedIndex);
                    DeleteImageFromLocalStorage(SelectedImage.Image);
                    // Passes the deleted image back as the navigation result.
                    NavigationService.Close(this, SelectedImage.Image);
                }
            }
            catch (RetrieveTokenException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "ShootEventGalleryPreview", $"{nameof(DeleteSelectedImage)} {nameof(RetrieveTokenException)}" } });
                throw ex;
            }
            catch (ShootServiceException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "ShootEventGalleryPreview", $"{nameof(DeleteSelectedImage)} {nameof(ShootServiceException)}" } });
                UserInteractionService.ShowAlert(MessageResources.FailedToDeleteImage, MessageResources.FailedToDeleteImageMessage);
            }
        }

        /// <summary>
        /// Removes the stored record keyed by the image Id, carrying the image serialized as JSON
        /// alongside it.
        /// </summary>
        private async void DeleteImageFromLocalStorage(Image image)
        {
            var imageJson = JsonConvert.SerializeObject(image);
            await _imageDatabaseRepository.DeleteAsync(new ImageData { Id = image.Id, ImageJson = imageJson });
        }

        /// <summary>
        /// A blank path from the camera service stops here without opening the dropdown. Otherwise
        /// the path is stored for UploadImage, given to the dropdown view model, and the dropdown
        /// is opened.
        /// </summary>
        private async Task TakeAndSendImageMessage()
        {
            AnalyticsService.TrackEvent("ShootEventGalleryPreview", new Dictionary<string, string>
                {
                    { "Click", $"Take new photo" }
                });
            var imagePath = await _capturePictureService.TakePhotoFromPhoneCamera();
            _imageToUpload = imagePath;

            if (string.IsNullOrWhiteSpace(_imageToUpload)) return;

            EventDropdownMenuVM.ImagePath = imagePath;
            OnDropDownOpen?.Invoke();
        }

        /// <summary>
        /// IsUploading stays true for the whole attempt and is reset in finally, even when the
        /// token exception is rethrown. The file is uploaded with the ShootEvent preset. The
        /// returned id and URL become a new Image owned by the current user, with no states and an
        /// empty final argument, which is then attached to the event. The dropdown closes only on
        /// success; a RestClientException shows an alert and leaves it open.
        /// </summary>
        private async Task UploadImage()
        {
            EventDropdownMenuVM.IsUploading = true;
            try
            {
                AnalyticsService.TrackEvent("ShootEventGalleryPreview", new Dictionary<string, string>
                {
                    { "Click", $"Upload new photo" }
                });
                var imageModel = await _capturePictureService.UploadImageAsync(
                    CloudinaryUploadPresets.ShootEvent,
                    _imageToUpload,
                    false);

                var model = new Image(imageModel.PublicID, imageModel.Url,
                    _authenticationService.UserDetails.UserId, new List<ImageState>(), string.Empty);

                await _shootService.UploadImageToEventAsync(model, _eventId);

                OnDropDownClose?.Invoke();
                return;
            }
            catch (RetrieveTokenException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "ShootEventGalleryPreview", $"{nameof(UploadImage)} {nameof(RetrieveTokenException)}" } });
                throw ex;
            }
            catch (RestClientException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "ShootEventGalleryPreview", $"{nameof(UploadImage)} {nameof(RestClientException)}" } });
                UserInteractionService.ShowAlert(MessageResources.FailedToUploadImage,
                                                 MessageResources.FailedToUploadImageMessage);
            }
            finally
            {
                EventDropdownMenuVM.IsUploading = false;
            }
            return;
        }

        /// <summary>
        /// Sends the new hidden flag for the selected image. A false result shows the matching hide
        /// or unhide alert, yet still closes the view. A RestClientException shows the same alert
        /// but leaves the view open.
        /// </summary>
        private async Task ToogleImage(bool hideImage)
        {
            try
            {
                AnalyticsService.TrackEvent("ShootEventGalleryPreview", new Dictionary<string, string>
                {
                    { "Click", $"Toggle Image Visibility" }
                 });

                var result = await _shootService.UpdateImageHiddenStatusAsync(SelectedImage.Image, hideImage);

                if (!result)
                {
                    UserInteractionService.ShowAlert(
                        !hideImage ? MessageResources.FailedToUnhideImage : MessageResources.FailedToHideImage,
                        !hideImage ? MessageResources.FailedToUnhIdeImageMessage : MessageResources.FailedToHideImageMessage);
                }

                await NavigationService.Close(this);
            }
            catch (RetrieveTokenException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "ShootEventGalleryPreview", $"{(!hideImage ? "UnhideImage" : "HideImage")} {nameof(RetrieveTokenException)}" } });
                throw ex;
            }
            catch (RestClientException ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "ShootEventGalleryPreview", $"{(!hideImage ? "UnhideImage" : "HideImage")} {nameof(RestClientException)}" } });
                UserInteractionService.ShowAlert(
                            !hideImage ? MessageResources.FailedToUnhideImage : MessageResources.FailedToHideImage,
                            !hideImage ? MessageResources.FailedToUnhIdeImageMessage : MessageResources.FailedToHideImageMessage);
            }
        }

        /// <summary>
        /// Creates one item view model per image in the same order, so positions in ListOfImages
        /// match Parameters.Images and SelectedIndex.
        /// </summary>
        private MvxObservableCollection<ShootEventGalleryLargeItemViewModel> BuildLargeImageViewModels(List<Image> listOfImages)
        {
            var viewmodels = new MvxObservableCollection<ShootEventGalleryLargeItemViewModel>();
            viewmodels.AddRange(listOfImages.Select(image => new ShootEventGalleryLargeItemViewModel(NavigationService, image)));
            return viewmodels;
        }

        /// <summary>
        /// Handler attached in ViewAppeared; it copies the service's new state into the bound flag.
        /// </summary>
        private void ConnectionChanged(object sender, bool isConnected)
        {
            IsConnectedToInternet = isConnected;
        }

        /// <summary>
        /// Navigation input read by Prepare. ImagePosition should be the position of SelectedItem
        /// within Images, because deletion removes by that index.
        /// </summary>
        public class Parameters
        {
            public Image SelectedItem { get; set; }

            public List<Gun> GunsInformation { get; set; }

            public List<Image> Images { get; set; }

            public int ImagePosition { get; set; }

            public string EventId { get; set; }
        }
    }
}
