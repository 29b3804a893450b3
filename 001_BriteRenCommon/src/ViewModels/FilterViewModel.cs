/*
 * Holds the state of a filter screen (bag size, distance and chosen quarries) and turns it into a
 * PickedFilterOptionsMessage for other parts of the app. Prepare copies the incoming values in,
 * and the sliders and the quarry collection then change them. Choosing quarries opens
 * SelectionViewModel and subscribes once to FilterByMessage; the picked items come back through
 * HandleFilterValuesPicked. Applying or resetting publishes the options and closes the screen.
 * UnsubscribeMessages drops that subscription and clears the stored token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Common;
using BriteRen.Common.Presenters;

namespace BriteRen.Common.ViewModels
{
    public class FilterViewModel : BaseViewModel<FilterViewModel.Parameters>
    {
        private readonly IMvxMessenger _messenger;

        public class Parameters
        {
            public MvxObservableCollection<SelectionItemViewModel> QuarryItems;
            public int BagSize;
            public int Distance;
            public bool ShowDistanceFilter;
        }

        private MvxSubscriptionToken _pickFilterValueSubscriptionToken;

        private MvxObservableCollection<SelectionItemViewModel> _quarryItems;

        /// <summary>
        /// A distance of 250 means no distance limit: GetFormatedDistance shows the National text
        /// at this value, and reset restores it.
        /// </summary>
        private const float _maxDistance = 250f;
        private float _distance = _maxDistance;
        private float _bagSize;

        private bool _showDistanceFilter;

        public float BagSize
        {
            get => _bagSize;
            set
            {
                SetProperty(ref _bagSize, value);
                // BagSizeText is derived from BagSize, so it must be raised here or the label
                // keeps showing the old value.
                RaisePropertyChanged(() => BagSizeText);
            }
        }

        public float Distance
        {
            get => _distance;
            set
            {
                SetProperty(ref _distance, value);
                // Same for DistanceFromUser, which formats Distance through GetFormatedDistance.
                RaisePropertyChanged(() => DistanceFromUser);
            }
        }

        public bool ShowDistanceFilter
        {
            get => _showDistanceFilter;
            set => SetProperty(ref _showDistanceFilter, value);
        }

        /// <summary>
        /// Values under 400 show as the bare number, for example 150 shows "150", while 400 or more
        /// gets a plus sign and shows "400+".
        /// </summary>
        public string BagSizeText => BagSize < 400
            ? $"{BagSize}"
            : $"{BagSize}+";

        public string DistanceFromUser => $"{StringResources.Distance} {GetFormatedDistance()}";

        public string SelectedQuarry => BuildSelectedQuarryString();
        
        public IMvxCommand SelectQuarryCommand => new MvxCommand(HandleSelectQuarryButtonClick);

        public IMvxCommand ResetCommand => new MvxCommand(HandleResetButtonClick);

        public IMvxCommand ApplyFiltersCommand => new MvxCommand(PublishFilterOptions);

        public FilterViewModel(
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
        }

        public override void Prepare(Parameters parameter)
        {
            // With no parameter, the defaults stay in place: distance 250, bag size 0 and no
            // quarry items.
            if (parameter is null) return;
            _quarryItems = parameter.QuarryItems;
            BagSize = parameter.BagSize;
            Distance = parameter.Distance;
            ShowDistanceFilter = parameter.ShowDistanceFilter;
        }

        public override void UnsubscribeMessages()
        {
            // The token is set to null after unsubscribing, so the next quarry selection
            // subscribes again.
            if (_pickFilterValueSubscriptionToken != null)
            {
                _messenger.Unsubscribe<FilterByMessage>(_pickFilterValueSubscriptionToken);
                _pickFilterValueSubscriptionToken = null;
            }
        }

        #region Private methods

        /// <summary>
        /// Sends the integer parts of the slider values, so a distance of 37.9 is published as 37.
        /// The analytics entry and the message carry the same values.
        /// </summary>
        private void PublishFilterOptions()
        {
            AnalyticsService.TrackEvent("Filter", new Dictionary<string, string>
            {
                {
                    "Current Filters",
                    $"BagSize = {(int) BagSize}, Distance = {(int) Distance}, QuarryItems = {(_quarryItems is null ? null : string.Join(", ", _quarryItems.Select(quarry => quarry.Caption)))}"
                }
            });
            _messenger.Publish(new PickedFilterOptionsMessage(
                this,
                _quarryItems,
                (int)BagSize,
                (int)Distance));

            // After publishing, iOS closes the screen with OnCloseAsync, and every other platform
            // ends the flow with a presentation hint.
            if (PlatformService.DeviceOS() == DeviceType.iOS)
            {
                OnCloseAsync();
            }
            else
            {
                ChangePresentation(new FinishCurrentFlowPresentationHint());
            }
        }

        private async void HandleSelectQuarryButtonClick()
        {
            // Subscribes only on the first click. The token is kept so UnsubscribeMessages can
            // remove it, and so repeated clicks do not add more handlers.
            if (_pickFilterValueSubscriptionToken is null)
            {
                _pickFilterValueSubscriptionToken = _messenger.Subscribe<FilterByMessage>(HandleFilterValuesPicked);
            }

            // The same collection is handed to the selection screen, so its items and their
            // Selected flags are shared with it.
            var parameter = new SelectionViewModel.Parameters
            {
                Items = _quarryItems
            };
            await NavigationService.Navigate<SelectionViewModel, SelectionViewModel.Parameters>(parameter);
        }

        private void HandleFilterValuesPicked(FilterByMessage message)
        {
            AnalyticsService.TrackEvent("Filter", new Dictionary<string, string>
            {
                {"Quarry", "Picked new quarry items to filter"}
            });
           // Replaces the whole collection with the one from the message, then raises
           // SelectedQuarry so the summary is rebuilt.
           _quarryItems = message.Items;
            RaisePropertyChanged(() => SelectedQuarry);
        }

        private void HandleResetButtonClick()
        {
            AnalyticsService.TrackEvent("Filter", new Dictionary<string, string>
            {
                {"Reset", "User reseted filters"}
            });
            BagSize = 0;
            Distance = _maxDistance;

            // Clears Selected on each existing item. The new collection holds those same item
            // objects, not copies.
            if (_quarryItems != null && _quarryItems.Count > 0)
                _quarryItems = new MvxObservableCollection<SelectionItemViewModel>(_quarryItems.Select(item =>
                {
                    item.Selected = false;
                    return item;
                }));

            RaisePropertyChanged(() => SelectedQuarry);

            // Reset also applies: it publishes the cleared options and closes the screen, just as
            // Apply does.
            PublishFilterOptions();
        }

        /// <summary>
        /// Lists the captions of the selected items in collection order, separated by commas. For
        /// example, if A and C of A, B, C are selected, the result is "A, C". If the collection is
        /// null or nothing is selected, the result is SelectedQuarryAll.
        /// </summary>
        private string BuildSelectedQuarryString()
        {
            var result = StringResources.SelectedQuarryAll;
            var isFirstValue = true;
            if (_quarryItems?.Any(item => item.Selected) == true)
            {
                result = string.Empty;

                for (var i = 0; i < _quarryItems.Count; i++)
                {
                    if (_quarryItems[i].Selected)
                    {
                        var separator = isFirstValue ? string.Empty : ", ";
                        result += $"{separator}{_quarryItems[i].Caption}";
                        isFirstValue = false;
                    }
                }
            }

            return result;
        }

        private string GetFormatedDistance()
        {
            var result = StringResources.National;

            // A distance below 1 shows as 1 mile, so 0.4 reads "1" and 37.9 reads "37" after the
            // int cast.
            if (Distance < _maxDistance)
            {
                var resultValue = (int) (Distance < 1
                    ? 1 // in case if user set distance below 1 mile
                    : Distance);

                // Mile is pluralized by the integer value, so the text reads as a count followed
                // by "away", for example "12" with the plural form.
                result = $"{resultValue} {StringResources.Mile.Pluralize(resultValue)} {StringResources.Away}";
            }

            return result;
        }

        #endregion
    }
}
