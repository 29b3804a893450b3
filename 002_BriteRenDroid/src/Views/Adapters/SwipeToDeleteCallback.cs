/*
 * Lets the user swipe list rows but never drag them: ItemTouchHelper asks GetSwipeDirs for each
 * row whether it may be swiped, and after a swipe OnSwiped passes the row's position to the
 * adapter's Swipe. Both read the adapter from the RecyclerView given to the constructor, not from
 * the callback's own arguments.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using MvvmCross.Droid.Support.V7.RecyclerView;
using BriteRen.Common.Enum;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.Adapters
{
    /// <summary>
    /// Swipe handling for a list whose adapter is an ISwipeableAdapter. With shootsOnly, only shoot
    /// rows the user does not host can be swiped (not section headers or adverts).
    /// </summary>
    public class SwipeToDeleteCallback : ItemTouchHelper.SimpleCallback
    {
        private readonly RecyclerView _recyclerView;
        private readonly bool _shootsOnly;

        public SwipeToDeleteCallback(Context context, RecyclerView recyclerView, bool shootsOnly, int dragDirs, int swipeDirs)
            : base(dragDirs, swipeDirs)
        {
            _recyclerView = recyclerView;
            _shootsOnly = shootsOnly;
        }

        public override int GetSwipeDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            if (_shootsOnly)
            {
                // An MvvmCross view holder's DataContext is the view model bound to that row.
                var isShoot = (viewHolder as IMvxRecyclerViewHolder)?.DataContext is ShootEventItemViewModel;
                var adapter = _recyclerView.GetAdapter() as ISwipeableAdapter;
                if (!isShoot || adapter?.GetItemStatus(viewHolder.AdapterPosition) == ShootInvitationStatus.Host)
                {
                    // Zero swipe directions makes the row unswipeable.
                    return 0;
                }
            }

            // The swipe directions given to the constructor.
            return base.GetSwipeDirs(recyclerView, viewHolder);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            // Returning false means a drag never moves a row.
            return false;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            (_recyclerView.GetAdapter() as ISwipeableAdapter)?.Swipe(viewHolder.AdapterPosition);
        }
    }
}
