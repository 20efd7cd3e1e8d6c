// Stand-in for Plugin.Permissions: a permission is granted once the Phone host allows it.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus { Unknown, Denied, Granted }

    public enum Permission { Camera, Storage, Photos }

    public interface IPermissions
    {
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public class BasePermission
    {
        internal readonly Permission Permission;
        protected BasePermission(Permission permission) { Permission = permission; }
    }

    public class CameraPermission : BasePermission
    {
        public CameraPermission() : base(Permission.Camera) { }
    }

    public class PhotosPermission : BasePermission
    {
        public PhotosPermission() : base(Permission.Photos) { }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new Implementation();

        class Implementation : IPermissions
        {
            readonly HashSet<Permission> granted = new HashSet<Permission>();

            /// <summary>
            /// This reports only what this process has granted and gives Unknown for everything
            /// else, whereas the plugin reads the current status from the operating system.
            /// </summary>
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
                Task.FromResult(granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Unknown);

            public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new() => Task.FromResult(Request(new T().Permission));

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
                Task.FromResult(permissions.ToDictionary(p => p, Request));

            PermissionStatus Request(Permission permission)
            {
                if (granted.Contains(permission) || DeviceHost.Allow("Permission: " + permission))
                    granted.Add(permission);
                return granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
        }
    }
}
