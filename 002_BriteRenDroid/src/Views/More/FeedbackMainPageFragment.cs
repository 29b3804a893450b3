/*
 * Feedback main page screen that pairs the fragment_feedback_main_page layout with
 * FeedbackMainPageViewModel through BaseFragment and adds no view logic of its own.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.More;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.More
{
    /// <summary>
    /// Pushed into the More container's content_frame and kept on the back stack; only exit and
    /// pop-enter slides are set, int.MinValue leaving the others unset.
    /// </summary>
    [Register("FeedbackMainPageFragment")]
    [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true,
         int.MinValue, Resource.Animation.slide_out_to_right,
         Resource.Animation.slide_in_from_left, int.MinValue)]
    public class FeedbackMainPageFragment : BaseFragment<FeedbackMainPageViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_feedback_main_page;
    }
}
