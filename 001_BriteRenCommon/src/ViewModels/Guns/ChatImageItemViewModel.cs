/*
 * Presents a SendBird file message as an image chat item. The constructor builds the inline
 * ImageUrl through Cloudinary with height 650 and corner radius 18. OpenImageView instead shows
 * the unresized message URL full screen, titled with the sender's gun name or a fallback resource
 * string.
 */
using BriteRen.Common.Models;
using BriteRen.Common.Helpers;
using SendBird;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels.Guns
{
    public class ChatImageItemViewModel : BaseChatMessageItemViewModel
    {
        #region Properties

        const int _maxHeightWidth = 650;

        private string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set => SetProperty(ref _imageUrl, value);
        }

        public IMvxCommand OpenImageViewCommand => new MvxCommand(OpenImageView);
        #endregion

        public ChatImageItemViewModel(FileMessage message, bool isCurrentUser, bool lastItem, CloudinaryOptions options, bool isSyndicateChat, Gun gun)
            : base(message, message.Sender.UserId, isCurrentUser, lastItem, options, isSyndicateChat, gun)
        {
            ImageUrl = CloudinaryHelper.ToCloudinaryUrl(message.Url, new CloudinaryOptions { Height = _maxHeightWidth, CornerRadius = 18 });
        }

        private void OpenImageView()
        {
            // A non-file message or a null URL becomes an empty string, so the blank check below
            // skips the viewer.
            var url = (Message as FileMessage)?.Url ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(url))
            {
                ImageViewerHelpers.DisplayFullscreenImage(url, Sender?.GunName ?? StringResources.ChatImage);
            }
        }
    }
}
