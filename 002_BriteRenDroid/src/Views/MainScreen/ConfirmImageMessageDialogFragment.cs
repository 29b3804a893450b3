using Android.Runtime;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Droid.Views.MainScreen;
using MvvmCross.Droid.Views.Attributes;

namespace BriteRen.Droid.Views.MainScreen
{
    /// <summary>
    /// Shown as a dialog over the chat's activity, which hosts the gun chat container view model.
    /// </summary>
    [MvxDialogFragmentPresentation(ActivityHostViewModelType = typeof(GunChatContainerViewModel))]
    [Register("ConfirmImageMessageDialogFragment")]
    public class ConfirmImageMessageDialogFragment : BaseDialogFragment<ConfirmImageMessageViewModel>
    {
        protected override int LayoutId => Resource.Layout.dialog_fragment_confirm_image_message;
    }
}
