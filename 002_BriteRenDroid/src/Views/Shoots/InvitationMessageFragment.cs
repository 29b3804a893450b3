/*
 * Invitation message screen that can be pushed into the shoots, guns or explore-details container,
 * each with full slide animations. Beyond the layout set up by BaseFragment, its only behaviour is
 * letting a tap on the root view dismiss the soft keyboard.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views.Shoots
{
    /// <summary>
    /// The three presentation attributes let this fragment be shown inside any of these hosts, each
    /// using content_frame, the back stack and the same four slide animations.
    /// </summary>
    [Register("InvitationMessageFragment")]
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true,
        Resource.Animation.slide_in_from_right, Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left, Resource.Animation.slide_out_to_left)]
    [MvxFragmentPresentation(typeof(GunsContainerViewModel), Resource.Id.content_frame, true,
        Resource.Animation.slide_in_from_right, Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left, Resource.Animation.slide_out_to_left)]
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.content_frame, true,
        Resource.Animation.slide_in_from_right, Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left, Resource.Animation.slide_out_to_left)]
    public class InvitationMessageFragment : BaseFragment<InvitationMessageViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_invitation_message;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // A tap on the background, rather than on a child that handles it, hides the keyboard
            // so the user can dismiss it after typing the message.
            view.Click += (sender, e) =>
            {
                view.HideKeyboard();
            };

            return view;
        }
    }
}
