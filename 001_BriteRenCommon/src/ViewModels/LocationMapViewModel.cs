/*
 * Holds a shoot Location and the user's position for a map screen, both set once in Prepare from
 * the navigation parameters. Its single command logs an analytics event and passes the location's
 * title and coordinates to the map service's OpenNativeMap.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Plugin.Geolocator.Abstractions;
using BriteRen.Common.Models;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
  public class LocationMapViewModel : BaseViewModel<LocationMapViewModel.Parameters>
  {
    private readonly IMapService _mapService;

    private Location _location;
    private Position _userLocation;

    public Location Location
    {
      get => _location;
      set => SetProperty(ref _location, value);
    }

    public Position UserLocation
    {
      get => _userLocation;
      set => SetProperty(ref _userLocation, value);
    }

    public IMvxCommand GetDirectionsCommand => new MvxCommand(GetDirections);

    public LocationMapViewModel(IMapService mapService, IMvxNavigationService navigationService,
      IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService,
      IPlatformService platformService, IAnalyticsService analyticsService)
      : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
    {
      _mapService = mapService;
    }
    
    public override void Prepare(Parameters parameter)
    {
      if (parameter != null)
      {
        // A null parameter leaves both properties unset.
        UserLocation = parameter.UserLocation;
        Location = parameter.Location;
      }
    }

    private void GetDirections()
    {
      AnalyticsService.TrackEvent("LocationMap", new System.Collections.Generic.Dictionary<string, string> { { "Click", "Get directions to location" } });
      // Needs a non-null Location with Coordinates. It reads the backing field, so it sees
      // whatever Prepare or the setter last stored.
      _mapService.OpenNativeMap(_location.Title, _location.Coordinates.Latitude, _location.Coordinates.Longitude);
    }

    /// <summary>
    /// Navigation payload filled by the details screen, which only navigates here when both values
    /// are present.
    /// </summary>
    public class Parameters
    {
      public Location Location { get; set; }
      public Position UserLocation { get; set; }
    }
  }
}
