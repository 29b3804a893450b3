/*
 * Builds a location recommendation chat item from a SendBird file message. The file name becomes
 * the location name, and the file URL becomes a cover image URL using caller-supplied Cloudinary
 * options. The message's data string carries the location id and an optional note, separated at
 * the first slash. HasRecommendMessage is derived from the note, so the note setter also raises
 * its change notification.
 */
using System;
using SendBird;
using BriteRen.Common.Models;
using BriteRen.Common.Helpers;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels.Guns
{
    public class ChatRecommendItemViewModel : BaseChatMessageItemViewModel
    {
        #region Properties

        private string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set => SetProperty(ref _imageUrl, value);
        }

        private string _locationId;
        public string LocationId
        {
            get { return _locationId; }
            set => SetProperty(ref _locationId, value);
        }

        private string _recommendMessage;
        public string RecommendMessage
        {
            get { return _recommendMessage; }
            set
            {
                SetProperty(ref _recommendMessage, value);
                // HasRecommendMessage has no setter or backing field, so bindings learn of its
                // change only through this explicit notification.
                RaisePropertyChanged(() => HasRecommendMessage);
            }
        }

        private string _locationName;
        public string LocationName
        {
            get { return _locationName; }
            set => SetProperty(ref _locationName, value);
        }

        /// <summary>
        /// False for null, empty or whitespace-only notes; for example, data "abc/ " gives note " "
        /// and therefore false.
        /// </summary>
        public bool HasRecommendMessage => !string.IsNullOrWhiteSpace(RecommendMessage);
        #endregion

        public ChatRecommendItemViewModel(FileMessage message, bool isCurrentUser, bool lastItem, CloudinaryOptions options, bool isSyndicateChat, Gun gun, CloudinaryOptions coverImageOptions) 
            : base(message, message.Sender.UserId, isCurrentUser, lastItem, options, isSyndicateChat, gun)
        {
            GetIdAndMessageFromData(message.Data);
            LocationName = message.Name;
            // Uses coverImageOptions rather than the options handed to the base constructor.
            ImageUrl = CloudinaryHelper.ToCloudinaryUrl(message.Url, coverImageOptions);
        }

        private void GetIdAndMessageFromData(string data)
        {
            // Split at the first '/' only, e.g. "abc123/Free on 10/12" gives id "abc123" and note
            // "Free on 10/12"; data without a '/' leaves both values null.
            var dataSplit = data.Split(new[] { '/' }, 2);
            if (dataSplit.Length == 2)
            {
                LocationId = dataSplit[0];
                RecommendMessage = dataSplit[1];
            }
        }
    }
}
