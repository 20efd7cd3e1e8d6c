// Stand-in for Plugin.Media: the Phone host picks or "takes" the photo (a file path).
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Medium, Full }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        readonly string path;
        public MediaFile(string path) { this.path = path; }
        public string Path => path;
        public Stream GetStream() => File.OpenRead(path);
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Implementation();

        class Implementation : IMedia
        {
            /// <summary>
            /// This is a fixed true, whereas the plugin checks the device.
            /// </summary>
            public bool IsPickPhotoSupported => true;
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            /// <summary>
            /// The options and the token are ignored here, so nothing is resized or saved to an
            /// album, unlike the plugin's handling of PhotoSize and SaveToAlbum.
            /// </summary>
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default) => Ask("photo");
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default) => Ask("camera");

            static Task<MediaFile> Ask(string kind)
            {
                var path = DeviceHost.Pick(kind);
                return Task.FromResult(path == null ? null : new MediaFile(path));
            }
        }
    }
}
