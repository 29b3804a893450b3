/*
 * Shows a searchable list of shoot locations. On the first view creation only, the sizes of two
 * image option sets are converted from dp to pixels. The list gets a template selector that
 * chooses between a normal item, a featured item and a loading row. The keyboard is hidden when
 * the surrounding layout is tapped or the search key is pressed. Every resume starts the view
 * model's InitialLoad.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left)]
    public class LocationSelectionFragment : BaseFragment<LocationSelectionViewModel>
    {
        private LinearLayout _parentLayout;
        /// <summary>
        /// Makes the dp-to-pixel conversion run once per fragment, so a recreated view does not
        /// multiply sizes that are already in pixels.
        /// </summary>
        private bool _setUpImageSize = true;

        protected override int LayoutId => Resource.Layout.fragment_location_selection;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.CloudinaryOptionsExploreView.Height = (int)this.Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsExploreView.Height);
                ViewModel.CloudinaryOptionsExploreView.Width = (int)this.Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsExploreView.Width);
                ViewModel.CloudinaryOptionsFeaturedExploreView.Height = (int)this.Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsFeaturedExploreView.Height);
                ViewModel.CloudinaryOptionsFeaturedExploreView.Width = (int)this.Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsFeaturedExploreView.Width);
            }

            _parentLayout = view.FindViewById<LinearLayout>(Resource.Id.locationAndCardLayout);
            // Tapping the layout around the search box and cards dismisses the keyboard.
            _parentLayout.Click += (sender, e) => { _parentLayout.HideKeyboard(); };
            EndlessRecyclerView locationRecyclerView = view.FindViewById<EndlessRecyclerView>(Resource.Id.locationsRecyclerView);
            // The three layouts are given in this order: normal location, featured location and
            // loading. LocationTemplateSelector picks one for each item.
            locationRecyclerView.ItemTemplateSelector = new LocationTemplateSelector(Resource.Layout.layout_location_item, Resource.Layout.layout_featured_location_item, Resource.Layout.fragment_loading_shoot);
            EditText searchEditText = view.FindViewById<EditText>(Resource.Id.locationSearchEditText);

            searchEditText.EditorAction += (sender, e) =>
            {
                // Only the Search action hides the keyboard here.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
                {
                    _parentLayout.HideKeyboard();
                }
            };
            return view;
        }

        /// <summary>
        /// The method is async void, so the lifecycle does not wait for InitialLoad. It runs on
        /// every resume, including a return from the back stack.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            await ViewModel.InitialLoad();
        }
    }
}
