/*
 * Builds the login form inside the sign-in container. It configures the two custom text fields for
 * email and password and binds their inner edit texts to the view model's `Username` and
 * `Password`. Pressing Done on the password field hides the keyboard and runs `LoginCommand`,
 * while tapping the surrounding layout only dismisses the keyboard. The field references are
 * cached first, because the bindings and keyboard handling both use them.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.Resources;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views.SignIn
{
    [MvxFragmentPresentationAttribute(
        typeof(SignInContainerViewModel),
        Resource.Id.content_frame,
        true,
        Resource.Animation.slide_in_from_right,
        Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left,
        Resource.Animation.slide_out_to_left)]
    [Register("briteren.droid.views.LoginFragment")]
    public class LoginFragment : BaseFragment<LoginViewModel>
    {
        private RelativeLayout _parentLayout;
        private CustomEditTextView _email;
        private CustomEditTextView _password;

        protected override int LayoutId => Resource.Layout.LoginView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _parentLayout = view.FindViewById<RelativeLayout>(Resource.Id.loginView);
            _email = view.FindViewById<CustomEditTextView>(Resource.Id.username);
            _password = view.FindViewById<CustomEditTextView>(Resource.Id.password);

            // Hiding the keyboard before executing the command clears focus from both fields
            // before the login runs.
            _password.OnActionDone = (sender, e) =>
            {
                HideKeyboard();
                ViewModel.LoginCommand.Execute();
            };

            // Tapping outside the fields dismisses the keyboard without submitting.
            _parentLayout.Click += (sender, e) => { HideKeyboard(); };

            _email.HintMessage = StringResources.Email;
            _email.ShowRequiredIndicator = false;
            // `SetRawInputType` changes only the content type and leaves other text view state as
            // it was.
            _email.EditText.SetRawInputType(InputTypes.TextVariationEmailAddress);

            _password.HintMessage = StringResources.Password;
            _password.ShowRequiredIndicator = false;
            _password.EditText.SetRawInputType(InputTypes.TextVariationPassword);
            // The raw input type does not switch on masking by itself, so the password
            // transformation is set explicitly to hide the typed characters.
            _password.EditText.TransformationMethod = PasswordTransformationMethod.Instance;

            // Bindings are applied after the custom fields are configured. They target each
            // field's inner `EditText`, not the custom wrapper view.
            SetupBindings();

            return view;
        }

        private void SetupBindings()
        {
            var bindingSet = this.CreateBindingSet<LoginFragment, LoginViewModel>();
            bindingSet.Bind(_email.EditText).For(v => v.Text).To(vm => vm.Username);
            bindingSet.Bind(_password.EditText).For(v => v.Text).To(vm => vm.Password);
            bindingSet.Apply();
        }

        /// <summary>
        /// Shared by the Done action and the background tap: it dismisses the keyboard through the
        /// parent layout and then drops focus from both fields.
        /// </summary>
        private void HideKeyboard()
        {
            _parentLayout.HideKeyboard();
            _email.ClearFocusEditText();
            _password.ClearFocusEditText();
        }
    }
}
