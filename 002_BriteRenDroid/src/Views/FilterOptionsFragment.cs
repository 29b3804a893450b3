/*
 * Shows the selection view model's layout as a fragment in the content frame, added to the back
 * stack. It can be hosted by either the shoots container or the explore details container. All of
 * its behavior comes from the base fragment and the layout.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Common;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// Both hosts use the same slide animations: entering slides in from the left and exiting
    /// slides out to the right, while popping back uses the opposite pair.
    /// </summary>
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.fragment_content, addToBackStack: true, enterAnimation: Resource.Animation.slide_in_left, exitAnimation: Resource.Animation.slide_out_right, popEnterAnimation: Resource.Animation.slide_in_right, popExitAnimation:Resource.Animation.slide_out_left)]
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.fragment_content, addToBackStack: true, enterAnimation: Resource.Animation.slide_in_left, exitAnimation: Resource.Animation.slide_out_right, popEnterAnimation: Resource.Animation.slide_in_right, popExitAnimation:Resource.Animation.slide_out_left)]
    public class FilterOptionsFragment : BaseFragment<SelectionViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_selection;
    }
}
