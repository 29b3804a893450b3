/*
 * Shows pending invitations and enables swipe-left deletion on the sent-invitations list.
 * OnCreateView finds the list and listens to the view model's property changes. When
 * HasSentInvitations becomes true, a new ItemTouchHelper is attached to that list. A
 * SwipeToDeleteAdapter is then bound to InvitationsSentList, and it routes deletions to
 * ItemDeletedCommand.
 */
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.Adapters;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views.Guns
{
    [MvvmCross.Droid.Views.Attributes.MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true)]
    [Register("briteren.droid.views.PendingInvitationFragment")]
    public class PendingInvitationFragment : BaseFragment<PendingInvitationsViewModel>
    {
        /// <summary>
        /// This is set in OnCreateView. SetupSwipeToDelete relies on it, so property changes must
        /// not arrive before the view is created.
        /// </summary>
        private MvxExpandableHeightRecyclerView _invitesSentTable;
        private ItemTouchHelper _touchHelper;
        protected override int LayoutId => Resource.Layout.pending_invitations_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _invitesSentTable = view.FindViewById<MvxExpandableHeightRecyclerView>(Resource.Id.invites_sent_table);
            // Removing the handler before adding it keeps exactly one subscription when
            // OnCreateView runs again against the same view model.
            ViewModel.PropertyChanged -= DoOnViewModelPropertyChanged;
            ViewModel.PropertyChanged += DoOnViewModelPropertyChanged;
            return view;
        }

        private void DoOnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Swipe handling is wired only once sent invitations exist; every later true change
            // replaces the touch helper and the adapter.
            if (e.PropertyName == nameof(ViewModel.HasSentInvitations) && ViewModel.HasSentInvitations)
            {
                SetupSwipeToDelete();
            }
        }

        private void SetupSwipeToDelete()
        {
            // Only leftward swipes are registered on the sent-invitations list.
            var swipeToDeleteCallback = new SwipeToDeleteCallback(Context, _invitesSentTable, false, 0, ItemTouchHelper.Left);
            // The previous helper is detached first, so one swipe is handled once.
            _touchHelper?.AttachToRecyclerView(null);
            _touchHelper = new ItemTouchHelper(swipeToDeleteCallback);
            _touchHelper.AttachToRecyclerView(_invitesSentTable);
            // The adapter is rebuilt on each setup, so its items come from the view model's
            // current InvitationsSentList.
            _invitesSentTable.Adapter = new SwipeToDeleteAdapter<PendingInvitationItemViewModel>(ViewModel.InvitationsSentList, BindingContext, ViewModel.ItemDeletedCommand);
        }
    }
}
