/*
 * Wraps one Offer for a list cell, exposing its expiry text and cover-image URL. Its command logs
 * the offer's title to analytics, then passes the offer's external link to a callback supplied by
 * the owning list. ExpiresIn and CoverImage are re-raised whenever Offer changes.
 */
using System;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using MvvmCross.Core.ViewModels;

namespace BriteRen.Common.ViewModels.More
{
    public class OfferItemViewModel : BaseItemViewModel
    {
        Offer offer;
        /// <summary>
        /// Supplied by the owning list; it is invoked with a null-conditional call, so a null
        /// callback skips opening the link while the analytics event is still sent.
        /// </summary>
        Action<string> _openExternalLink;
        CloudinaryOptions _cloudinaryOptions;
        IAnalyticsService _analyticsService;

        public Offer Offer
        {
            get => offer;
            set
            {
                SetProperty(ref offer, value);
                RaisePropertyChanged(() => ExpiresIn);
                RaisePropertyChanged(() => CoverImage);
            }
        }

        public string ExpiresIn => $"{StringResources.Expires} {offer.ExpiryDate.ToFullDateString()}";
        public string CoverImage => offer.CoverImage.ToCloudinaryUrlWithDefaultImage("res:empty.png", _cloudinaryOptions);

        public IMvxCommand OpenExternalLinkCommand => new MvxCommand(OpenOfferExternalLink);

        public OfferItemViewModel(Offer offer, Action<string> openExternalLink, CloudinaryOptions cloudinaryOptions, IAnalyticsService analyticsService)
        {
            Offer = offer;
            _openExternalLink = openExternalLink;
            _cloudinaryOptions = cloudinaryOptions;
            _analyticsService = analyticsService;
        }

        void OpenOfferExternalLink()
        {
            // The analytics event is recorded before the link callback runs.
            _analyticsService.TrackEvent("Offers", new System.Collections.Generic.Dictionary<string, string> { { "Selected Offer Title", Offer.Title} });
            _openExternalLink?.Invoke(Offer.OfferExternalLink);
        }
    }
}
