/*
 * Exposes the current internet state and an event whose argument is a bool.
 */
using System;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IConnectivityService
    {
        event EventHandler<bool> InternetConnectionChanged;
        bool HasInternetConnection { get; }
    }
}
