// Stand-in for Xam.Plugin.Media (CrossMedia, IMedia, options, MediaFile): a device camera and gallery that yield a small generated PNG.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    internal class MediaImplementation : IMedia
    {
        private const int PictureWidth = 64;
        private const int PictureHeight = 48;

        /// <summary>
        /// Fixed true, as are the other capability flags, where the plugin reports what the device
        /// can do.
        /// </summary>
        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public bool IsTakeVideoSupported => true;

        public bool IsPickVideoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            // Never null here, though the plugin gives null when the user cancels; the camera,
            // album, metadata and compression options are ignored.
            return Task.FromResult(CreatePicture(options.PhotoSize, options.MaxWidthHeight));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options)
        {
            return Task.FromResult(CreatePicture(options?.PhotoSize ?? PhotoSize.MaxWidthHeight, options?.MaxWidthHeight));
        }

        private static MediaFile CreatePicture(PhotoSize photoSize, int? maxWidthHeight)
        {
            var width = PictureWidth;
            var height = PictureHeight;
            if (photoSize == PhotoSize.MaxWidthHeight && maxWidthHeight.HasValue && maxWidthHeight.Value < width)
            {
                height = Math.Max(1, height * maxWidthHeight.Value / width);
                width = Math.Max(1, maxWidthHeight.Value);
            }

            var directory = Path.Combine(Path.GetTempPath(), "Plugin.Media");
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid():N}.png");
            // A generated PNG gradient is saved, where the plugin saves the camera's JPEG.
            File.WriteAllBytes(path, PngWriter.Gradient(width, height));
            return new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();

        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        bool IsTakeVideoSupported { get; }

        bool IsPickVideoSupported { get; }

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options);
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public bool SaveMetaData { get; set; }

        public int? MaxWidthHeight { get; set; }

        public bool SaveToAlbum { get; set; }

        public int CompressionQuality { get; set; }

        public PhotoSize PhotoSize { get; set; }
    }

    public class PickMediaOptions
    {
        public int? MaxWidthHeight { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public int CompressionQuality { get; set; }
    }

    public enum CameraDevice
    {
        Rear
    }

    public enum PhotoSize
    {
        Full,
        MaxWidthHeight
    }

    public sealed class MediaFile
    {
        internal MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>The generated picture has no rotation to apply, so this is the file as it is.</summary>
        public Stream GetStreamWithImageRotatedForExternalStorage()
        {
            return File.OpenRead(Path);
        }
    }

    public class MediaPermissionException : Exception
    {
    }
}
