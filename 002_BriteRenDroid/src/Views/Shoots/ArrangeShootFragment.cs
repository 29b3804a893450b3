/*
 * Binds the arrange-shoot form to its view model: a range slider sets the bag size, and two text
 * fields hold the location name and postcode. On the first view creation only, the view model's
 * syndicate image size is converted from dp to pixels. OnCreateView looks up the controls, hooks
 * their events and applies a binding set. OnDestroyView and OnResume work as a pair: text typed
 * before the view was torn down is saved, then put back when the rebuilt view resumes.
 */
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.EventArguments;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;
using MvvmCross.Binding.BindingContext;
using BriteRen.Common.Resources;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("briteren.droid.views.ArrangeShootFragment")]
    public class ArrangeShootFragment : BaseFragment<ArrangeShootViewModel>
    {
        private CustomRangeSliderControl _slider;
        /// <summary>
        /// Guards the dp-to-pixel conversion, because the fragment outlives its views. Without it,
        /// each recreated view would scale the already converted size again: 100 dp at density 2
        /// would become 200, then 400.
        /// </summary>
        private bool _setUpImageSize = true;
        private CustomEditTextView _locationTextView;
        private CustomEditTextView _postCodeTextView;
        /// <summary>
        /// Text captured in OnDestroyView. It is reset to null once OnResume has restored it.
        /// </summary>
        private string _originalValueLocation;
        private string _originalValuePostCode;

        protected override int LayoutId => Resource.Layout.fragment_arrange_shoot;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.SyndicateOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Height);
                ViewModel.SyndicateOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Width);
            }

            _slider = view.FindViewById<CustomRangeSliderControl>(Resource.Id.sliderControl);

            // Slider moves are written straight to BagSize, on top of the MaxSelectedValue binding
            // below. The cast to int drops any fraction of the selected value.
            _slider.UpperValueChanged += (sender, e) =>
            {
                ViewModel.BagSize = (int)_slider.GetSelectedMaxValue();
            };
            _locationTextView = view.FindViewById<CustomEditTextView>(Resource.Id.shootLocation);
            _locationTextView.HintMessage = StringResources.NameOfLocation;
            _postCodeTextView = view.FindViewById<CustomEditTextView>(Resource.Id.shootPostCode);
            _postCodeTextView.HintMessage =  StringResources.Postcode;
            // The postcode field gets a Done key, and OnActionDone hides the keyboard when it is
            // pressed.
            _postCodeTextView.EditText.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
            _postCodeTextView.ShowRequiredIndicator = false;
            _postCodeTextView.OnActionDone = (sender, e) =>
            {
                view.HideKeyboard();
            };
            var set = this.CreateBindingSet<ArrangeShootFragment, ArrangeShootViewModel>();
            set.Bind(_slider).For(v => v.MaxSelectedValue).To(vm => vm.BagSize);
            set.Bind(_locationTextView.EditText).For(v => v.Text).To(vm => vm.PrivateShootLocation);
            set.Bind(_postCodeTextView.EditText).For(v => v.Text).To(vm => vm.PrivatePostcode);
            // Nothing is bound until Apply runs, so every Bind call has to come before it.
            set.Apply();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The slider is set from BagSize on every resume, so it matches the view model after
            // the view is rebuilt.
            _slider.SetSelectedMaxValue(ViewModel.BagSize, true);

            // Text saved in OnDestroyView is put back once when returning from the back stack, but
            // only if there is some text, so empty saved values never clear the bound fields.
            if (!string.IsNullOrWhiteSpace(_originalValueLocation) || !string.IsNullOrWhiteSpace(_originalValuePostCode))
            {
                _locationTextView.EditText.Text = _originalValueLocation;
                _postCodeTextView.EditText.Text = _originalValuePostCode;
                _originalValueLocation = _originalValuePostCode = null;
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Read after base.OnDestroyView, through the fields that still hold the old controls.
            // The text is then ready for the next OnResume.
            _originalValueLocation = _locationTextView.EditText.Text;
            _originalValuePostCode = _postCodeTextView.EditText.Text;
        }


    }
}
