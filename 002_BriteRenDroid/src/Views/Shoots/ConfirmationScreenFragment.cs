/*
 * Shows the confirmation screen for ConfirmationScreenViewModel. It can be presented inside three
 * different containers, and each one puts it in ShootContentFrame with the same slide animations
 * and a back-stack entry. Both lifecycle overrides only delegate to the base class.
 * ShootsContainerActivity ignores the back button while this screen is on top and is not the only
 * back-stack entry.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Shoots;

namespace BriteRen.Droid.Views.Shoots
{
    /// <summary>
    /// There is one attribute per host container view model. Each names the same frame id, so any
    /// host layout must contain ShootContentFrame.
    /// </summary>
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, enterAnimation: Resource.Animation.slide_in_from_right, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left, popExitAnimation: Resource.Animation.slide_out_to_left)]
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, enterAnimation: Resource.Animation.slide_in_from_right, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left, popExitAnimation: Resource.Animation.slide_out_to_left)]
    [MvxFragmentPresentation(typeof(GunsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, enterAnimation: Resource.Animation.slide_in_from_right, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left, popExitAnimation: Resource.Animation.slide_out_to_left)]
    public class ConfirmationScreenFragment : BaseFragment<ConfirmationScreenViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_confirmation_screen_layout;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is returned unchanged; this fragment adds no view setup of its own.
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            return view;

        }
    }
}
