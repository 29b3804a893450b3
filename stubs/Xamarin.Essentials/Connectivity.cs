// Stand-in for Xamarin.Essentials' Connectivity: the network state is set by the host in place of the device.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        private static readonly object Gate = new object();
        private static NetworkAccess _networkAccess = NetworkAccess.Internet;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                lock (Gate)
                {
                    return _networkAccess;
                }
            }
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>For the host (not part of the real API): the device's network changed; raises ConnectivityChanged when it differs.</summary>
        public static void SetNetworkAccess(NetworkAccess networkAccess)
        {
            lock (Gate)
            {
                if (_networkAccess == networkAccess)
                {
                    return;
                }
                _networkAccess = networkAccess;
            }

            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(networkAccess));
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess networkAccess)
        {
            NetworkAccess = networkAccess;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }
}
