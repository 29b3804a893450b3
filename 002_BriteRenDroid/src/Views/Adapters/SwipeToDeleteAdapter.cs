using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using BriteRen.Common.Enum;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.Adapters
{
    /// <summary>
    /// Recycler adapter whose rows can be swiped away: a swipe hands the row's item to the
    /// delete command, and the view model removes it from the list.
    /// </summary>
    public class SwipeToDeleteAdapter<T> : MvxRecyclerAdapter, ISwipeableAdapter where T : BaseItemViewModel
    {
        private readonly ICommand _itemDeletedCommand;

        public SwipeToDeleteAdapter(IEnumerable<T> items, IMvxBindingContext bindingContext, ICommand itemDeletedCommand)
            : base((IMvxAndroidBindingContext)bindingContext)
        {
            _itemDeletedCommand = itemDeletedCommand;
            ItemsSource = items;
        }

        /// <summary>
        /// When the item cannot be deleted the swiped row is put back.
        /// </summary>
        public void Swipe(int swipePosition)
        {
            var item = ItemAt(swipePosition);
            if (item != null && _itemDeletedCommand.CanExecute(item))
            {
                _itemDeletedCommand.Execute(item);
            }
            else
            {
                NotifyItemChanged(swipePosition);
            }
        }

        /// <summary>
        /// The user's status on a shoot row; other rows report Invited.
        /// </summary>
        public ShootInvitationStatus GetItemStatus(int swipePosition)
        {
            return (ItemAt(swipePosition) as ShootEventItemViewModel)?.ShootInvitationStatus ?? ShootInvitationStatus.Invited;
        }

        private T ItemAt(int position)
        {
            return ItemsSource?.Cast<object>().ElementAtOrDefault(position) as T;
        }
    }
}
