/*
 * Offline information screen that pairs fragment_offline_info_screen with
 * OfflineInfoScreenViewModel through BaseFragment and adds no view logic.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Offline;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.Offline
{
    /// <summary>
    /// Pushed into the shoots container's content_frame and kept on the back stack; only the exit
    /// and pop-enter slides are set, int.MinValue leaving the others unset.
    /// </summary>
    [Register("OfflineInfoScreenFragment")]
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true,
        int.MinValue, Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left, int.MinValue)]
    public class OfflineInfoScreenFragment : BaseFragment<OfflineInfoScreenViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_offline_info_screen;
    }
}
