/*
 * A portrait-only sign-in activity that starts analytics once its base setup has run. It takes
 * over the back button while onboarding is shown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels;
using MvvmCross.Platform;

namespace BriteRen.Droid.Views
{
    [Activity(Name = "com.fenvira.BriteRen.SignInActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignInActivity : BaseAppCompatActivity<SignInContainerViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_signin;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var analyticsService = Mvx.Resolve<IAnalyticsService>();
            analyticsService.InitializeAnalytics();
        }

        public override async void OnBackPressed()
        {
            // On the onboarding fragment, back runs the view model's close handling instead of the
            // default navigation. The override is async void because the base method cannot return
            // a task.
            if (CurrentFragment is OnBoardFragment)
                await ViewModel.OnCloseAsync();
            else
                base.OnBackPressed();
        }
    }
}
