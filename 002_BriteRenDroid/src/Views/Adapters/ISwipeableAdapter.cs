/*
 * Lets an adapter handle a swipe at a row and report its status.
 */
using BriteRen.Common.Enum;

namespace BriteRen.Droid.Views.Adapters
{
    public interface ISwipeableAdapter
    {
        void Swipe(int swipePosition);
        ShootInvitationStatus GetItemStatus(int swipePosition);
    }
}
