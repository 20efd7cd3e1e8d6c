// Stand-in for Plugin.Connectivity: connected while Xamarin.Essentials.Connectivity.NetworkAccess (set by the Phone host) is Internet.
using System;
using Plugin.Connectivity.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    /// <summary>
    /// The plugin's interface also offers connection types, bandwidths and reachability checks,
    /// which this stub leaves out.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;
        public static IConnectivity Current { get; } = new Implementation();

        class Implementation : IConnectivity
        {
            public Implementation()
            {
                DeviceHost.NetworkChanged += () => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
            }

            public bool IsConnected => Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;
            public event ConnectivityChangedEventHandler ConnectivityChanged;
        }
    }
}
