/*
 * Base classes for the app's activities, dialog fragments and fragments: each inflates the layout
 * named by LayoutId and exposes its view model as IBaseViewModel, with generic subclasses that
 * cast it to a concrete type. Back navigation is handled in one place. The activity's
 * OnBackPressed asks the open dialog's view model first, then the visible fragment's, then its
 * own. The static CurrentDialog field is what links the two: dialogs set it in OnResume and clear
 * it when dismissed or destroyed. Permission results are forwarded to the permissions plugin.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Droid.Views.Attributes;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using BriteRen.Common.ViewModels;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Repositories;
using BriteRen.Droid.CustomComponents.TextFactory;
using MvvmCross.Droid.Views;

namespace BriteRen.Droid
{
    /// <summary>
    /// Tells the MvvmCross presenter to show subclasses as activities.
    /// </summary>
    [MvxActivityPresentation]
    public abstract class BaseAppCompatActivity : MvxAppCompatActivity
    {
        /// <summary>
        /// Layout resource set as content in OnCreate; a value of zero or less skips
        /// SetContentView, leaving the subclass to supply its own content.
        /// </summary>
        protected abstract int LayoutId { get; }
        /// <summary>
        /// Subclasses return true to drop the title bar and set the fullscreen window flag in
        /// OnCreate.
        /// </summary>
        protected virtual bool Fullscreen
        {
            get { return false; }
        }

        /// <summary>
        /// The fragment shown last, whichever of the host's frames it was presented into.
        /// </summary>
        protected BaseFragment CurrentFragment
        {
            get { return SupportFragmentManager.Fragments?.OfType<BaseFragment>().LastOrDefault(fragment => fragment.IsVisible); }
        }

        /// <summary>
        /// Hides the MvvmCross property; the getter yields null when the bound view model does not
        /// implement IBaseViewModel.
        /// </summary>
        new public IBaseViewModel ViewModel
        {
            get { return base.ViewModel as IBaseViewModel; }
            set { base.ViewModel = value; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Installed before base.OnCreate, so every view this activity inflates goes through
            // TextFactoryEx.
            LayoutInflaterCompat.SetFactory(LayoutInflater, new TextFactoryEx());

            // The device services (platform, map, contacts) and the permission plugin read the
            // activity in front from here.
            CrossCurrentActivity.Current.Init(this, bundle);

            if (Fullscreen)
            {
                // Android accepts window features only before content is added, so this runs ahead
                // of base.OnCreate and SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
            }

            base.OnCreate(bundle);

            if (Fullscreen)
            {
                Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            }

            if (LayoutId > 0)
            {
                SetContentView(LayoutId);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            //Initialize analytics
            var analyticsService = Mvx.Resolve<IAnalyticsService>();
            // Runs on every resume, not once per activity, so InitializeAnalytics is called each
            // time the screen comes to the front.
            analyticsService.InitializeAnalytics();
        }

        public override async void OnBackPressed()
        {
            // For example, with a dialog open over a fragment, the dialog's view model handles the
            // press; with no dialog and no visible BaseFragment, the activity's own model does.
            // base.OnBackPressed is not called, so the view model alone decides what closes.
            IBaseViewModel currentViewModel = BaseDialogFragment.CurrentDialog?.ViewModel ?? CurrentFragment?.ViewModel ?? ViewModel;

            await currentViewModel.OnGoBackAsync();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Completes the pending request in Plugin.Permissions; without this, awaited
            // permission requests made from this activity would not get their result.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }

    [MvxActivityPresentation]
    public abstract class BaseAppCompatActivity<TViewModel> : BaseAppCompatActivity where TViewModel : class, IBaseViewModel
    {
        /// <summary>
        /// A direct cast, so a view model of another type throws InvalidCastException here instead
        /// of yielding null.
        /// </summary>
        new public TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }

    public abstract class BaseDialogFragment : MvvmCross.Droid.Support.V4.MvxDialogFragment
    {
        /// <summary>
        /// Static and shared by all dialogs; holds the most recently resumed dialog, which
        /// OnBackPressed consults first.
        /// </summary>
        public static BaseDialogFragment CurrentDialog;

        new public BaseAppCompatActivity Activity
        {
            get { return base.Activity as BaseAppCompatActivity; }
        }

        new public IBaseViewModel ViewModel
        {
            get { return base.ViewModel as IBaseViewModel; }
            set { base.ViewModel = value; }
        }

        protected abstract int LayoutId { get; }

        protected abstract void CreateInlineBindingTarget();
        protected virtual bool Fullscreen
        {
            get { return false; }
        }

        public BaseDialogFragment()
            : base() { }

        public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            Android.App.Dialog dialog = base.OnCreateDialog(savedInstanceState);

            // Make sure the binding context is set - in case dialog is opened from another thread
            this.EnsureBindingContextIsSet();

            // Inflating through the binding context attaches the layout's bindings to this
            // fragment's view model before CreateInlineBindingTarget runs.
            var view = this.BindingInflate(LayoutId, null);
            CreateInlineBindingTarget();
            dialog.SetContentView(view);

            if (!Fullscreen)
            {
                dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
            }

            return dialog;
        }

        public override void OnStart()
        {
            base.OnStart();

            Android.App.Dialog dialog = this.Dialog;
            if (dialog != null)
            {
                // Removing first keeps a single handler when the dialog is started again.
                dialog.KeyPress -= OnDialogKeyPress;
                dialog.KeyPress += OnDialogKeyPress;

                // Each start stretches the window to fill the screen, over the dialog's default
                // size.
                dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Set on every resume, so the last dialog to resume is the one that receives back
            // presses.
            CurrentDialog = this;
        }

        public override void Dismiss()
        {
            // Cleared before dismissing, whichever dialog is current.
            CurrentDialog = null;

            base.Dismiss();
        }

        public override void DismissAllowingStateLoss()
        {
            CurrentDialog = null;

            base.DismissAllowingStateLoss();
        }

        public override void OnDestroy()
        {
            // A dialog closed some other way, such as by cancelling, stops being current here.
            if (CurrentDialog == this)
            {
                CurrentDialog = null;
            }

            base.OnDestroy();
        }

        private async void OnDialogKeyPress(object sender, Android.Content.DialogKeyEventArgs args)
        {
            // KeyPress fires for both the down and the up event of one press; acting only on Up
            // runs the back action once.
            if (args.KeyCode == Android.Views.Keycode.Back && args.Event.Action == KeyEventActions.Up)
            {
                await OnDialogBackPressed();
            }
        }

        /// <summary>
        /// Overridable hook; by default it runs the view model's GoBackCommand.
        /// </summary>
        protected virtual async Task OnDialogBackPressed()
        {
            await ViewModel.GoBackCommand.ExecuteAsync();
        }
    }

    public abstract class BaseDialogFragment<TViewModel> : BaseDialogFragment where TViewModel : class, IBaseViewModel
    {
        new public TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected override void CreateInlineBindingTarget()
        {
            // Builds the inline binding target for the concrete view model type.
            this.CreateInlineBindingTarget<TViewModel>();
        }
    }

    public abstract class BaseFragment : MvvmCross.Droid.Support.V4.MvxFragment
    {
        protected abstract int LayoutId { get; }

        protected int StatusBarHeight
        {
            get
            {
                // Looks the system dimension up by name and returns its size in pixels.
                return Resources.GetDimensionPixelSize(Resources.GetIdentifier("status_bar_height", "dimen", "android"));
            }
        }

        public Android.Widget.Toolbar Toolbar { get; set; }

        new public BaseAppCompatActivity Activity
        {
            get { return base.Activity as BaseAppCompatActivity; }
        }

        new public IBaseViewModel ViewModel
        {
            get { return base.ViewModel as IBaseViewModel; }
            set { base.ViewModel = value; }
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The base call's returned view is discarded; this class inflates its own through the
            // binding context.
            base.OnCreateView(inflater, container, savedInstanceState);
            // With no layout id the fragment has no view at all.
            if (LayoutId <= 0)
            {
                return null;
            }
            return this.BindingInflate(LayoutId, null);
        }
    }
}
