// Stand-in for Plugin.Fingerprint: the Phone host answers the fingerprint request.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Fingerprint.Abstractions
{
    public enum AuthenticationType { None, Fingerprint, Face }

    public enum FingerprintAvailability { Available }

    public enum FingerprintAuthenticationResultStatus { Succeeded, Canceled }

    public class AuthenticationRequestConfiguration
    {
        /// <summary>
        /// The title argument is ignored here, whereas the plugin's class keeps it as Title.
        /// </summary>
        public AuthenticationRequestConfiguration(string title, string reason) { Reason = reason; }
        public string Reason { get; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
        public FingerprintAuthenticationResultStatus Status { get; set; }
    }

    public interface IFingerprint
    {
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
        Task<AuthenticationType> GetAuthenticationTypeAsync();
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new Implementation();

        class Implementation : IFingerprint
        {
            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
            {
                var allowed = DeviceHost.Allow("Fingerprint: " + authRequestConfig.Reason);
                return Task.FromResult(new FingerprintAuthenticationResult { Authenticated = allowed, Status = allowed ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Canceled });
            }

            public Task<AuthenticationType> GetAuthenticationTypeAsync() => Task.FromResult(AuthenticationType.Fingerprint);

            /// <summary>
            /// Always Available in this stub; the plugin checks the device and can report values
            /// such as NoSensor or NoFingerprint.
            /// </summary>
            public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(FingerprintAvailability.Available);
        }
    }
}
