/*
 * Displays the licence photo address it is given and lets the user replace it with a camera shot
 * or a gallery pick. Both commands get a local path from the capture service and pass it to
 * UploadGunLicenceAsync. That method uploads the image, stores its address through the gun
 * service, and only then updates GunLicence and publishes a reload message. Any failure along the
 * way leaves the shown photo unchanged and raises an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Messages;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Shows the user's shotgun licence photo and replaces it with a new one taken or picked. The
    /// photo is uploaded with the user-image preset and its address stored on the user.
    /// </summary>
    public class GunLicenceViewModel : BaseViewModel<GunLicenceViewModel.Parameters>
    {
        public class Parameters
        {
            public string GunLicence { get; set; }
        }

        private readonly ICapturePictureService _capturePictureService;
        private readonly IGunService _gunService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Holds the address of the photo on show; it changes only after the server has accepted a
        /// new address.
        /// </summary>
        private string _gunLicence;

        public string GunLicence
        {
            get => _gunLicence;
            set => SetProperty(ref _gunLicence, value);
        }

        /// <summary>
        /// The capture call finishes before the upload starts. A cancelled capture is passed on and
        /// then ignored by the null-or-blank check.
        /// </summary>
        public IMvxAsyncCommand TakePhotoCommand => new MvxAsyncCommand(
            async () => await UploadGunLicenceAsync(await _capturePictureService.TakePhotoFromPhoneCamera()));

        public IMvxAsyncCommand SelectPhotoCommand => new MvxAsyncCommand(
            async () => await UploadGunLicenceAsync(await _capturePictureService.SelectPhotoFromPhoneGallery()));

        public GunLicenceViewModel(
            ICapturePictureService capturePictureService,
            IGunService gunService,
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _capturePictureService = capturePictureService;
            _gunService = gunService;
            _messenger = messenger;
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves no photo to show.
            GunLicence = parameter?.GunLicence;
        }

        /// <summary>
        /// A cancelled camera or picker gives no path and changes nothing. The More tab reloads
        /// the user after a change.
        /// </summary>
        private async Task UploadGunLicenceAsync(string imagePath)
        {
            // Checked before IsBusy is set, so a cancelled capture never shows the busy state.
            if (string.IsNullOrWhiteSpace(imagePath))
            {
                return;
            }

            try
            {
                IsBusy = true;
                AnalyticsService.TrackEvent("GunLicence", new Dictionary<string, string> { { "Data", "Uploads gun licence photo" } });
                // A null result means the upload failed, so the user gets the image-upload alert
                // rather than the server one.
                var image = await _capturePictureService.UploadImageAsync(CloudinaryUploadPresets.Avatar, imagePath);
                if (image == null)
                {
                    UserInteractionService.ShowAlert(ErrorResources.ImageUploadErrorTitle, ErrorResources.ImageUploadErrorMessage);
                    return;
                }

                // The uploaded address is sent first and shown afterwards. A rejected update
                // therefore keeps the old photo on screen even though the new image was already
                // uploaded.
                if (await _gunService.UpdateUserGunLicenceAsync(image.Url))
                {
                    GunLicence = image.Url;
                    _messenger.Publish(new ReloadDataMessage(this));
                    return;
                }

                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "GunLicence", "UploadGunLicenceAsync Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                // Cleared on every exit, including the early returns inside the try.
                IsBusy = false;
            }
        }
    }
}
