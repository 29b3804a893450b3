/*
 * Feedback categories numbered from 1: General is 1, Events is 2, and so on up to
 * RecommendNewShoot at 6. Each carries a CaptionAttribute label string.
 */
using BriteRen.Common.CustomAttributes;

namespace BriteRen.Common
{
    public enum  FeedbackTypes
    {
        [Caption("FeedbackTypeGeneral")] General = 1,
        [Caption("FeedbackTypeEvents")] Events ,
        [Caption("FeedbackTypeMessaging")] Messaging,
        [Caption("FeedbackTypeLocations")] Locations,
        [Caption("FeedbackTypeGameCard")] GameCard ,
        [Caption("FeedbackTypeNewLocation")] RecommendNewShoot
    }
}
