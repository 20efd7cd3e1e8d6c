// Stand-in for Xamarin.Essentials device APIs: plain settable values; actions and pickers go to DeviceHost (the Phone host).
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum AppTheme { Unspecified, Light, Dark }

    /// <summary>
    /// Both values are settable with fixed defaults here; in Xamarin.Essentials they are read-only
    /// and come from the installed app and the system.
    /// </summary>
    public static class AppInfo
    {
        public static string VersionString { get; set; } = "2.8.1";
        public static AppTheme RequestedTheme { get; set; } = AppTheme.Light;
    }

    public struct DevicePlatform
    {
        readonly string name;
        public DevicePlatform(string name) { this.name = name; }
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static bool operator ==(DevicePlatform a, DevicePlatform b) => a.name == b.name;
        public static bool operator !=(DevicePlatform a, DevicePlatform b) => a.name != b.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && other == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = new DevicePlatform("Android");
    }

    public struct DisplayInfo
    {
        public double Width { get; set; }
        public double Density { get; set; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo { Width = 1080, Density = 3 };
    }

    public enum NetworkAccess { Unknown, None, Internet }

    public static class Connectivity
    {
        static NetworkAccess access = NetworkAccess.Internet;

        /// <summary>
        /// Settable here, and setting it raises DeviceHost.NetworkChanged; Xamarin.Essentials makes
        /// it read-only and reports changes through Connectivity.ConnectivityChanged.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get => access;
            set { access = value; DeviceHost.NetworkChanged?.Invoke(); }
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri?.ToString(), launchMode);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            DeviceHost.Act("Browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => DeviceHost.Act("PhoneDialer: " + number);
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            DeviceHost.Act("Clipboard: " + text);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            DeviceHost.Act("Share: " + request.Text);
            return Task.CompletedTask;
        }
    }

    public class FileBase
    {
        public FileBase(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath) { }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(OpenFileRequest request)
        {
            DeviceHost.Act("Launcher: " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public class FilePickerFileType
    {
        public static readonly FilePickerFileType Pdf = new FilePickerFileType();
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    public static class FilePicker
    {
        /// <summary>
        /// The options are ignored and DeviceHost.Pick supplies the path, where Xamarin.Essentials
        /// shows the system picker; both give null when the user cancels.
        /// </summary>
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = DeviceHost.Pick("file");
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }
}
