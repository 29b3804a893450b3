/*
 * Runs a search screen that asks the gun service for matches to the typed query and shows them as
 * one list of gun and location rows. Setting the query to blank, or to two or more characters,
 * empties the list and hands off to the base reload. LoadMore swaps in a new cancellation source
 * for each request, so only the latest search can fill the list or clear Loading. Tapping a row
 * hides the keyboard, logs an analytics event, closes the screen and navigates to a page chosen by
 * the row's type.
 */
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace BriteRen.Common.ViewModels
{
    public class SearchViewModel : BaseListViewModel<SearchItemViewModel, ViewModelParameterBase>
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IGunService _gunService;
        private readonly IShootService _shootService;
        /// <summary>
        /// Replaced on every LoadMore call; canceling the old source marks the earlier search as
        /// stale.
        /// </summary>
        private CancellationTokenSource _loadSearchResultsCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Written by each LoadMore that finishes; when true, the finally block leaves Loading and
        /// the no-results flag as they are.
        /// </summary>
        private bool _canceledOperation = false;
        public override string SearchQuery
        {
            get => base.SearchQuery;
            set
            {
                base.SearchQuery = value;

                // For example, typing "a" changes nothing, "ab" reloads, and clearing the box
                // reloads with an empty query.
                if (string.IsNullOrWhiteSpace(SearchQuery) || SearchQuery.Length >= 2) ReloadAll();
            }
        }
        /// <summary>
        /// Each read builds a new command instance.
        /// </summary>
        public IMvxAsyncCommand CancelSearchCommand => new MvxAsyncCommand(OnCloseAsync);
        /// <summary>
        /// True only when the base class reports no data, a query is entered and no search is
        /// running.
        /// </summary>
        public bool ShowNoResultsMessage => ShowNoDataMessage && !string.IsNullOrWhiteSpace(SearchQuery) && !Loading;
        public EventHandler HideKeyboard;

        public SearchViewModel(
            IAuthenticationService authenticationService,
            IGunService gunService,
            IShootService shootService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _gunService = gunService;
            _shootService = shootService;
        }

		protected override Task OnItemClickAsync(SearchItemViewModel item)
		{
            HideKeyboard?.Invoke(this, null);

            switch (item)
            {
                // Gun rows are matched first; any other row type falls to default and only reaches
                // the base handler.
                case var _ when item is GunSearchItemViewModel gitem:
                    AnalyticsService.TrackEvent("Search", new Dictionary<string, string> { { "Gun Item", "Navigate to In Common Screen" } });
                    // Called without awaiting; it cancels any pending search before navigation
                    // starts.
                    OnCloseAsync();
                    NavigationService.Navigate<InCommonViewModel, InCommonViewModel.Parameters>(new InCommonViewModel.Parameters { ComingFromSearch = true, Gun = gitem.Gun });
                    break;
				case var _ when item is LocationSearchItemViewModel litem:
					// Location rows built from shoots carry a Shoot and open the upcoming shoot
					// page with the user's status for that event.
					if(litem.Shoot == null)
					{
						AnalyticsService.TrackEvent("Search", new Dictionary<string, string> { { "Location Item", "Navigate to Location Details Screen" } });
						OnCloseAsync();
						NavigationService.Navigate<LocationDetailsViewModel, LocationDetailsViewModel.Parameters>(new LocationDetailsViewModel.Parameters { ExploreItem = litem.Location });
					} else
					{
						AnalyticsService.TrackEvent("Search", new Dictionary<string, string> { { "Location Item With Shoot", "Navigate to Upcoming Shoot Screen" } });
						OnCloseAsync();
						NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(new UpcomingShootViewModel.Parameters { SelectedItemViewModel = new ShootEventItemViewModel(litem.Shoot, null, null, _shootService.GetUserStatusForEvent(litem.Shoot)) });
					}
					break;

                default:
                    break;
            }

			return base.OnItemClickAsync(item);
		}

		protected override Task ReloadAll()
        {
            // A fresh empty collection keeps rows from the previous query from showing while the
            // new one loads.
            Items = new MvxObservableCollection<SearchItemViewModel>();

            return base.ReloadAll();
        }

        protected override async Task LoadMore()
        {
            Loading = true;
            RaisePropertyChanged(() => ShowNoResultsMessage);

            // Cancel the earlier search before replacing its source, so its late result is thrown
            // away.
            _loadSearchResultsCancellationTokenSource?.Cancel();
            _loadSearchResultsCancellationTokenSource = new CancellationTokenSource();

            try
            {
                var searchResult = await GetSearchResults(_loadSearchResultsCancellationTokenSource.Token);

                // Reset on success, and on failure below, so a later result clears Loading in the
                // finally block.
                _canceledOperation = false;

                // When Count is zero, Items stays as it was, which after ReloadAll is the empty
                // list.
                if (searchResult.Count > 0) BuildSearchResultItems(searchResult);
            }
            catch (OperationCanceledException)
            {
                // A newer request has set Loading and will clear it itself.
                _canceledOperation = true;
            }
            catch (Exception e)
            {
                _canceledOperation = false;
                var message = new Dictionary<string, string> { { "Search", "Search Exception" } };
                AnalyticsService.TrackError(e, message);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                // Example: search A is canceled by search B, so A skips this block; when B
                // finishes, it clears Loading and refreshes the no-results flag.
                if (!_canceledOperation)
                {
                    Loading = false;
                    _canceledOperation = false;
                    RaisePropertyChanged(() => ShowNoResultsMessage);
                }
            }
        }

        public override Task OnCloseAsync()
        {
            _loadSearchResultsCancellationTokenSource?.Cancel();

            return base.OnCloseAsync();
        }

        private async Task<SearchResult> GetSearchResults(CancellationToken cancellationToken)
        {
            var searchResult = new SearchResult();
            searchResult = await _gunService.SearchFor(SearchQuery);
            // The service call gets no token, so a superseded search still runs to the end and is
            // only dropped here.
            cancellationToken.ThrowIfCancellationRequested();
            return searchResult;
        }

        private void BuildSearchResultItems(SearchResult searchResult)
        {
            // Rows are built in a temporary list and assigned once, in the order guns, then
            // locations, then shoots.
            var tmpItems = new MvxObservableCollection<SearchItemViewModel>();

            foreach (var item in searchResult.Guns)
            {
                tmpItems.Add(new GunSearchItemViewModel(item));
            }

            foreach (var item in searchResult.Locations)
            {
                tmpItems.Add(new LocationSearchItemViewModel(item));
            }

			foreach (var item in searchResult.Shoots)
			{
				tmpItems.Add(new LocationSearchItemViewModel(item));
			}

			Items = tmpItems;
        }
    }
}
