/*
 * Lets the user set a count for each quarry of one shoot and save it as the shoot's actual bag.
 * Prepare builds the editable rows from the shoot passed in and keeps that shoot in _shoot.
 * SaveBagAsync later rebuilds the bag from those rows and sends it with the shoot id. On success
 * it publishes the rows in a message and closes the screen; a failed save shows an alert and
 * leaves the screen open with the user's counts intact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Records the bag of a shoot: a count per quarry. Saving sends the whole bag and hands the
    /// rows back to the shoot screen.
    /// </summary>
    public class EditBagViewModel : BaseViewModel<EditBagViewModel.Parameters>
    {
        public class Parameters
        {
            public Shoot ShootDetails { get; set; }
        }

        private readonly IShootService _shootService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Set only by Prepare and read by SaveBagAsync, which replaces the ActualBag of this
        /// object's Bag in place.
        /// </summary>
        private Shoot _shoot;
        private MvxObservableCollection<EditBagItemViewModel> _listOfQuarry = new MvxObservableCollection<EditBagItemViewModel>();

        public MvxObservableCollection<EditBagItemViewModel> ListOfQuarry
        {
            get => _listOfQuarry;
            set => SetProperty(ref _listOfQuarry, value);
        }

        public IMvxAsyncCommand SaveBagCommand => new MvxAsyncCommand(SaveBagAsync);

        public EditBagViewModel(
            IShootService shootService,
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _shootService = shootService;
            _messenger = messenger;
        }

        /// <summary>
        /// Rows are the recorded quarry first (with their counts), then the shoot's birds and the
        /// estate's quarry, once per quarry id.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            _shoot = parameter?.ShootDetails;
            // Example: a recorded quarry with id 1 and a count of 5, shoot birds with ids 1 and 2,
            // and estate quarry with id 3 give three rows, for ids 1, 2 and 3, where the id 1 row
            // is the recorded one with its count. Any missing list counts as empty, so a null
            // parameter gives no rows.
            var quarry = (_shoot?.Bag?.ActualBag?.Quarry ?? new List<Quarry>())
                .Concat(_shoot?.Birds ?? new List<Quarry>())
                .Concat(_shoot?.Location?.Quarry ?? new List<Quarry>())
                .DistinctBy(item => item.Id)
                .Select(item => new EditBagItemViewModel(item));
            ListOfQuarry = new MvxObservableCollection<EditBagItemViewModel>(quarry);
        }

        private async Task SaveBagAsync()
        {
            try
            {
                IsBusy = true;
                AnalyticsService.TrackEvent("EditBag", new Dictionary<string, string> { { "Data", "Records the bag" } });
                // Every row goes into the new bag. A null shoot or bag throws here, and the catch
                // turns that into the server-error alert.
                _shoot.Bag.ActualBag = new ActualBag(ListOfQuarry.Select(item => new EditBagQuarryViewModel(item).Quarry).ToList());

                if (await _shootService.UpdateRequestedBagSizeAsync(_shoot.Id, _shoot.Bag))
                {
                    // The rows are published before the screen closes; nothing is published when
                    // the update returns false or throws.
                    _messenger.Publish(new QuarryListMessage(this, ListOfQuarry));
                    await NavigationService.Close(this);
                    return;
                }

                // Reached when the service answers false; the screen stays open so the user can
                // try again.
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "EditBag", "SaveBagAsync Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
