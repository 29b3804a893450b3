/*
 * Feedback type selection screen that pairs fragment_feedback_type_select with
 * FeedbackTypeSelectViewModel through BaseFragment, with no view logic of its own.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.More
{
   /// <summary>
   /// Hosted in the More container's content_frame and added to the back stack; int.MinValue leaves
   /// the enter and pop-exit animations unset.
   /// </summary>
   [Register("FeedbackTypeSelectFragment")]
   [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true,
        int.MinValue, Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left, int.MinValue)]
    public class FeedbackTypeSelectFragment : BaseFragment<FeedbackTypeSelectViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_feedback_type_select;
    }
}
