/*
 * Runs an enquiry form: it finds its child views, wires slider, keyboard and close handlers, sets
 * field hints and input types, binds the bag-size slider and the email and phone fields to
 * EnquiryViewModel, then sets up three contact-preference checkboxes that act as a single choice.
 * OnCreateView runs these steps in a fixed order because every later step uses the fields that
 * FindViews fills. Slider changes reach BagSizeMin and BagSizeMax both through event handlers and
 * through the binding set. On each resume the checkboxes go back to "no preference" and the phone
 * text is cleared.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using FFImageLoading.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Plugins.Visibility;
using BriteRen.Common.Resources;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// The fragment is shown in the content_frame of the activity that hosts
    /// ExploreDetailsContainerViewModel; the true argument adds it to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.content_frame, true)]
    [Register("briteren.droid.views.EnquireFragment")]
    public class EnquireFragment : BaseFragment<EnquiryViewModel>
    {
        LinearLayout _backgroundView;
        LinearLayout _notesLayoutView;
        EditText _notesEditText;
        CustomEditTextView _phoneNumber;
        CustomEditTextView _email;
        CustomRangeSliderControl _slider;
        TextView _maxBagSize;
        CheckBox _noPreferenceCheckBox;
        CheckBox _phoneCheckBox;
        CheckBox _emailCheckBox;
        LinearLayout _phoneNumberView;
        LinearLayout _emailView;
        ImageView _closeButton;
        LinearLayout _notesBackground;
        LinearLayout _preferanceBackground;

        protected override int LayoutId => Resource.Layout.enquiry_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base class inflates LayoutId; if it returns null, every setup step below is
            // skipped and null is returned.
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            if (view != null)
            {
                // Must run first: Actions, SetupView, SetupBindings and HandleContactPreference
                // all dereference the fields assigned here.
                FindViews(view);

                Actions();

                SetupView();

                SetupBindings();

                HandleContactPreference();
            }


            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // OnResume runs after OnCreateView, so this state is applied last. Only the phone text
            // is cleared here; the email text and the visibility of the phone and email rows keep
            // the values left by the last checkbox click.
            _noPreferenceCheckBox.Checked = true;
            _emailCheckBox.Checked = false;
            _phoneCheckBox.Checked = false;
            _phoneNumber.EditText.Text = string.Empty;
        }

        void FindViews(View view)
        {
            _backgroundView = view.FindViewById<LinearLayout>(Resource.Id.baseView);
            _notesLayoutView = view.FindViewById<LinearLayout>(Resource.Id.notesLayoutView);
            _notesEditText = view.FindViewById<EditText>(Resource.Id.notesEditText);
            _phoneNumber = view.FindViewById<CustomEditTextView>(Resource.Id.enquiryPhoneNumber);
            _email = view.FindViewById<CustomEditTextView>(Resource.Id.enquiryEmail);
            _slider = view.FindViewById<CustomRangeSliderControl>(Resource.Id.rangeSlider);
            _maxBagSize = view.FindViewById<TextView>(Resource.Id.maxBagSize);
            _noPreferenceCheckBox = view.FindViewById<CheckBox>(Resource.Id.noPreferenceCheckBox);
            _phoneCheckBox = view.FindViewById<CheckBox>(Resource.Id.phonePreferenceCheckBox);
            _emailCheckBox = view.FindViewById<CheckBox>(Resource.Id.emailPreferenceCheckBox);
            _phoneNumberView = view.FindViewById<LinearLayout>(Resource.Id.phoneNumberView);
            _emailView = view.FindViewById<LinearLayout>(Resource.Id.emailView);
            _closeButton = view.FindViewById<ImageView>(Resource.Id.closeButton);
            _notesBackground = view.FindViewById<LinearLayout>(Resource.Id.notesBackground);
            _preferanceBackground = view.FindViewById<LinearLayout>(Resource.Id.preferenceBackground);
        }


        void Actions()
        {
            _slider.UpperValueChanged += (sender, e) =>
            {
                // Writes the slider value straight to the view model, alongside the binding on
                // MaxSelectedValue in SetupBindings.
                ViewModel.BagSizeMax = _slider.GetSelectedMaxValue();
            };

            _slider.LowerValueChanged += (sender, e) =>
            {
                ViewModel.BagSizeMin = _slider.GetSelectedMinValue();
            };

            _notesLayoutView.Click += (s, args) =>
            {
                // The notes field is made focusable in touch mode first, so that RequestFocus can
                // take effect on a touch screen before the keyboard opens.
                _notesEditText.FocusableInTouchMode = true;
                _notesEditText.RequestFocus();
                _notesEditText.ShowKeyboard();
            };

            _closeButton.Click += (sender, e) =>
            {
                // Uses the host activity's view model, not this fragment's, so the close button
                // closes the container screen.
                Activity.ViewModel.CloseCommand.Execute();
            };

            // When the user presses Done on the phone field, focus can move on to the email field
            // (see HandlePhoneOnActionDone).
            _phoneNumber.OnActionDone = HandlePhoneOnActionDone;

            _email.OnActionDone = (sender, e) => HideKeyboard();

            _notesBackground.Click += (s, args) => { HideKeyboard(); };

            _preferanceBackground.Click += (s, args) => { HideKeyboard(); };
        }

        void SetupView()
        {
            _email.HintMessage = StringResources.Email;
            _email.ErrorMessage = StringResources.EmailNotValid;
            _email.ShowRequiredIndicator = true;
            // Sets the raw input type to web email address, so an email-style keyboard is shown.
            _email.EditText.SetRawInputType(InputTypes.TextVariationWebEmailAddress);
            // Invisible keeps the error line's space in the layout, so the form does not shift
            // when the ShowEmailErrorMessage binding later shows it.
            _email.ErrorTextView.Visibility = ViewStates.Invisible;

            _phoneNumber.HintMessage = StringResources.Phone;
            _phoneNumber.ShowRequiredIndicator = true;
            _phoneNumber.EditText.SetRawInputType(InputTypes.ClassPhone);
            _phoneNumber.ErrorTextView.Visibility = ViewStates.Invisible;

            _maxBagSize.Text = ViewModel.LocationMaxBagSize;
            // LocationMaxBagSize must parse as a float in the current culture; for example, "40"
            // sets the slider's upper bound to 40 and the label to "40".
            _slider.MaxValue = float.Parse(ViewModel.LocationMaxBagSize);
        }


        void SetupBindings()
        {
            var set = this.CreateBindingSet<EnquireFragment, EnquiryViewModel>();

            #region BagSize

            set.Bind(_slider).For(v => v.MinSelectedValue).To(vm => vm.BagSizeMin);
            set.Bind(_slider).For(v => v.MaxSelectedValue).To(vm => vm.BagSizeMax);

            #endregion

            #region Email

            set.Bind(_email.EditText).For(v => v.Text).To(vm => vm.Email);
            set.Bind(_phoneNumber.EditText).For(v => v.Text).To(vm => vm.PhoneNumber);
            // The converter turns the bool ShowEmailErrorMessage into a visibility: true shows the
            // error text and false hides it.
            set.Bind(_email.ErrorTextView).For(v => v.Visibility).To(vm => vm.ShowEmailErrorMessage).WithConversion<MvxVisibilityValueConverter>();

            #endregion

            // None of the bindings above take effect until Apply is called.
            set.Apply();
        }


        void HandleContactPreference()
        {
            // The starting state is "no preference", with both the phone and email rows visible as
            // set in the layout.
            _noPreferenceCheckBox.Checked = true;

            _noPreferenceCheckBox.Click += (sender, args) =>
            {
                // "No preference" shows both rows. The margins set by the other two handlers are
                // then reset to 0dp below the phone row and 12dp above the email row.
                PreferenceSelected(true, false, false, ViewStates.Visible, ViewStates.Visible);
                var emailParams = (LinearLayout.LayoutParams)_emailView.LayoutParameters;
                var phoneParams = (LinearLayout.LayoutParams)_phoneNumberView.LayoutParameters;
                // The modified params are assigned back to LayoutParameters so that the view lays
                // itself out again; changing the object's fields alone does not do this.
                phoneParams.BottomMargin = 0.DpToPixels();
                emailParams.TopMargin = 12.DpToPixels();
                _emailView.LayoutParameters = emailParams;
                _phoneNumberView.LayoutParameters = phoneParams;
            };

            _phoneCheckBox.Click += (sender, args) =>
            {
                // "Phone" shows only the phone row and adds an 18dp bottom margin below it.
                PreferenceSelected(false, true, false, ViewStates.Visible, ViewStates.Gone);
                var phoneParams = (LinearLayout.LayoutParams)_phoneNumberView.LayoutParameters;
                phoneParams.BottomMargin = 18.DpToPixels();
                _phoneNumberView.LayoutParameters = phoneParams;
            };

            _emailCheckBox.Click += (sender, args) =>
            {
                // "Email" shows only the email row and sets its top margin to 14dp.
                PreferenceSelected(false, false, true, ViewStates.Gone, ViewStates.Visible);
                var emailParams = (LinearLayout.LayoutParams)_emailView.LayoutParameters;
                emailParams.TopMargin = 14.DpToPixels();
                _emailView.LayoutParameters = emailParams;
            };
        }

        void HideKeyboard()
        {
            _backgroundView.HideKeyboard();
        }

        /// <summary>
        /// Hides the keyboard. If the email row is visible, focus moves to the email field and the
        /// keyboard opens again there.
        /// </summary>
        private void HandlePhoneOnActionDone(object o, EventArgs e)
        {
            HideKeyboard();
            if (_emailView.Visibility == ViewStates.Gone)
                return;

            _email.EditText.RequestFocus();
            _email.EditText.ShowKeyboard();
        }

        /// <summary>
        /// Called by each preference click. It leaves exactly one box checked, sets the visibility
        /// of both rows, and clears both text fields, so switching preference discards any phone
        /// number or email already typed.
        /// </summary>
        void PreferenceSelected(bool noPreference, bool phone, bool email, ViewStates phoneViewStates,
            ViewStates emailViewStates)
        {
            _noPreferenceCheckBox.Checked = noPreference;
            _phoneCheckBox.Checked = phone;
            _emailCheckBox.Checked = email;
            _phoneNumberView.Visibility = phoneViewStates;
            _emailView.Visibility = emailViewStates;
            _email.EditText.Text = string.Empty;
            _phoneNumber.EditText.Text = string.Empty;
        }
    }
}
