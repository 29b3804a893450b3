/*
 * Hosts the explore-details fragments in a portrait-only activity and decides, fragment by
 * fragment, whether the back button closes the whole container or takes the default path.
 */
using System;
using Android.App;
using Android.Content.PM;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.Guns;

namespace BriteRen.Droid.Views.Explore
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ExploreDetailsContainerActivity : BaseAppCompatActivity<ExploreDetailsContainerViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_explore_details_container;

        public override async void OnBackPressed()
        {
            // Because && binds tighter than ||, the fragment-count check applies only to the
            // gallery: a location-details or chat fragment always closes the container, while a
            // gallery closes it only when it is the sole fragment.
            if (CurrentFragment?.GetType() == typeof(LocationDetailsFragment) ||
                CurrentFragment?.GetType() == typeof(ChatFragment) ||
                CurrentFragment?.GetType() == typeof(GalleryViewFragment) && 
                this.SupportFragmentManager.Fragments.Count == 1)
            {
                await ViewModel.OnCloseAsync();
            }
            else if (CurrentFragment?.GetType() == typeof(FiltersFragment))
            {
                // The filters view model is closed first, and only then is the container itself
                // closed.
                CurrentFragment.ViewModel.CloseCommand.Execute();
                await ViewModel.OnCloseAsync();
            }
            else
            {
                // Any other fragment gets the default back handling.
                base.OnBackPressed();
            }
        }
    }
}
