/*
 * Shows the offers list. It turns on the loading indicator as the view appears, then fetches
 * offers once the view has appeared and wraps each in an OfferItemViewModel. All items share one
 * Cloudinary size and one callback that opens links in the browser. Fetch failures are tracked to
 * analytics, and Loading is cleared in the finally block whether or not the fetch succeeds.
 */
using BriteRen.Common.ViewModels;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using MvvmCross.Core.Navigation;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;
using System;

namespace BriteRen.Common.ViewModels.More
{
    public class OffersViewModel : BaseListViewModel<OfferItemViewModel, ViewModelParameterBase>
    {
        private readonly IOfferService _offerService;

        /// <summary>
        /// One shared options instance sizes every item's cover image to 355 by 180.
        /// </summary>
        public CloudinaryOptions CloudinaryOptions = new CloudinaryOptions { Height = 180, Width = 355 };

        public OffersViewModel(IOfferService offerService,
                               IMvxNavigationService navigationService,
                               IUserInteractionService userInteractionService,
                               IPushNotificationService pushNotificationService,
                               IPlatformService platformService,
                               IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService) => _offerService = offerService;

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Setting Loading here shows the indicator before ViewAppeared starts the asynchronous
            // fetch.
            Loading = true;
        }

        /// <summary>
        /// As an async void override this cannot be awaited by its caller, so all exceptions are
        /// caught and tracked inside.
        /// </summary>
        public async override void ViewAppeared()
        {
            try
            {
                var offers = await _offerService.GetOffersAsync();
                // An empty result leaves Items unchanged.
                if (offers.Count > 0)
                {
                    BuildOffers(offers);
                }
            }
            catch (Exception e)
            {
                var information = new Dictionary<string, string> { { "Offers", "ViewAppeared Exception" } };
                AnalyticsService.TrackError(e, information);
            }
            finally
            {
                Loading = false;
            }
        }

        void BuildOffers(ICollection<Offer> offers)
        {
            var offersCollection = new MvxObservableCollection<OfferItemViewModel>();

            foreach (var offer in offers)
            {
                offersCollection.Add(new OfferItemViewModel(offer, OpenOfferExternalLink, CloudinaryOptions, AnalyticsService));
            }

            // The collection is built first and then assigned whole, replacing any earlier Items.
            Items = offersCollection;
        }

        void OpenOfferExternalLink(string externalLink)
        {
            // The browser is opened through InvokeOnMainThread, so the callback can be invoked
            // from item commands without regard to the calling thread.
            InvokeOnMainThread(() =>
            {
                PlatformService.OpenUrlInBrowser(externalLink);
            });
        }
    }
}
