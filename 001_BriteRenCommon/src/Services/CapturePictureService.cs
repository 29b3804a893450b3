/*
 * Takes a photo with the camera or picks one from the gallery through the media plugin, copies it
 * into the app's pictures directory, and can upload it to Cloudinary with an upload preset chosen
 * by purpose. Capture and pick both go through MoveImage, which reads the rotation-corrected
 * image, saves it as a new jpg and deletes the plugin's file. MoveImage returns the new path, or
 * an empty string when there is no file or the save fails. The upload methods read the file into
 * bytes and post it as a base64 data URI, then map the JSON response to a CloudinaryImage through
 * the injected transformer.
 */
using BriteRen.Common.Dto;
using System;
using System.Threading.Tasks;
using BriteRen.Common.Services.Interfaces;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using RestClient.Standard;
using Newtonsoft.Json;
using BriteRen.Common.Transformers.Base;
using BriteRen.Common.Enum;
using System.Collections.Generic;
using System.Threading;

namespace BriteRen.Common.Services
{
    public class CapturePictureService : ICapturePictureService
    {
        /// <summary>
        /// Shared by all instances as the maximum width or height for both camera and gallery
        /// images, so changing it affects every later capture.
        /// </summary>
        public static int MaxImageWidthHeight = 1280;
   
        private readonly IPlatformService _platformService;
        private readonly ILocalStorageService _localStorageService;
        private readonly IRestClient _restClient;
        private readonly IUserInteractionService _userInteractionService;
        private readonly ITransformer<CloudinaryImageDto, CloudinaryImage> _transformer;

        public bool CanTakeAndSelectPhotosAndVideos()
        {
            // True only when picking and taking both photos and videos are all supported.
            return CrossMedia.Current.IsPickPhotoSupported && CrossMedia.Current.IsPickVideoSupported && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsTakeVideoSupported;
        }

        /// <summary>
        /// Maps each upload purpose to its preset; a purpose missing from this map makes the upload
        /// throw a KeyNotFoundException before any request is sent.
        /// </summary>
        private Dictionary<CloudinaryUploadPresets, string> _uploadTypeToCloudinaryPreset = new Dictionary<CloudinaryUploadPresets, string>
        {
            { CloudinaryUploadPresets.Chat, ServicesResources.CloudinaryChatImagesUploadPreset },
            { CloudinaryUploadPresets.ShootEvent, ServicesResources.CloudinaryShootImagesUploadPreset },
            { CloudinaryUploadPresets.Avatar, ServicesResources.CloudinaryAvatarImagesUploadPreset }
        };

        public CapturePictureService(IPlatformService platformService, ILocalStorageService localStorageService, IRestClient restClient, IUserInteractionService userInteractionService, ITransformer<CloudinaryImageDto, CloudinaryImage> transformer)
        {
            _platformService = platformService;
            _localStorageService = localStorageService;
            _restClient = restClient;
            _userInteractionService = userInteractionService;
            _transformer = transformer;
        }

        public async Task<string> TakePhotoFromPhoneCamera()
        {
            // The plugin is initialized before its camera capability flags are read.
            await CrossMedia.Current.Initialize();
            
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                // A missing or unsupported camera is reported with a plain Exception, not with an
                // empty path.
                throw new Exception();
            }

            var mediaOptions = new StoreCameraMediaOptions()
            {
                DefaultCamera = CameraDevice.Rear,
                SaveMetaData = true,

                MaxWidthHeight = MaxImageWidthHeight,
                SaveToAlbum = true,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.MaxWidthHeight,
            };

            try
            {
                var cameraFile = await CrossMedia.Current.TakePhotoAsync(mediaOptions);
                return await MoveImage(cameraFile);
            }
            catch (MediaPermissionException)
            {
                // The user has not allowed us to use the camera
                return string.Empty;
            }
        }

