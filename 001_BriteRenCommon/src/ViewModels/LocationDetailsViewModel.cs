/*
 * Backs the details screen for an explore item, which is either an Advert or a shoot Location.
 * Prepare stores the item and the user position, and the ExploreItem setter raises notices for
 * every property derived from it and sets the title. Each time the view appears, InitialLoad
 * refetches a Location by id, replaces ExploreItem with the result, and fills the last-shot text,
 * the guns list and the image gallery. Adverts skip the fetch and only build the gallery. Commands
 * log analytics events and navigate to the gallery, enquiry, map, guns list, last shoot and
 * recommendation screens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
  public class LocationDetailsViewModel : BaseViewModel<LocationDetailsViewModel.Parameters>
  {
    public class Parameters
    {
      public IExploreItem ExploreItem { get; set; }
      public Position UserLocation { get; set; }
    }
    
    private SmallGalleryItemViewModel _selectedItem;
    /// <summary>
    /// Replaced on each InitialLoad; cancelling the old source marks an earlier load that is still
    /// running as superseded.
    /// </summary>
    private CancellationTokenSource _loadImagesCancellationTokenSource = new CancellationTokenSource();
    
    private readonly IShootService _shootService;
    private readonly IMapService _mapService;
    private readonly ILocationService _locationService;

    /// <summary>
    /// Count of distinct guns at the location, including those beyond the eight that are shown;
    /// drives the badge.
    /// </summary>
    private int _amountGunsSelected;
    private bool _firstLoad = true;
    private PermissionStatus _status;
    private Position _userLocation;
    private IExploreItem _exploreItem;
    private MvxObservableCollection<SmallGalleryItemViewModel> _locationImages;
    private string _lastTimeShotAtText;
    private MvxObservableCollection<BaseItemViewModel> _gunsWhoShotHere;
    private string _locationBagRange;

    public CloudinaryOptions SmallGalleryOptions { get; } = new CloudinaryOptions {Height = 200, Width = 200};

    /// <summary>
    /// Cover images of Locations are rewritten with these options, while advert covers are used as
    /// they are.
    /// </summary>
    private readonly CloudinaryOptions _coverImageOptions = new CloudinaryOptions
    {
      WithGradient = true,
      GradientValueY = -0.6f,
      RGB = "F1F1F1"
    };
    public CloudinaryOptions GunOptions { get; } = new CloudinaryOptions { Height = 22, Width = 22, Rounded = true };

    public IExploreItem ExploreItem
    {
      get => _exploreItem;
      set
      {
        SetProperty(ref _exploreItem, value);

        if (ExploreItem != null)
        {
          RaisePropertyChanged(() => LocationName);
          RaisePropertyChanged(() => LocationDescription);
          RaisePropertyChanged(() => LocationBagRange);
          RaisePropertyChanged(() => LocationCoverImage);
          RaisePropertyChanged(() => LocationQuarry);
          RaisePropertyChanged(() => LocationImages);
          RaisePropertyChanged(() => LocationCoordinates);
          RaisePropertyChanged(() => IsAdvert);
          // Title depends on IsAdvert, so it is set here, after the new item is stored.
          Title = IsAdvert ? StringResources.Advertisement.ToUpper() : StringResources.ShootDetailsTitle;
        }
      }
    }

    public MvxObservableCollection<SmallGalleryItemViewModel> LocationImages
    {
      get => _locationImages;
      set
      {
        SetProperty(ref _locationImages, value);
        RaisePropertyChanged(() => ShowGallery);
      }
    }

    public string LastTimeShotAtText
    {
      get => _lastTimeShotAtText;
      set
      {
        SetProperty(ref _lastTimeShotAtText, value);
        
        RaisePropertyChanged(() => HasShotAtLocation);
      }

    }

    public MvxObservableCollection<BaseItemViewModel> GunsWhoShotHere
    {
      get => _gunsWhoShotHere;
      set
      {
        SetProperty(ref _gunsWhoShotHere, value);
        RaisePropertyChanged(() => HasGunsWhoShotHere);
        RaisePropertyChanged(() => ShowGunBadge);
        RaisePropertyChanged(() => GunBadgeText);
      }
    }

    public string LocationBagRange
    {
      get => _locationBagRange;
      set => SetProperty(ref _locationBagRange, value);
    }
    
    public bool HasGunsWhoShotHere => GunsWhoShotHere?.Count > 0;
    /// <summary>
    /// Only eight gun rows are built, so the badge counts the rest: with 11 distinct guns,
    /// ShowGunBadge is true and GunBadgeText is +3.
    /// </summary>
    public bool ShowGunBadge => _amountGunsSelected > 8;
    public string GunBadgeText => $"+{_amountGunsSelected - 8}";
    public bool HasShotAtLocation => !string.IsNullOrWhiteSpace(LastTimeShotAtText);
    public bool ShowGallery => LocationImages?.Count > 0;
    public string LocationDescription => ExploreItem?.Description ?? string.Empty;

    /// <summary>
    /// A null cover on a Location becomes an empty string before the Cloudinary transform, whereas
    /// an advert's null cover stays null.
    /// </summary>
    public string LocationCoverImage => IsAdvert
      ? ExploreItem?.CoverImage
      : (ExploreItem?.CoverImage ?? string.Empty).ToCloudinaryUrl(_coverImageOptions);

    public string LocationName => ExploreItem.Title;
    /// <summary>
    /// Any item that is not an advert is cast to Location here.
    /// </summary>
    public Coordinates LocationCoordinates => IsAdvert ? null : ((Location)ExploreItem).Coordinates;
    /// <summary>
    /// Builds a new list on every read rather than caching one.
    /// </summary>
    public ICollection<QuarryItemViewModel> LocationQuarry => ReturnQuarryList();
    
    /// <summary>
    /// Compares the exact runtime type, so a subclass of Advert would not count as an advert.
    /// </summary>
    public bool IsAdvert => ExploreItem.GetType() == typeof(Advert);

    /// <summary>
    /// Creates a new command each time the property is read. The tapped item's SelectedIndex tells
    /// the gallery where to open within the full LocationImages collection.
    /// </summary>
    public IMvxCommand GoToGalleryCommand => new MvxCommand<SmallGalleryItemViewModel>(item =>
    {
      AnalyticsService.TrackEvent("LocationDetails", new Dictionary<string,string> { { "Navigation" , "Navigate to Gallery screen" } });
      _selectedItem = item;
      NavigationService.Navigate<GalleryViewModel, GalleryViewModel.Parameters>(
        new GalleryViewModel.Parameters
        {
          SelectedIndex = _selectedItem.SelectedIndex,
          Images = LocationImages,
          ImageName = IsAdvert ? StringResources.AdvertImagesTitle : null
        });
    });

    /// <summary>
    /// This and OpenLocationMapCommand have a can-execute delegate that returns false, so a binding
    /// that honors CanExecute keeps them disabled.
    /// </summary>
    public IMvxCommand GetDirectionsCommand => new MvxCommand(GetDirections, () => false);
    public IMvxCommand GoToEnquireCommand => new MvxCommand(GoToEnquire);
    public IMvxCommand OpenLocationMapCommand => new MvxCommand(OpenLocationMap, () => false);
    public IMvxCommand OpenGunsWhoShotHereCommand => new MvxCommand(OpenGunsWhoShotHere);
    public IMvxAsyncCommand OpenLastTimeShotAtCommand => new MvxAsyncCommand(OpenLastTimeShotAtAsync);
    public IMvxCommand RecommendCommand => new MvxCommand(OpenRecommendations);

    public LocationDetailsViewModel(IShootService shootService, IMapService mapService, 
      ILocationService locationService, IMvxNavigationService navigationService, IUserInteractionService userInteractionService, 
      IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService)
      : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
    {
      _shootService = shootService;
      _mapService = mapService;
      _locationService = locationService;
    }

    public override void Prepare(Parameters parameter)
    {
      if (parameter != null)
      {
        ExploreItem = parameter.ExploreItem;
        _userLocation = parameter.UserLocation;

        // Only Locations have a bag range; for adverts LocationBagRange stays unset.
        if (ExploreItem is Location location)
        {
          LocationBagRange = location.BagRangeMinText;
        }
      }
    }

    /// <summary>
    /// Runs InitialLoad on every appearance, not just the first.
    /// </summary>
    public override async void ViewAppeared()
    {
      base.ViewAppeared();

      await InitialLoad();
    }

    public async Task InitialLoad()
    {
      // Adverts are already complete in the passed item, so they only need their gallery built,
      // with no fetch.
      if (IsAdvert)
      {
        BuildImageItems(ExploreItem.Images);
        return;
      }
        
      // Cancelling the previous source makes an earlier load that is still awaiting the service
      // throw when it resumes, so only the newest load updates the screen.
      _loadImagesCancellationTokenSource?.Cancel();
      _loadImagesCancellationTokenSource = new CancellationTokenSource();
      
      try
      {
        var location = await GetLocationDetailsAsync(_loadImagesCancellationTokenSource.Token);

        // A missing location leaves the item from Prepare in place.
        if(location == null)
          return;
        
        // Replacing ExploreItem re-raises every derived property, so the screen shows the fetched
        // data.
        ExploreItem = location;
        
        if (ExploreItem is Location shootLocation)
        {
          if (shootLocation.LastVisitedEvent != null)
          {
            LastTimeShotAtText = $"{StringResources.LastShotAt}{shootLocation.LastVisitedEvent.Date.ToFullDateString()}";
          }
          
          // The count is computed before the GunsWhoShotHere setter runs, because the setter
          // raises ShowGunBadge and GunBadgeText, which read the count this call stores.
          GunsWhoShotHere = BuildGunsItemViewModel(shootLocation);
        }
          
        BuildImageItems(ExploreItem.Images);
      }
      catch (System.Exception e)
      {
        // Every exception type lands here, OperationCanceledException included, and is logged and
        // shown as a server error alert.
        var properties = new Dictionary<string, string> { { "LocationDetails", "InitialLoad Exception" } };
        AnalyticsService.TrackError(e, properties);
        UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
      }
    }

    private async Task<Location> GetLocationDetailsAsync(CancellationToken cancellationToken)
    {
      var location = await _locationService.GetLocationByIdAsync(ExploreItem.Id);
      // The token is checked only after the service returns, since the call itself does not
      // receive it; a superseded request therefore finishes but its result is dropped.
      cancellationToken.ThrowIfCancellationRequested();

      return location;
    }

    private void BuildImageItems(ICollection<string> images)
    {
      // Null or empty image lists leave LocationImages untouched.
      if (images.IsNullOrEmpty())
        return;
      
      var smallGalleryList = new List<SmallGalleryItemViewModel>();

      for (var currIndex = 0; currIndex < images.Count; currIndex++)
      {
        var currImage = images.ElementAt(currIndex);
        
        // The loop index becomes the item's SelectedIndex, matching its position in the gallery
        // collection.
        var item = new SmallGalleryItemViewModel(currIndex, currImage, SmallGalleryOptions);
        smallGalleryList.Add(item);
      }

      LocationImages = new MvxObservableCollection<SmallGalleryItemViewModel>(smallGalleryList);
    }

    private ICollection<QuarryItemViewModel> ReturnQuarryList()
    {
      var returnQuarryList = new List<QuarryItemViewModel>();
      // Adverts or a null Quarry give an empty list, not null.
      if (ExploreItem is Location location && location.Quarry != null)
      {
        foreach (var currQuarry in location.Quarry)
        {
          var quarryItem = new QuarryItemViewModel
          {
            QuarryName = currQuarry.Name
          };

          returnQuarryList.Add(quarryItem);
        }
      }
      
      return returnQuarryList;
    }

    private void GetDirections()
    {
      AnalyticsService.TrackEvent("LocationDetails", new Dictionary<string,string> { { "Click" , "Get directions to location" } });
      // Does nothing for adverts or for Locations without coordinates.
      if (ExploreItem is Location location && location.Coordinates != null)
      {
        _mapService.OpenNativeMap( location.Title, location.Coordinates.Latitude, location.Coordinates.Longitude );
      }
    }
    
    private void GoToEnquire()
    {
      // Adverts open their external link in the browser, and Locations open the enquiry screen
      // with the location.
      if (ExploreItem is Advert advert)
      {
        PlatformService.OpenUrlInBrowser(advert.AdvertExternalLink);
      }
      else if (ExploreItem is Location location)
      {
        NavigationService.Navigate<EnquiryViewModel, EnquiryViewModel.Parameters>(
          new EnquiryViewModel.Parameters
          {
            Location = location
          });
      }
    }

    private void OpenLocationMap()
    {
      AnalyticsService.TrackEvent("LocationDetails", new Dictionary<string,string> { { "Navigation" , "Navigate to Location map screen" } });
      // Each is-double test fails when any link of its null-conditional chain is null, so
      // navigation needs a known user position and a Location with coordinates.
      if (_userLocation?.Latitude is double && (ExploreItem as Location)?.Coordinates?.Latitude is double)
      {
        NavigationService.Navigate<LocationMapViewModel, LocationMapViewModel.Parameters>(
          new LocationMapViewModel.Parameters
          {
            Location = ExploreItem as Location,
            UserLocation = _userLocation
          });
      }
    }

    private void OpenGunsWhoShotHere()
    {
      AnalyticsService.TrackEvent("LocationDetails", new Dictionary<string,string> { { "Navigation" , "Navigate to In Common List screen" } });
      // Passes the capped list of at most eight guns, not the full distinct set.
      NavigationService.Navigate<InCommonListViewModel, InCommonListViewModel.Parameters >(new InCommonListViewModel.Parameters
      {
        ScreenTitle = StringResources.GunsWhoShotHereTitle,
        Items = GunsWhoShotHere,
        CanClickOnCells = true,
        ComingFromLocationDetails = true
      });
    }

    private async Task OpenLastTimeShotAtAsync()
    {
      // Adverts and Locations with no last visit do nothing.
      if (ExploreItem is Location location && location.LastVisitedEvent != null)
      {
        try
        {
          IsBusy = true;
          // IsBusy is cleared in finally, so it resets whether the fetch and navigation succeed or
          // throw; errors here are only logged, with no alert.
          var shoot = await _shootService.GetShootFromIdAsync(location.LastVisitedEvent.ShootId);
          AnalyticsService.TrackEvent("LocationDetails", new Dictionary<string, string> {{"Click", "Opens last time shoot at location"},{ "Navigation", "Navigate to Upcoming Shoot screen" }});
          await NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(
            new UpcomingShootViewModel.Parameters
            {
              SelectedItemViewModel = new ShootEventItemViewModel(shoot, null, GunOptions, _shootService.GetUserStatusForEvent(shoot), false, true)
            });
        }
        catch (System.Exception e)
        {
          var properties = new Dictionary<string, string> { { "LocationDetails", "OpenLastTimeShotAtAsync Exception" } };
          AnalyticsService.TrackError(e, properties);
        }
        finally
        {
          IsBusy = false;
        }
      }
    }

    private MvxObservableCollection<BaseItemViewModel> BuildGunsItemViewModel(Location location)
    {
      var gunsViewModels = new List<BaseItemViewModel>();
      if (location.GunsVisitedLocation != null)
      {
        // Repeat visits by one gun collapse to a single entry by Id before counting.
        var filteredGunsWhoShotHere = location.GunsVisitedLocation.DistinctBy(gun => gun.Id).ToList();
        for (var currIndex = 0; currIndex < filteredGunsWhoShotHere.Count; currIndex++)
        {
          // Stops at eight rows, while the full distinct count is still stored below for the
          // badge.
          if (gunsViewModels.Count >= 8)
            break;

          gunsViewModels.Add(new GunsInviteGunItemViewModel(filteredGunsWhoShotHere.ToList()[currIndex], GunOptions));
        }

        _amountGunsSelected = filteredGunsWhoShotHere.Count;
      }

      return new MvxObservableCollection<BaseItemViewModel>(gunsViewModels);
    }

    private void OpenRecommendations()
    {
      AnalyticsService.TrackEvent("LocationDetails", new Dictionary<string,string> { { "Click" , "Recommends location to guns" }, { "Navigation" , "Navigate to Gun Invite screen" } });
      // For an advert, RecommendLocation is null because the as cast fails.
      NavigationService.Navigate<GunsInviteViewModel, GunsInviteViewModel.Parameters>(new GunsInviteViewModel.Parameters
      {
        RecommendScreen = true,
        RecommendLocation = ExploreItem as Location
      });
    }
  }
}
