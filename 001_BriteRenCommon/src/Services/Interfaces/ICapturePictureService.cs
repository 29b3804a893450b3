/*
 * Image capture contract. Two calls return a plain string from the camera or the gallery. Three
 * return a CloudinaryImage after an upload under a chosen preset, and each of those can optionally
 * show an indicator and accept a cancellation token.
 */
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ICapturePictureService
    {
        Task<string> TakePhotoFromPhoneCamera();

        Task<CloudinaryImage> TakePictureWithUpload(CloudinaryUploadPresets uploadType, bool showIndicator = false, CancellationToken cancellationToken = default(CancellationToken));

        Task<string> SelectPhotoFromPhoneGallery();

        Task<CloudinaryImage> SelectPictureWithUpload(CloudinaryUploadPresets uploadType, bool showIndicator = false, CancellationToken cancellationToken = default(CancellationToken));

        Task<CloudinaryImage> UploadImageAsync(CloudinaryUploadPresets uploadType, string imagePath, bool showIndicator = false, CancellationToken cancellationToken = default(CancellationToken));
    }
}
