/*
 * Holds the local path of a picture, uploads it with the chat preset when SendImageCommand runs,
 * and closes with the uploaded image as its result. A failed upload shows an alert and keeps the
 * screen open, so sending can be tried again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Shows a picture before it is sent to a chat. Sending uploads it and returns the uploaded
    /// image; closing returns null and nothing is sent.
    /// </summary>
    public class ConfirmImageMessageViewModel : BaseViewModel<ConfirmImageMessageViewModel.Parameters, CloudinaryImage>
    {
        public class Parameters
        {
            public string ImagePath { get; set; }
        }

        private readonly ICapturePictureService _capturePictureService;
        private string _imagePath;

        public string ImagePath
        {
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }

        /// <summary>
        /// A new command object is built each time this property is read.
        /// </summary>
        public IMvxAsyncCommand SendImageCommand => new MvxAsyncCommand(SendImageAsync);

        public ConfirmImageMessageViewModel(
            ICapturePictureService capturePictureService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _capturePictureService = capturePictureService;
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves the path null, and the upload receives that null as it is.
            ImagePath = parameter?.ImagePath;
        }

        private async Task SendImageAsync()
        {
            CloudinaryImage image = null;
            try
            {
                IsBusy = true;
                AnalyticsService.TrackEvent("ConfirmImageMessage", new Dictionary<string, string> { { "Data", "Uploads chat image" } });
                // Any exception thrown here is only tracked; image stays null and the check below
                // reports it.
                image = await _capturePictureService.UploadImageAsync(CloudinaryUploadPresets.Chat, ImagePath);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "ConfirmImageMessage", "SendImageAsync Exception" } });
            }
            finally
            {
                // Busy is cleared before the alert or the close, on success and on failure alike.
                IsBusy = false;
            }

            // Both a thrown exception and a null result from the upload service end here, without
            // closing the screen.
            if (image == null)
            {
                UserInteractionService.ShowAlert(ErrorResources.ImageUploadErrorTitle, ErrorResources.ImageUploadErrorMessage);
                return;
            }

            // The uploaded image becomes the screen's result for the caller awaiting it.
            await CloseWithResultAsync(image);
        }
    }
}
