/*
 * Profile edit screen. On first creation it converts the avatar image size from dp to pixels. It
 * wires the name and phone fields, with their hints, phone keyboard and keyboard dismissal. The
 * avatar is shown in a circle. The three text fields are bound to the view model. When the view
 * model raises OptionsPressed, a popup menu is built from the options it supplies, and choosing an
 * entry runs the matching action.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Resources;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;

namespace BriteRen.Droid.Views.More
{
    [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true)]
    [Register("briteren.droid.views.UpdateUserDetailsFragment")]
    public class UpdateUserDetailsFragment : BaseFragment<UpdateUserDetailsViewModel>
    {
        private RelativeLayout _backgroundLayout;
        private CustomEditTextView _firstName;
        private CustomEditTextView _lastName;
        private CustomEditTextView _phoneNumberField;
        /// <summary>
        /// Ensures AvatarOptions are converted once per fragment instance. A recreated view would
        /// otherwise rescale values that are already in pixels.
        /// </summary>
        private bool _setUpImageSize = true;
        protected override int LayoutId => Resource.Layout.fragment_update_user_details;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Unlike the offers screen, this runs after base.OnCreateView, so bindings created by
            // the base call may first see the unconverted size.
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.AvatarOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.AvatarOptions.Height);
                ViewModel.AvatarOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.AvatarOptions.Width);
            }
            _backgroundLayout = view.FindViewById<RelativeLayout>(Resource.Id.background_layout);
            _firstName = view.FindViewById<CustomEditTextView>(Resource.Id.first_name_edit_text);
            _lastName = view.FindViewById<CustomEditTextView>(Resource.Id.last_name_edit_text);
            _phoneNumberField = view.FindViewById<CustomEditTextView>(Resource.Id.field_phone_number);
            // Finishing the last name, or tapping the background, dismisses the keyboard and
            // removes focus from the name fields.
            _lastName.OnActionDone += (sender, e) => HideKeyboard();
            _backgroundLayout.Click += (sender, e) => HideKeyboard();
            _firstName.HintMessage = StringResources.FirstName;
            _lastName.HintMessage = StringResources.LastName;
            // Unsubscribing first keeps a single OptionsPressed handler when the view is recreated
            // for the same view model.
            ViewModel.OptionsPressed -= ShowAvatarOptions;
            ViewModel.OptionsPressed += ShowAvatarOptions;
            _phoneNumberField.HintMessage = StringResources.PhoneNumber;
            // SetRawInputType requests a phone-number keyboard for the phone field.
            _phoneNumberField.EditText.SetRawInputType(InputTypes.ClassPhone);
            var avatarImage = view.FindViewById<MvxCachedImageView>(Resource.Id.avatar_image);
            // The avatar image is clipped to a circle when it is loaded.
            avatarImage.Transformations = new List<ITransformation>
            {
                new CircleTransformation()
            };
            SetupBindings();
            return view;
        }

        private void SetupBindings()
        {
            var bindingSet = this.CreateBindingSet<UpdateUserDetailsFragment, UpdateUserDetailsViewModel>();

            // Binds each field's inner EditText Text to the matching view-model property, so typed
            // text and model values stay in sync.
            bindingSet.Bind(_firstName.EditText).For(v => v.Text).To(vm => vm.FirstName);
            bindingSet.Bind(_lastName.EditText).For(v => v.Text).To(vm => vm.LastName);
            bindingSet.Bind(_phoneNumberField.EditText).For(v => v.Text).To(vm => vm.PhoneNumber);
            bindingSet.Apply();
        }

        /// <summary>
        /// Clears focus on the first and last name fields only. The phone field is not touched.
        /// </summary>
        private void HideKeyboard()
        {
            _backgroundLayout.HideKeyboard();
            _firstName.ClearFocusEditText();
            _lastName.ClearFocusEditText();
        }

        /// <summary>
        /// The popup is anchored to the profile menu button. It starts with the entries from the
        /// avatar_options menu resource and then appends one entry per key in the event's options.
        /// </summary>
        private void ShowAvatarOptions(object sender, OptionsMenuEventArguments optionArgs)
        {
            var settingsButton = View.FindViewById<Button>(Resource.Id.profile_menu_button);
            var popup = new PopupMenu(Context, settingsButton);

            popup.MenuInflater.Inflate(Resource.Menu.avatar_options, popup?.Menu);
            IDictionary<string, System.Action> options = optionArgs?.Options;
            foreach (var item in options.Keys)
            {
                popup?.Menu?.Add(item);
            }

            popup.MenuItemClick += (option, e) =>
            {
                // The clicked entry's title is used as the dictionary key. Entries whose titles
                // are empty, or do not match a key, such as those from the XML menu, do nothing.
                var item = e?.Item?.TitleFormatted?.ToString();
                if(string.IsNullOrWhiteSpace(item))
                {
                    return;
                }
                if (options.TryGetValue(item, out System.Action action))
                {
                    action?.Invoke();
                }
            };
            popup.Show();
        }
    }
}
