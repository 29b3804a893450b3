/*
 * Shows a shoot event's notes and an offline banner. The banner and offline button follow the view
 * model's `IsConnectedToInternet` flag in two ways: a property-change handler animates them
 * whenever the flag changes, and `OnResume` reapplies the offline state directly. Both paths need
 * the view references that `OnCreateView` caches in fields, so `OnCreateView` must run before
 * either of them.
 */
using System.ComponentModel;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;

using BriteRen.Common.ViewModels;
using BriteRen.Droid.Helpers;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentation(
        typeof(ShootsContainerViewModel),
        Resource.Id.content_frame,
        true,
        exitAnimation: Resource.Animation.slide_out_to_right,
        popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("briteren.droid.views.EventNoteFragment")]
    public class EventNoteFragment : BaseFragment<EventNoteViewModel>
    {
        private View _view;
        private TextView _offlineBannerView;
        private LinearLayout _offlineButtonView;

        protected override int LayoutId => Resource.Layout.EventNoteView;

        /// <summary>
        /// Caches the banner and button views that the later handlers depend on.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _view = view;

            var noteRecyclerView = view.FindViewById<MvxExpandableHeightRecyclerView>(Resource.Id.event_note_recyclerview);
            noteRecyclerView.Expanded = true;

            _offlineBannerView = view.FindViewById<TextView>(Resource.Id.offlineBanner);
            _offlineButtonView = view.FindViewById<LinearLayout>(Resource.Id.offlineButton);

            // `OnCreateView` may run more than once for the same fragment. Removing the handler
            // before adding it keeps exactly one subscription instead of stacking duplicates.
            ViewModel.PropertyChanged -= DoOnViewModelPropertyChanged;
            ViewModel.PropertyChanged += DoOnViewModelPropertyChanged;

            return view;
        }

        private void DoOnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Other property changes are ignored. The views are given `true` while offline and
            // `false` once the connection returns.
            if (args.PropertyName == nameof(ViewModel.IsConnectedToInternet))
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 300);
                _offlineButtonView.AnimateViewAlpha(!ViewModel.IsConnectedToInternet, 300);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            SetupOfflineBanner();
        }

        /// <summary>
        /// A change to the connection that happens while the fragment is not shown may never reach
        /// the handler. This method reapplies the offline state when the fragment resumes. It does
        /// nothing while connected, which leaves the views in their layout state.
        /// </summary>
        private void SetupOfflineBanner()
        {
            if (!ViewModel.IsConnectedToInternet)
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 0);
                _offlineButtonView.AnimateViewAlpha(!ViewModel.IsConnectedToInternet, 0);
            }
        }
    }
}
