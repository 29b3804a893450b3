/*
 * Shows two range sliders, one for bag size and one for distance, inside the explore-details
 * container, and keeps their upper values in step with the filter view model. Values flow both
 * ways: slider events write the view model, and a binding set pushes view model values into each
 * slider's MaxSelectedValue. OnResume writes the stored values back into the sliders after the
 * fragment returns. The back arrow closes and then resets the filter view model, while the apply
 * button runs the apply command before closing.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views.Explore
{
    [MvxFragmentPresentation(
    typeof(ExploreDetailsContainerViewModel),
    Resource.Id.content_frame, true,
    int.MinValue,
    Resource.Animation.slide_out_to_right,
    Resource.Animation.slide_in_from_left,
    int.MinValue)
    ]
    [Register("briteren.droid.views.FiltersFragment")]
    public class FiltersFragment : BaseFragment<FilterViewModel>
    {
        CustomRangeSliderControl _slider;
        CustomRangeSliderControl _distanceSlider;

        protected override int LayoutId => Resource.Layout.fragment_filters;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            ImageView backArrowImageView = view.FindViewById<ImageView>(Resource.Id.filtersBack_imageView);
            Button applyFiltersButton = view.FindViewById<Button>(Resource.Id.filterButton);
            _slider = view.FindViewById<CustomRangeSliderControl>(Resource.Id.slider);
            _distanceSlider = view.FindViewById<CustomRangeSliderControl>(Resource.Id.sliderDistance);

            backArrowImageView.Click += (sender, e) =>
            {
                // Close goes through the host activity's view model, and the reset runs on the
                // filter view model afterwards.
                Activity.ViewModel.CloseCommand.Execute();
                ViewModel.ResetCommand.Execute();
            };

            applyFiltersButton.Click += (sender, e) =>
            {
                ViewModel.ApplyFiltersCommand.Execute();
                Activity.ViewModel.CloseCommand.Execute();
            };

            _slider.UpperValueChanged += (sender, e) =>
            {
                // Only the upper thumb is read here, so in this fragment the lower end of the
                // range never reaches the view model.
                ViewModel.BagSize = _slider.GetSelectedMaxValue();
            };

            _distanceSlider.UpperValueChanged += (sender, e) =>
            {
                ViewModel.Distance = _distanceSlider.GetSelectedMaxValue();
            };

            // The bindings are applied after the event handlers are attached, so both paths are
            // active once the view is returned.
            var set = this.CreateBindingSet<FiltersFragment, FilterViewModel>();

            set.Bind(_slider)
               .For(v => v.MaxSelectedValue)
               .To(vm => vm.BagSize);

            set.Bind(_distanceSlider)
               .For(v => v.MaxSelectedValue)
               .To(vm => vm.Distance);

            set.Apply();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // fireEvent: true asks the control to raise its change notifications for the restored
            // value.
            _slider.SetSelectedMaxValue(ViewModel.BagSize, fireEvent: true);
            _distanceSlider.SetSelectedMaxValue(ViewModel.Distance, fireEvent: true);
        }
    }
}
