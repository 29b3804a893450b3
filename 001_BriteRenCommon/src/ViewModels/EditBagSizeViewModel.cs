/*
 * Loads the shoot id and the current requested bag size from navigation parameters, lets the user
 * change the size, and saves it through the shoot service. On success it publishes the new size
 * and closes. On a false result or an exception it shows the server error alert and stays open.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Changes the bag size the host asks for. Only the requested size is sent; the server keeps
    /// the recorded bag.
    /// </summary>
    public class EditBagSizeViewModel : BaseViewModel<EditBagSizeViewModel.Parameters>
    {
        public class Parameters
        {
            public string BagSize { get; set; }

            public string EventId { get; set; }
        }

        private readonly IShootService _shootService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Kept from Prepare and sent unchanged; it stays null if no parameter was given.
        /// </summary>
        private string _eventId;
        private int _bagSize;

        public int BagSize
        {
            get => _bagSize;
            set => SetProperty(ref _bagSize, value);
        }

        public IMvxAsyncCommand SaveBagSizeCommand => new MvxAsyncCommand(SaveBagSizeAsync);

        public EditBagSizeViewModel(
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

        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _eventId = parameter.EventId;
                // The size arrives as text: "12" gives 12, while "", null or "abc" give 0.
                BagSize = int.TryParse(parameter.BagSize, out var bagSize) ? bagSize : 0;
            }
        }

        private async Task SaveBagSizeAsync()
        {
            try
            {
                IsBusy = true;
                AnalyticsService.TrackEvent("EditBagSize", new Dictionary<string, string> { { "Data", "Changes the requested bag size" } });

                // The Bag carries only the requested size; its second part is left null.
                if (await _shootService.UpdateRequestedBagSizeAsync(_eventId, new Bag(BagSize, null)))
                {
                    // Listeners get the new size before the screen closes.
                    _messenger.Publish(new BagSizeMessage(this, BagSize));
                    await NavigationService.Close(this);
                    return;
                }

                // A false result from the service leaves the screen open behind a server error
                // alert.
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            catch (Exception e)
            {
                // Exceptions are tracked, then reported to the user with the same alert as a false
                // result.
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "EditBagSize", "SaveBagSizeAsync Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                // Cleared on every path, including the early return after closing.
                IsBusy = false;
            }
        }
    }
}
