/*
 * Hosts the shoot fragments in a portrait-only activity and decides what the back button does.
 * Depending on the fragment on top and the back-stack depth, a press is ignored, passed to that
 * fragment's view model, closes the whole container or pops one back-stack entry.
 */
using Android.App;
using Android.Content.PM;
using Android.Opengl;
using Android.OS;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.Offline;

namespace BriteRen.Droid.Views.Shoots
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ShootsContainerActivity : BaseAppCompatActivity<ShootsContainerViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_shoots_container;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnBackPressed()
        {
            // On the upcoming-shoot screen or the offline empty card, back does nothing while
            // there is no connection.
            if (CurrentFragment?.GetType() == typeof(UpcomingShootFragment) ||
                CurrentFragment?.GetType() == typeof(OfflineEmptyGameCardFragment))
            {
                if (!ViewModel.IsConnectedToInternet)
                    return;

            }
            // Example: a ShootEventGalleryFragment that is the only back-stack entry gets
            // OnGoBackAsync and then returns without closing the container. An EventNoteFragment
            // in the same position also gets OnGoBackAsync, and then the container closes.
            if (SupportFragmentManager.BackStackEntryCount == 1 ||
                CurrentFragment?.GetType() == typeof(UpcomingShootFragment))
            {
                if (CurrentFragment?.GetType() == typeof(UpcomingShootFragment) ||
                    CurrentFragment?.GetType() == typeof(EventNoteFragment) ||
                    CurrentFragment?.GetType() == typeof(ShootEventGalleryFragment))
                {
                    // The returned task is not awaited, so CloseCommand below can run before it
                    // finishes.
                    CurrentFragment.ViewModel.OnGoBackAsync();
                }
                if (CurrentFragment?.GetType() == typeof(ShootEventGalleryFragment))
                    return;

                ViewModel.CloseCommand.Execute();
            }
            else
            {
                // Deeper in the stack, the confirmation screen cannot be left with the back
                // button.
                if (CurrentFragment?.GetType() == typeof(ConfirmationScreenFragment))
                    return;

                base.OnBackPressed();
            }
        }
    }
}
