/*
 * Shows the invite screen with a gun list and a syndicate list. It can be presented inside three
 * container view models, each through its own presentation attribute using the same content frame
 * and animations. On the first view creation, the view model's syndicate and gun image size
 * options are converted from dp to pixels. Every view creation then looks up both lists and sets
 * Expanded on them.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.Guns
{
    [MvxFragmentPresentation(
   typeof(ShootsContainerViewModel),
   Resource.Id.content_frame, true,
   Resource.Animation.slide_in_from_right,
   Resource.Animation.slide_out_to_right,
   Resource.Animation.slide_in_from_left,
   Resource.Animation.slide_out_to_left)
    ]
    [MvxFragmentPresentation(
   typeof(GunsContainerViewModel), 
   Resource.Id.content_frame, true,
   Resource.Animation.slide_in_from_right,
   Resource.Animation.slide_out_to_right,
   Resource.Animation.slide_in_from_left,
   Resource.Animation.slide_out_to_left)
    ]
    [MvxFragmentPresentation(
   typeof(ExploreDetailsContainerViewModel),
   Resource.Id.content_frame, true,
   Resource.Animation.slide_in_from_right,
   Resource.Animation.slide_out_to_right,
   Resource.Animation.slide_in_from_left,
   Resource.Animation.slide_out_to_left)
    ]
    [Register("briteren.droid.views.GunsInviteFragment")]
    public class GunsInviteFragment : BaseFragment<GunsInviteViewModel>
    {
        /// <summary>
        /// Kept for the fragment's lifetime because the size options are rewritten in place, so
        /// converting them a second time would change them again.
        /// </summary>
        private bool _setUpImageSize = true;
        CustomComponents.MvxExpandableHeightListView _gunsList;
        CustomComponents.MvxExpandableHeightListView _syndicateList;

        protected override int LayoutId => Resource.Layout.fragment_invite_to_gun;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // A null view from the base class is returned as is, skipping the conversion and the
            // list setup.
            if (view == null)
            {
                return null;
            }

            if (_setUpImageSize)
            {
                _setUpImageSize = false;

                ViewModel.SyndicateOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Height);
                ViewModel.SyndicateOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Width);

                ViewModel.GunOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.GunOptions.Height);
                ViewModel.GunOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.GunOptions.Width);
            }

            // _gunsList is filled from the syndicateList id and _syndicateList from listSyndicate,
            // so keep this pairing in mind when the layout ids change.
            _gunsList = view.FindViewById<CustomComponents.MvxExpandableHeightListView>(Resource.Id.syndicateList);
            _syndicateList = view.FindViewById<CustomComponents.MvxExpandableHeightListView>(Resource.Id.listSyndicate);

            // Expanded is set on every view creation because each new view brings new list
            // instances.
            _gunsList.Expanded = true;
            _syndicateList.Expanded = true;

            return view;
        }
    }
}
