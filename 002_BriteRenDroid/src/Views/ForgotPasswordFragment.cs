/*
 * Shows a password-reset screen as a fragment inside the sign-in container, with one email field
 * whose text is bound to the view model's Email. OnCreateView finds the root layout and the email
 * field, wires the keyboard-dismiss handlers, sets up the field and then applies the binding.
 * Finishing input in the email field hides the keyboard and then runs ResetEmailCommand.
 */
using System;
using Android.Support.V4.App;

using Android.Text;
using Android.Text.Method;
using Android.Widget;
using FFImageLoading.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugins.Visibility;
using BriteRen.Common.Resources;

using BriteRen.Common.ViewModels;
using BriteRen.Common;
using MvvmCross.Droid.Views.Attributes;

using BriteRen.Droid.Extensions;
using Android.Util;
using Android.Views;
using BriteRen.Droid.Views.CustomComponents;
using static Android.Widget.TextView;
using Android.Provider;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// MvvmCross places this fragment in the SignInContentFrame of the SignInContainerViewModel's
    /// host and adds it to the back stack; the four animators are used for enter, exit, pop-enter
    /// and pop-exit.
    /// </summary>
    [MvxFragmentPresentation(typeof(SignInContainerViewModel), Resource.Id.SignInContentFrame, true, Resource.Animation.animator_slide_in_right, Resource.Animation.animator_slide_out_right, Resource.Animation.animator_slide_in_left, Resource.Animation.animator_slide_out_left)]
    [Android.Runtime.Register("briteren.droid.views.ForgotPasswordFragment")]

    public class ForgotPasswordFragment : BaseFragment<ForgotPasswordViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_forgot_password;

        private RelativeLayout _parentLayout;
        private CustomEditTextView _email;

        /// <summary>
        /// The base call must come first, because every FindViewById below searches the view it
        /// returns.
        /// </summary>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _parentLayout = view.FindViewById<RelativeLayout>(Resource.Id.mn_relative_layout);
            _email = view.FindViewById<CustomEditTextView>(Resource.Id.email_edit_text_view);

            // The keyboard is hidden and focus dropped before the reset command executes, so the
            // screen is already idle when the command runs.
            _email.OnActionDone = new EventHandler((sender, e) =>
            {
                HideKeyboard();
                ViewModel.ResetEmailCommand.Execute();
            });

            // Tapping empty space in the root layout dismisses the keyboard without running any
            // command.
            _parentLayout.Click += (sender, e) =>
                {
                    HideKeyboard();
                };

            _email.HintMessage = StringResources.Email;
            _email.ShowRequiredIndicator = false;

            // SetRawInputType only changes which keyboard is offered and leaves the key listener
            // and transformation as they were.
            _email.EditText.SetRawInputType(InputTypes.TextVariationEmailAddress);

            SetupBindings();

            return view;
        }

        private void SetupBindings()
        {
            // The binding reads _email, so OnCreateView must have assigned it before this runs.
            var bindingSet = this.CreateBindingSet<ForgotPasswordFragment, ForgotPasswordViewModel>();

            bindingSet.Bind(_email.EditText).For(v => v.Text).To(vm => vm.Email);
            bindingSet.Apply();
        }

        private void HideKeyboard()
        {
            // The keyboard is hidden through the root layout, and then the email field's focus is
            // cleared.
            _parentLayout.HideKeyboard();
            _email.ClearFocusEditText();
        }
    }
}
