/*
 * Container activity for the More section. It handles Back when only one entry remains on the back
 * stack.
 */
using Android.Content.PM;
using Android.OS;
using BriteRen.Common.ViewModels;
using Android.App;
using BriteRen.Common.ViewModels.More;

namespace BriteRen.Droid.Views.More
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MoreContainerActivity : BaseAppCompatActivity<MoreContainerViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_more_container;

        public async override void OnBackPressed()
        {
            // With a single back-stack entry, Back closes the current fragment's view model and
            // then awaits the container's OnCloseAsync, instead of popping.
            if (SupportFragmentManager.BackStackEntryCount == 1)
            {
                CurrentFragment.ViewModel.CloseCommand.Execute();
                await ViewModel.OnCloseAsync();
                return;
            }

            base.OnBackPressed();
        }
    }
}
