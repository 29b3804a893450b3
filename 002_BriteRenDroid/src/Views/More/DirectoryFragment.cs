/*
 * Fragment showing the directory view model inside the More container's content frame, built from
 * the fragment_directory layout.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.More;
using MvvmCross.Droid.Views.Attributes;
namespace BriteRen.Droid.Views.More
{
    [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true)]
    [Register("DirectoryFragment")]
    public class DirectoryFragment : BaseFragment<DirectoryViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_directory;
    }
}
