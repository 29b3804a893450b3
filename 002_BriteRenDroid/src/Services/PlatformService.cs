/*
 * Android side of the platform service: it reports the device type, formats the app's version
 * name, and opens URLs or the store page with view intents. URL opening needs a current
 * MvxAppCompatActivity, while the store page is launched from the application context.
 */
using System;
using Plugin.CurrentActivity;
using MvvmCross.Droid.Support.V7.AppCompat;
using BriteRen.Common.Enum;
using BriteRen.Common.Resources;
using Android.App;
using Android.Net;
using Android.Content;
using AndroidApplication = Android.App.Application;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using Android.Content.PM;
using MvvmCross.Droid.Support.Fragment;

namespace BriteRen.Droid.Services
{
    public class PlatformService : Common.Services.PlatformServiceBase
    {
        /// <summary>
        /// Re-read on every access, so it is null when there is no current activity or it is not an
        /// MvxAppCompatActivity.
        /// </summary>
        MvxAppCompatActivity _activity => CrossCurrentActivity.Current?.Activity as MvxAppCompatActivity;

        public PlatformService(string appDirectory, string picturesDirectory, string moviesDirectory) : base(appDirectory, picturesDirectory, moviesDirectory)
        {
        }

        public override DeviceType DeviceOS()
        {
            return DeviceType.Android;
        }
        public override string GetVersionNumber()
        {
            var context = Application.Context;
            // Flag 0 asks for no extra package details; only VersionName is used.
            var info = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            return string.Format(StringResources.VersionNumberString, info.VersionName);
        }
        public override void OpenUrlInBrowser(string url)
        {
            // With no activity the request is dropped silently.
            if (_activity == null)
			{
                return;
			}
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }
            var uri = Android.Net.Uri.Parse(url);
            // A view intent with URI data lets the system choose the handling app.
            var intent = new Intent(Intent.ActionView);
            intent.SetData(uri);

            // Open in default browser
            _activity.StartActivity(intent);
        }

        public override void OpenPhoneStore()
        {
            // The store page is keyed by this app's package name. NewTask lets the application
            // context start it when there is no current MvxAppCompatActivity.
            Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=" + Application.Context.PackageName);
            Intent goToMarket = new Intent(Intent.ActionView, uri);
            goToMarket.AddFlags(ActivityFlags.NewTask);
            goToMarket.SetData(uri);
            Application.Context.StartActivity(goToMarket);
        }
    }
}
