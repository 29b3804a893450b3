using System.Collections.Generic;
using System.Reflection;
using Android.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using BriteRen.Common.Presenters;

namespace BriteRen.Droid.Presenters
{
    /// <summary>
    /// The AppCompat attribute presenter, which places each view by its presentation attribute
    /// (host activity and container id, or dialog), plus the app's two flow hints.
    /// </summary>
    public class CustomPresenter : MvxAppCompatViewPresenter
    {
        public CustomPresenter(IEnumerable<Assembly> androidViewAssemblies)
            : base(androidViewAssemblies)
        {
        }

        private Activity TopActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public override void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is FinishCurrentFlowPresentationHint)
            {
                FinishCurrentFlow();
                return;
            }

            if (hint is FinishMainFlowPresentationHint)
            {
                // Logout: every activity of the task goes, so the next screen starts a fresh
                // stack and back cannot return to the signed-in screens.
                TopActivity?.FinishAffinity();
                return;
            }

            base.ChangePresentation(hint);
        }

        /// <summary>
        /// A dialog open on the top activity is the current flow; otherwise the top activity
        /// (its container and all its fragments) is.
        /// </summary>
        private void FinishCurrentFlow()
        {
            var activity = TopActivity;
            var dialog = BaseDialogFragment.CurrentDialog;

            if (dialog != null && dialog.Activity == activity)
            {
                dialog.DismissAllowingStateLoss();
                return;
            }

            activity?.Finish();
        }
    }
}
