/*
 * Shows the sign-in step where the user enters a new password and then confirms it. It finds two
 * custom password fields and a parent layout in the view that base.OnCreateView returns, masks
 * both fields and binds their text and the repeat field's error label to the view model. When the
 * user finishes typing in the repeat field, the keyboard is hidden, focus is cleared and the view
 * model's create-password command runs. Tapping the background only hides the keyboard and clears
 * focus. The lookups must follow base.OnCreateView, because the fields come from the view it
 * returns.
 */
using System;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Plugins.Visibility;
using BriteRen.Common.Resources;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// Presented inside the SignInContainerViewModel's ViewPager container and added to the back
    /// stack, with slide animations for enter, exit, pop-enter and pop-exit.
    /// </summary>
    [MvxFragmentPresentation(typeof(SignInContainerViewModel), Resource.Id.ViewPager, true, Resource.Animation.slide_in_from_right, Resource.Animation.slide_out_to_right, Resource.Animation.slide_in_from_left, Resource.Animation.slide_out_to_left)]
    public class CreateNewPasswordFragment : BaseFragment<CreateNewPasswordViewModel>
    {
        RelativeLayout _parentLayout;
        CustomEditTextView _password;
        CustomEditTextView _repeatPassword;

        protected override int LayoutId => Resource.Layout.fragment_createNewPassword;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _parentLayout = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
            _password = view.FindViewById<CustomEditTextView>(Resource.Id.passwordField);
            _repeatPassword = view.FindViewById<CustomEditTextView>(Resource.Id.repeatPasswordField);

            // Only the repeat field's Done action submits; the first field gets no such handler
            // here.
            _repeatPassword.OnActionDone = new EventHandler((sender, e) =>
            {
                HideKeyboard();
                ViewModel.CreateNewPasswordCommand.Execute();
            });

            _parentLayout.Click += (sender, e) =>
            {
                HideKeyboard();
            };

            SetupView();
            SetupBindings();

            return view;
        }

        void SetupView()
        {
            _repeatPassword.ErrorMessage = ErrorResources.PasswordDoNotMatch;

            _password.HintMessage = StringResources.Password;
            // SetRawInputType changes the keyboard variant without setting a transformation
            // method, so the next line is what actually masks the typed characters.
            _password.EditText.SetRawInputType(Android.Text.InputTypes.TextVariationPassword);
            _password.EditText.TransformationMethod = PasswordTransformationMethod.Instance;

            _repeatPassword.HintMessage = StringResources.RepeatPassword;
            _repeatPassword.EditText.SetRawInputType(Android.Text.InputTypes.TextVariationPassword);
            _repeatPassword.EditText.TransformationMethod = PasswordTransformationMethod.Instance;
        }

        void SetupBindings()
        {
            var set = this.CreateBindingSet<CreateNewPasswordFragment, CreateNewPasswordViewModel>();

            set.Bind(_password.EditText)
               .For(v => v.Text)
               .To(vm => vm.Password);

            // MvxVisibilityValueConverter maps true to Visible and false to Gone, so the error
            // label takes no space until the view model flags it.
            set.Bind(_repeatPassword.ErrorTextView)
               .For(v => v.Visibility)
               .To(vm => vm.ShowRepeatPasswordErrorMessage)
               .WithConversion<MvxVisibilityValueConverter>();

            set.Bind(_repeatPassword.ErrorTextView)
               .For(v => v.Text)
               .To(vm => vm.RepeatPasswordErrorMessage);

            set.Bind(_repeatPassword.EditText)
               .For(v => v.Text)
               .To(vm => vm.RepeatPassword);

            // Nothing is bound until Apply runs, and the set is built only after the fields were
            // found, so every binding target is non-null.
            set.Apply();
        }

        void HideKeyboard()
        {
            _parentLayout.HideKeyboard();
            _password.ClearFocusEditText();
            _repeatPassword.ClearFocusEditText();
        }
    }
}
