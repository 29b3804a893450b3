/*
 * Holds an offer's title, cover image, external link and expiry as read-only values. The
 * constructor converts the expiry from a Unix timestamp once, through DateTimeHelper.
 */
using System;
using BriteRen.Common.Helpers;

namespace BriteRen.Common.Models
{
    public class Offer
    {
        public string Title { get; }
        public string CoverImage { get; }
        public string OfferExternalLink { get; }
        public DateTime ExpiryDate { get; }

        public Offer(string title, string coverImage, string offerExternalLink, long expiryDate)
        {
            Title = title;
            CoverImage = coverImage;
            OfferExternalLink = offerExternalLink;
            ExpiryDate = DateTimeHelper.UnixTimeStampToDateTime(expiryDate, true);
        }
    }
}
