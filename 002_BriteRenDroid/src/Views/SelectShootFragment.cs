/*
 * Shows the shoot-selection screen in the shoots container's content frame, with slide animations.
 * The fragment supplies only its layout; all behaviour comes from the base fragment and its view
 * model.
 */
using Android.OS;
using Android.Runtime;

using MvvmCross.Droid.Views.Attributes;

using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentationAttribute(
        typeof(ShootsContainerViewModel),
        Resource.Id.content_frame,
        true,
        exitAnimation: Resource.Animation.slide_out_to_right,
        popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("briteren.droid.views.SelectShootFragment")]
    public class SelectShootFragment : BaseFragment<SelectShootViewModel>
    {
        protected override int LayoutId => Resource.Layout.SelectShootView;
    }
}
