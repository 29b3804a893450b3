/*
 * Presents SimpleGunPickerViewModel in the shoot container's content frame with a back-stack
 * entry, using the invite-participants layout and adding no code beyond the base fragment.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.Models;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Shoots;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("SimpleGunPickerFragment")]
    class SimpleGunPickerFragment : BaseFragment<SimpleGunPickerViewModel>
    {
        protected override int LayoutId => Resource.Layout.layout_invite_participants_view;
    }
}
