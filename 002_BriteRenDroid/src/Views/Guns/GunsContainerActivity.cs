/*
 * Hosts the guns screens in a portrait-only activity. When the in-common list, in-common or
 * contacts fragment is showing, back closes the whole container through its view model instead of
 * popping a fragment.
 */
using Android.App;
using Android.Content.PM;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.Guns
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class GunsContainerActivity : BaseAppCompatActivity<GunsContainerViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_guns_container;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnBackPressed()
        {
            if ((CurrentFragment is InCommonListFragment) ||
                (CurrentFragment is InCommonFragment) ||
                (CurrentFragment is ContactsFragment))
            {
                ViewModel.CloseCommand.Execute();
            }
            else
            {
                // Any other fragment gets the default back handling.
                base.OnBackPressed();
            }
        }
    }
}
