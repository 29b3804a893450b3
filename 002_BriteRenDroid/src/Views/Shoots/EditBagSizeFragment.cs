/*
 * Screen for editing bag size with a range slider whose upper handle holds the value. The slider's
 * upper-value event writes into the view model's BagSize, a binding writes BagSize back into the
 * slider's MaxSelectedValue, and OnResume pushes the current BagSize into the slider again.
 */
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.CustomComponents;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;

using Android.OS;
using Android.Views;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true,
        int.MinValue, Resource.Animation.slide_out_to_right, Resource.Animation.slide_in_from_left, int.MinValue)]
    public class EditBagSizeFragment : BaseFragment<EditBagSizeViewModel>
    {
        private CustomRangeSliderControl _slider;

        protected override int LayoutId => Resource.Layout.fragment_edit_bag_size;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _slider = view.FindViewById<CustomRangeSliderControl>(Resource.Id.graph);

            // Each move of the upper handle is cast to int and stored as BagSize; together with
            // the binding below this forms a two-way link kept by hand.
            _slider.UpperValueChanged += (sender, e) => ViewModel.BagSize = (int) _slider.GetSelectedMaxValue();

            var set = this.CreateBindingSet<EditBagSizeFragment, EditBagSizeViewModel>();
            // Carries BagSize from the view model into the slider, covering changes made on the
            // view model side.
            set.Bind(_slider).For(v => v.MaxSelectedValue).To(vm => vm.BagSize);
            set.Apply();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Re-applies BagSize on every resume so the handle matches the view model when the
            // screen is shown again.
            _slider.SetSelectedMaxValue(ViewModel.BagSize, true);
        }
    }
}
