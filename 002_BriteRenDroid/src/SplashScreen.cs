/*
 * Launcher activity, fixed to portrait, that shows the startup layout while MvvmCross runs Setup.
 * NoHistory keeps it off the back stack once the next screen opens. It also records whether the
 * app was launched by tapping a push notification.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using MvvmCross.Droid.Views;
using Plugin.Permissions;
using Android.OS;
using BriteRen.Common;

namespace BriteRen.Droid
{
    [Activity(Icon = "@drawable/ic_launcher_APP", MainLauncher = true, NoHistory = true,
              ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(Resource.Layout.StartupLayout) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Set when a push notification was tapped, so the main screen opens on the guns tab.
            SharedConfig.IsOpenedWithPush = Intent.GetBooleanExtra("OpenGuns", false);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Forwards the result to Plugin.Permissions so that permission requests raised while
            // this activity is in front complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
