/*
 * Lists every shoot that is not cancelled as one flat list, newest first, with no upcoming or past
 * sections. The list is fetched once when the view model initializes. Tapping a row opens that
 * shoot's gallery with the upload flag set. Load failures are logged and shown as the generic
 * server error alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Picks the shoot to add a photo to, from the home tray. The chosen shoot's gallery opens in
    /// upload mode, so going back leads to the shoot and then out of the flow.
    /// </summary>
    public class UploadPhotoToViewModel : BaseListViewModel<ShootEventItemViewModel, ViewModelParameterBase>
    {
        private readonly IShootService _shootService;

        /// <summary>
        /// The same image sizes as the shoots tab are passed to every row built in LoadMore.
        /// </summary>
        public CloudinaryOptions CloudinaryOptions { get; } = new CloudinaryOptions { Height = 110, Width = 110 };

        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions { Height = 22, Width = 22, Rounded = true };

        public UploadPhotoToViewModel(
            IShootService shootService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _shootService = shootService;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Base initialization completes before the shoots are fetched.
            await LoadMore();
        }

        /// <summary>
        /// Cancelled shoots are left out; the newest shoot comes first.
        /// </summary>
        protected override async Task LoadMore()
        {
            try
            {
                Loading = true;
                var shoots = await _shootService.GetShootEventsAsync();
                // For example, shoots dated the 1st, 5th and 3rd appear as 5th, 3rd, 1st. Past and
                // upcoming shoots are mixed together.
                Items = new MvxObservableCollection<ShootEventItemViewModel>(shoots
                    .Where(shoot => shoot.Status != ShootStatus.Cancelled)
                    .OrderByDescending(shoot => shoot.Date)
                    .Select(shoot => new ShootEventItemViewModel(shoot, CloudinaryOptions, SyndicateOptions, _shootService.GetUserStatusForEvent(shoot))));
            }
            catch (Exception e)
            {
                // On failure Items keeps its earlier contents; Loading is cleared in finally
                // either way.
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "UploadPhotoTo", "LoadMore Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                Loading = false;
            }
        }

        protected override Task OnItemClickAsync(ShootEventItemViewModel item)
        {
            AnalyticsService.TrackEvent("UploadPhotoTo", new Dictionary<string, string> { { "Navigation", "Navigates to Shoot Gallery screen" } });
            // The row's own Shoot model is passed on, not a copy fetched again.
            return NavigationService.Navigate<ShootEventGalleryViewModel, ShootEventGalleryViewModel.Parameters>(new ShootEventGalleryViewModel.Parameters
            {
                SelectedShoot = item.Shoot,
                NavigatedFromUpload = true
            });
        }
    }
}
