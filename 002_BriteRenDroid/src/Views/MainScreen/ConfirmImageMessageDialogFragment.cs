using Android.Runtime;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.MainScreen;
using MvvmCross.Droid.Views.Attributes;

namespace BriteRen.Droid.Views.MainScreen
{
    /// <summary>
    /// Shown as a dialog over the activity that hosts the guns container view model.
    /// </summary>
    [MvxDialogFragmentPresentation(ActivityHostViewModelType = typeof(GunsContainerViewModel))]
    [Register("ConfirmImageMessageDialogFragment")]
    public class ConfirmImageMessageDialogFragment : BaseDialogFragment<ConfirmImageMessageViewModel>
    {
        protected override int LayoutId => Resource.Layout.dialog_fragment_confirm_image_message;
    }
}
