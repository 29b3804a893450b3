/*
 * Shows a registration form as a fragment inside the sign-in container, with fields for first and
 * last name, email, password, repeated password, phone number and voucher code. OnCreateView looks
 * up the views, wires the keyboard-dismiss handlers, then calls SetupView for hints, input types
 * and error settings and SetupBindings to link each field's text to the view model. The email and
 * repeat-password error labels are shown or hidden by view-model flags. Finishing input in the
 * repeat-password field hides the keyboard and runs RegisterUserCommand. The dialog layouts and
 * confirm button are looked up but not used in this class.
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
    /// Uses the same presentation as the other sign-in fragments: the SignInContentFrame of the
    /// container's host, added to the back stack, with the same slide animators.
    /// </summary>
    [MvxFragmentPresentation(typeof(SignInContainerViewModel), Resource.Id.SignInContentFrame, true, Resource.Animation.animator_slide_in_right, Resource.Animation.animator_slide_out_right, Resource.Animation.animator_slide_in_left, Resource.Animation.animator_slide_out_left)]
    [Android.Runtime.Register("briteren.droid.views.SignupFragment")]
    public class SignupFragment : BaseFragment<SignupViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_signup;

        private LinearLayout _backgroundLayout;

        private LinearLayout _mainRegisterDialogLayout;
        private LinearLayout _thankYouDialogLayout;
        private Button _registerConfirmButton;

        private CustomEditTextView _firstName;
        private CustomEditTextView _lastName;
        private CustomEditTextView _email;
        private CustomEditTextView _password;
        private CustomEditTextView _repeatPassword;
        private CustomEditTextView _phoneNumberField;
        private CustomEditTextView _voucherField;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // If the base returns null, no view is looked up, nothing is wired and null is
            // returned.
            if (view != null)
            {
                _backgroundLayout = view.FindViewById<LinearLayout>(Resource.Id.main_fragment_layout);

                _mainRegisterDialogLayout = view.FindViewById<LinearLayout>(Resource.Id.main_register_dialog_layout);
                _thankYouDialogLayout = view.FindViewById<LinearLayout>(Resource.Id.thank_you_dialog_layout);
                _registerConfirmButton = view.FindViewById<Button>(Resource.Id.register_confirm_button);

                _firstName = view.FindViewById<CustomEditTextView>(Resource.Id.sign_up_first_name_edit_text_view);
                _lastName = view.FindViewById<CustomEditTextView>(Resource.Id.sign_up_last_name_edit_text_view);
                _email = view.FindViewById<CustomEditTextView>(Resource.Id.email_edit_text_view);

                _password = view.FindViewById<CustomEditTextView>(Resource.Id.password_edit_text_view);
                _repeatPassword = view.FindViewById<CustomEditTextView>(Resource.Id.repeat_password_edit_text_view);
                _phoneNumberField = view.FindViewById<CustomEditTextView>(Resource.Id.phone_number_edit_text_view);
                _voucherField = view.FindViewById<CustomEditTextView>(Resource.Id.voucher_code_edit_text_view);

                // The repeat-password field is the one that submits the form, so the done handler
                // there registers the user after the keyboard and every field's focus have been
                // cleared.
                _repeatPassword.OnActionDone = new EventHandler((sender, e) =>
                {
                    HideKeyboard();
                    ViewModel.RegisterUserCommand.Execute();
                });

                // Tapping the background only dismisses the keyboard; it does not submit.
                _backgroundLayout.Click += (sender, e) =>
                    {
                        HideKeyboard();
                    };

                // SetupView runs before SetupBindings, so hints and input types are set before the
                // bound values reach the fields.
                SetupView();
                SetupBindings();
            }

            return view;
        }

        private void SetupView()
        {
            _firstName.HintMessage = StringResources.FirstName;

            _lastName.HintMessage = StringResources.LastName;

            _email.HintMessage = StringResources.Email;
            _email.ErrorMessage = ErrorResources.EmailNotValid;
            _email.EditText.SetRawInputType(Android.Text.InputTypes.TextVariationEmailAddress);

            _password.HintMessage = StringResources.Password;
            // SetRawInputType alone does not mask characters, so the next line sets
            // PasswordTransformationMethod to show dots instead of the typed text.
            _password.EditText.SetRawInputType(InputTypes.TextVariationPassword);
            _password.EditText.TransformationMethod = PasswordTransformationMethod.Instance;

            _repeatPassword.ErrorMessage = ErrorResources.PasswordDoNotMatch;
            _repeatPassword.HintMessage = StringResources.RepeatPassword;
            _repeatPassword.EditText.SetRawInputType(InputTypes.TextVariationPassword);
            _repeatPassword.EditText.TransformationMethod = PasswordTransformationMethod.Instance;

            _phoneNumberField.HintMessage = StringResources.PhoneNumber;
            // ClassPhone requests a phone-number keyboard for this field.
            _phoneNumberField.EditText.SetRawInputType(InputTypes.ClassPhone);

            _voucherField.HintMessage = StringResources.VoucherCode;
            // The voucher field is optional: its error label is hidden for good, no required
            // marker is shown, and no error binding is set up for it.
            _voucherField.ErrorTextView.Visibility = ViewStates.Gone;
            _voucherField.ShowRequiredIndicator = false;
        }

        private void SetupBindings()
        {
            var bindingSet = this.CreateBindingSet<SignupFragment, SignupViewModel>();

            bindingSet.Bind(_firstName.EditText).For(v => v.Text).To(vm => vm.FirstName);
            bindingSet.Bind(_lastName.EditText).For(v => v.Text).To(vm => vm.LastName);
            bindingSet.Bind(_email.EditText).For(v => v.Text).To(vm => vm.Email);
            // MvxVisibilityValueConverter turns the boolean into a view state: true gives Visible,
            // and false gives Gone, so a hidden label takes up no space.
            bindingSet.Bind(_email.ErrorTextView).For(v => v.Visibility).To(vm => vm.ShowEmailErrorMessage)
                .WithConversion<MvxVisibilityValueConverter>();

            bindingSet.Bind(_password.EditText).For(v => v.Text).To(vm => vm.Password);
            bindingSet.Bind(_phoneNumberField.EditText).For(v => v.Text).To(vm => vm.PhoneNumber);
            bindingSet.Bind(_voucherField.EditText).For(v => v.Text).To(vm => vm.VoucherCode);
            bindingSet.Bind(_repeatPassword.EditText).For(v => v.Text).To(vm => vm.RepeatPassword);
            // The repeat-password error label has two bindings, one for visibility and one for its
            // text, so the view model can change both the message and whether it shows.
            bindingSet.Bind(_repeatPassword.ErrorTextView).For(v => v.Visibility).To(vm => vm.ShowRepeatPasswordErrorMessage)
                .WithConversion<MvxVisibilityValueConverter>();
            bindingSet.Bind(_repeatPassword.ErrorTextView).For(v => v.Text).To(vm => vm.RepeatPasswordErrorMessage);

            // Nothing declared in the set takes effect until Apply runs, so it must stay after the
            // last Bind.
            bindingSet.Apply();
        }

        /// <summary>
        /// Clears focus on every field, so none keeps input while the keyboard is hidden.
        /// </summary>
        private void HideKeyboard()
        {
            // The keyboard is hidden through the background layout first; the fields are then
            // cleared in form order.
            _backgroundLayout.HideKeyboard();

            _firstName.ClearFocusEditText();
            _lastName.ClearFocusEditText();
            _email.ClearFocusEditText();
            _password.ClearFocusEditText();
            _repeatPassword.ClearFocusEditText();
            _phoneNumberField.ClearFocusEditText();
            _voucherField.ClearFocusEditText();
        }
    }
}
