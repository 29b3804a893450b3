/*
 * Shows a fixed list of shoot items handed in through navigation. Tapping one opens the
 * upcoming-shoot screen for that item. Nothing is loaded here: Prepare fills the list once, and a
 * null parameter leaves it empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class SelectShootViewModel : BaseListViewModel<ShootEventItemViewModel, SelectShootViewModel.Parameters>
    {
        public class Parameters
        {
            public List<ShootEventItemViewModel> Shoots { get; set; }
        }

        public SelectShootViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }

        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                Items.AddRange(parameter.Shoots);
                // Items is filled in place, so this explicit notification refreshes bindings that
                // observe the property itself.
                RaisePropertyChanged(() => Items);
            }
        }

        protected override Task OnItemClickAsync(ShootEventItemViewModel item)
        {
            AnalyticsService.TrackEvent("SelectShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Upcoming Shoot screen" } });
            // Navigation is started without being awaited. The method then returns the base
            // handler's task, so the base click behavior still runs.
            NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(new UpcomingShootViewModel.Parameters { SelectedItemViewModel = item });
            return base.OnItemClickAsync(item);
        }
    }
}