        public async Task<string> SelectPhotoFromPhoneGallery()
        {

            // A null MediaFile from the picker becomes an empty path in MoveImage.
            var mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                MaxWidthHeight = MaxImageWidthHeight,
                PhotoSize = PhotoSize.MaxWidthHeight,
                CompressionQuality = 90
            });

            return await MoveImage(mediaFile);
        }

        public async Task<CloudinaryImage> TakePictureWithUpload(CloudinaryUploadPresets uploadType, bool showIndicator = false, CancellationToken cancellationToken = default)
        {
            var imagePath = await TakePhotoFromPhoneCamera();

            // An empty path, from a denied permission, a null file or a failed copy, means no
            // upload and a null result.
            if (!string.IsNullOrWhiteSpace(imagePath))
            {
                if (showIndicator)
                {
                    // The loader appears only once there is an image to upload.
                    _userInteractionService.ShowLoader(MessageResources.PleaseWait);
                }

                byte[] imageData = File.ReadAllBytes(imagePath);
                return await UploadImageAsync(uploadType, imageData, cancellationToken);
            }
            return null;
        }

        public async Task<CloudinaryImage> SelectPictureWithUpload(CloudinaryUploadPresets uploadType, bool showIndicator = false, CancellationToken cancellationToken = default)
        {
            var imagePath = await SelectPhotoFromPhoneGallery();

            if (!string.IsNullOrWhiteSpace(imagePath))
            {
                if (showIndicator)
                {
                    _userInteractionService.ShowLoader(MessageResources.PleaseWait);
                }

                byte[] imageData = File.ReadAllBytes(imagePath);
                return await UploadImageAsync(uploadType, imageData, cancellationToken);
            }
            return null;
        }

        /// <summary>
        /// Overload for an image already on disk: it reads the whole file into memory and hands the
        /// bytes to the byte-array overload. A blank path returns null without reading anything.
        /// </summary>
        public async Task<CloudinaryImage> UploadImageAsync(CloudinaryUploadPresets uploadType, string imagePath, bool showIndicator = false, CancellationToken cancellationToken = default)
        {
            if (!string.IsNullOrWhiteSpace(imagePath))
            {
                if (showIndicator)
                {
                    _userInteractionService.ShowLoader(MessageResources.PleaseWait);
                }

                byte[] imageData = File.ReadAllBytes(imagePath);
                return await UploadImageAsync(uploadType, imageData, cancellationToken);
            }
            return null;
        }

        public async Task<CloudinaryImage> UploadImageAsync(CloudinaryUploadPresets uploadType, byte[] imageData, CancellationToken cancellationToken)
        {
            try
            {
                // The bytes are sent inline as a data URI labelled image/png, together with the
                // preset for the requested purpose.
                var uploadBody = new
                {
                    upload_preset = _uploadTypeToCloudinaryPreset[uploadType],
                    file = "data:image/png;base64," + Convert.ToBase64String(imageData)
                };
                // The caller's cancellation token and a timeout of 150 are passed to the REST
                // client for this request.
                var response = await _restClient.PostAsync(
                    ServicesResources.CloudinaryBase,
                    ServicesResources.CloudinaryImageUpload,
                    uploadBody,
                    configuration => configuration.WithCancellationToken(cancellationToken).WithTimeout(150));

                var serializerSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };

                var responseString = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrWhiteSpace(responseString))
                {
                    return null;
                }
               
                var uploadResponse = JsonConvert.DeserializeObject<CloudinaryImageDto>(responseString, serializerSettings);
                return _transformer.Transform(uploadResponse);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is rethrown so callers can tell it apart from a failed upload.
                throw ex;
            }
            catch (RestClientException)
            {
            }

            // REST errors are swallowed and reported as null, the same as an empty response; other
            // exceptions propagate.
            return null;
        }

        private async Task<string> MoveImage(MediaFile file)
        {
            string newFilePath = string.Empty;
            if (file == null)
            {
                return newFilePath;
            }

            try
            {
                byte[] imageData = null;

                imageData = ReadBytesFromCrossMediaFile(file);
                // Saving happens before the plugin's file is deleted. A failed save keeps the
                // original and returns an empty path, while a failed delete still returns the new
                // path.
                newFilePath = await _localStorageService.SaveAsync(imageData, _platformService.PicturesDirectory, "jpg");
                _localStorageService.Delete(file.Path);
            }
            catch (Exception)
            {
            }

            return newFilePath;
        }

        /// <summary>
        /// Reads the whole rotation-corrected stream in one call, sized by the stream length; any
        /// failure returns null instead of throwing.
        /// </summary>
        private byte[] ReadBytesFromCrossMediaFile(MediaFile file)
        {
            if (file == null)
            {
                return null;
            }

            byte[] bytes = null;
            try
            {
                using (Stream ms = file.GetStreamWithImageRotatedForExternalStorage())
                {
                    using (var br = new BinaryReader(ms))
                    {
                        bytes = br.ReadBytes((int)ms.Length);
                    }
                }
            }
            catch (Exception)
            {
            }

            return bytes;
        }
    }
}
