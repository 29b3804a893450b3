/*
 * Tracks whether the device has internet access by listening to Xamarin.Essentials connectivity
 * changes and raising its own event with the new state.
 */
using System;
using BriteRen.Common.Services.Interfaces;
using Xamarin.Essentials;

namespace BriteRen.Common.Services
{
    public class ConnectivityService : IConnectivityService
    {
        /// <summary>
        /// Starts as true and is only updated on the first change event; any access level other
        /// than full Internet counts as false.
        /// </summary>
        public bool HasInternetConnection { get; private set; } = true;

        public event EventHandler<bool> InternetConnectionChanged;

        public ConnectivityService()
        {
            Connectivity.ConnectivityChanged += ConnectivityChanged;
        }

        void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            HasInternetConnection = e.NetworkAccess == NetworkAccess.Internet;
            InternetConnectionChanged?.Invoke(this, (e.NetworkAccess == NetworkAccess.Internet));
        }
    }
}
