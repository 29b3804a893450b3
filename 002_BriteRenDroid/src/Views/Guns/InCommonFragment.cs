/*
 * Shows the in-common screen with a horizontally scrolling invitations list, and can be presented
 * in either the guns container or the explore-details container. The gun, syndicate and shoot
 * image size options in the view model are converted from dp to pixels once per fragment instance,
 * guarded by a flag, because the conversion overwrites the stored values. The layout manager, by
 * contrast, is created and attached on every view creation, since each new view contains a new
 * RecyclerView.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.EventArguments;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.Guns
{
    [MvxFragmentPresentation(
    typeof(GunsContainerViewModel),
    Resource.Id.content_frame, true,
    int.MinValue,
    Resource.Animation.slide_out_to_right,
    Resource.Animation.slide_in_from_left,
    int.MinValue)
    ]
    [MvxFragmentPresentation(
    typeof(ExploreDetailsContainerViewModel),
    Resource.Id.content_frame, true,
    int.MinValue,
    Resource.Animation.slide_out_to_right,
    Resource.Animation.slide_in_from_left,
    int.MinValue)]
    [Register("InCommonFragment")]
    public class InCommonFragment : BaseFragment<InCommonViewModel>
    {
        private bool _setUpImageSize = true;
        private RecyclerView _recyclerView;

        protected override int LayoutId => Resource.Layout.fragment_in_common;

        public override View OnCreateView(LayoutInflater inflater,
                                          ViewGroup container,
                                          Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            if (_setUpImageSize)
            {
                _setUpImageSize = false;

                // Each height and width is replaced by its converted value, so running this block
                // again would convert the converted numbers a second time.
                ViewModel.GunCloudinaryOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.GunCloudinaryOptions.Height);
                ViewModel.GunCloudinaryOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.GunCloudinaryOptions.Width);
                ViewModel.SyndicateCloudinaryOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.SyndicateCloudinaryOptions.Height);
                ViewModel.SyndicateCloudinaryOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.SyndicateCloudinaryOptions.Width);
                ViewModel.ShootCloudinaryOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.ShootCloudinaryOptions.Height);
                ViewModel.ShootCloudinaryOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.ShootCloudinaryOptions.Width);
            }

            // A false reverseLayout keeps the first invitation at the start edge of the horizontal
            // list.
            LinearLayoutManager layoutManager = new LinearLayoutManager(view.Context, GridLayoutManager.Horizontal, false);

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.inCommonInvitationsRecyclerView);

            _recyclerView.SetLayoutManager(layoutManager);

            return view;
        }
    }
}
