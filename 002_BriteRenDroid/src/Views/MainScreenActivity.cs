/*
 * Hosts the main tabbed screen: a ViewPager of four fragment tabs tied to a tab layout, plus a
 * side drawer (the home tray) with open and close buttons. OnCreate builds the pager, binds the
 * unread chat count to a badge on the Guns tab and registers the token and user with push
 * services. It then either jumps to the Guns tab when launched from a push or opens the drawer.
 * Pager scroll events set the screen title and ask the settled page's fragment to load through
 * IOnPageSelectedHandler. Back presses close the drawer before anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using Firebase.Iid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.EventArguments;
using BriteRen.Common.ViewModels;
using BriteRen.Common;
using BriteRen.Common.Resources;
using BriteRen.Droid.Views.CustomComponents;


namespace BriteRen.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainScreenActivity : BaseAppCompatActivity<MainScreenViewModel>
    {
        CustomViewPager _viewPager;
        IconTextTabLayout _tabLayout;
        TextView _screenTitle;
        LinearLayout _homeTray;
        ImageButton _closeButton;
	    RelativeLayout _homeTrayButton;
		Button _homeTrayTwoButton;
		Button _hometrayFourButton;

		/// <summary>
		/// Position of the Guns tab in the pager list, found by title; the unread chat badge is
		/// drawn on this tab.
		/// </summary>
		int _indexGunTab;
        DrawerLayout _drawer;
        MvxActionBarDrawerToggle _drawerToggle;
        IOnPageSelectedHandler _selectedPage;

        /// <summary>
        /// Shared across instances: set in OnPause and cleared in OnResume, so it is non-null only
        /// between a pause and the next resume.
        /// </summary>
        public static Activity Activity;

        protected override int LayoutId => Resource.Layout.screen_mainScreen;

        int _unreadChatCount;
        public int UnreadChatCount
        {
            get => _unreadChatCount;
            // Each new count is pushed to the tab badge. The setter is driven by the view model
            // binding, so _tabLayout must exist before that binding is applied, as it does below.
            set
            {
                _unreadChatCount = value;
                _tabLayout.SetIndicatorAmount(_indexGunTab, _unreadChatCount);
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _viewPager = FindViewById<CustomViewPager>(Resource.Id.ViewPager);
            _screenTitle = FindViewById<TextView>(Resource.Id.screen_title);
            _homeTray = FindViewById<LinearLayout>(Resource.Id.homeTray);
            _closeButton = FindViewById<ImageButton>(Resource.Id.closeButton);
	        _homeTrayButton = FindViewById<RelativeLayout>(Resource.Id.homeTrayButton);
            _drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
			_homeTrayTwoButton = FindViewById<Button>(Resource.Id.homeTrayTwoButton);
			_hometrayFourButton = FindViewById<Button>(Resource.Id.hometrayFourButton);

			if (_viewPager != null)
            {
                List<MvxViewPagerFragmentInfo> fragments = new List<MvxViewPagerFragmentInfo>
                {
                    new MvxViewPagerFragmentInfo(StringResources.ShootsTab, typeof(ShootsFragment), typeof(ShootsViewModel)),
                    new MvxViewPagerFragmentInfo(StringResources.ExploreTab, typeof(ExploreFragment), typeof(ExploreViewModel)),
                    new MvxViewPagerFragmentInfo(StringResources.GunsTab, typeof(GunsFragment), typeof(GunsViewModel)),
                    new MvxViewPagerFragmentInfo(StringResources.MoreTab, typeof(MoreFragment), typeof(MoreViewModel))
                };

                // With this list FindIndex returns 2; it yields -1 if no entry carries the Guns
                // title.
                _indexGunTab = fragments.FindIndex(fragment => fragment.Title == StringResources.GunsTab);

                var adapter = new MvxFragmentPagerAdapter(this, SupportFragmentManager, fragments);
                _viewPager.Adapter = adapter;
                // Keeps one page on each side of the current one alive, so neighbouring fragments
                // stay cached for the scroll handler.
                _viewPager.OffscreenPageLimit = 1;

                // Clearing the title here leaves the scroll handler to fill it once the pager
                // settles on the newly selected tab.
                _viewPager.PageSelected += (sender, e) => {
                    _screenTitle.Text = string.Empty;
                };

                // Scroll events fire repeatedly during a swipe, and the title and load run only
                // while the reported position equals the selected tab. Example: selecting tab 1
                // from tab 0 reports position 0 until the page settles, then position 1 sets the
                // title from ScreenSelectedToTitle[1] and calls LoadData on that fragment. This
                // can fire more than once per swipe, which MoreFragment absorbs with its loading
                // flag.
                _viewPager.PageScrolled += (sender, e) =>
                {
                    if (e.Position == _tabLayout.SelectedTabPosition)
                    {
                        var fragmentInfos = adapter.Fragments.ToList();

                        _screenTitle.Text = ViewModel.ScreenSelectedToTitle[e.Position];

                        // CachedFragment is null until the adapter has created that page, and
                        // pages that don't implement IOnPageSelectedHandler are skipped.
                        if (fragmentInfos[e.Position].CachedFragment is IOnPageSelectedHandler selectedFragment)
                        {
                            _selectedPage = selectedFragment;
                            LoadCurrentSelectedPage();
                        }
                    }

                    // On every scroll event, each created ExploreFragment has its view model
                    // unsubscribe from messages, whichever tab is selected.
                    foreach (MvxViewPagerFragmentInfo fragmentInfo in ((MvxFragmentPagerAdapter)_viewPager.Adapter).Fragments)
                    {
                        if (fragmentInfo.CachedFragment != null)
                        {
                            if (fragmentInfo.CachedFragment is ExploreFragment exploreFragment)
                            {
                                exploreFragment.ViewModel.UnsubscribeMessages();
                            }
                        }
                    }
                };

                _tabLayout = FindViewById<IconTextTabLayout>(Resource.Id.tabs);
                // Tabs are made from the adapter's page titles, so tab indices match the list
                // positions used by NavigateToScreen and NavigateToGuns.
                _tabLayout.SetupWithViewPager(_viewPager);

                var set = this.CreateBindingSet<MainScreenActivity, MainScreenViewModel>();

                // The binding targets this activity's own UnreadChatCount property, whose setter
                // updates the Guns tab badge.
                set.Bind(this)
                   .For(v => v.UnreadChatCount)
                   .To(vm => vm.UnreadChatCount);

                set.Apply();
            }

			var hometTrayDismissButton = FindViewById<AppCompatTextView>(Resource.Id.homeTrayDismissButton);
            // The dismiss label's text scales uniformly between 16 and 27 dip in 1 dip steps to
            // fit its bounds.
            TextViewCompat.SetAutoSizeTextTypeUniformWithConfiguration(hometTrayDismissButton, 16, 27, 1, (int)Android.Util.ComplexUnitType.Dip);

            ViewModel.NavigateToScreen += (sender, e) =>
            {
                // Casts the requested screen to a tab index, relying on its values following the
                // pager order.
                var tab = _tabLayout.GetTabAt((int)e.NavigateTo);
                tab.Select();
                if (e.ShowDrawer)
                    OpenDrawer();
            };
            _closeButton.Click += delegate {
                CloseDrawer();
            };
            _homeTrayButton.Click += delegate {
                OpenDrawer();
            };
            _homeTrayTwoButton.Click += delegate {
                CloseDrawer();
            };
            _hometrayFourButton.Click += delegate {
                CloseDrawer();
            };


            IsPlayServicesAvailable();

            Android.Util.Log.Debug("TAG", "InstanceID token received");

            ViewModel.SetToken(FirebaseInstanceId.Instance.Token);
            UrbanAirship.UAirship.Shared().PushManager.UserNotificationsEnabled = true;

            UrbanAirship.UAirship.Shared().NamedUser.Id = ViewModel.UserID;
            
			var deepLink = new CustomDeepLinkAction ();
			// Replacing the default action routes the deep_link_action registry entry to
			// CustomDeepLinkAction.
			UrbanAirship.UAirship.Shared().ActionRegistry.GetEntry("deep_link_action").DefaultAction = deepLink;


            _drawerToggle = new MvxActionBarDrawerToggle(
                this,
                _drawer,
                Resource.String.DrawerOpenDescriptionText,
                Resource.String.DrawerCloseDescriptionText
            );
            _drawer.AddDrawerListener(_drawerToggle);
            // SyncState aligns the toggle's indicator with the drawer's current state once the
            // listener is attached.
            _drawerToggle.SyncState();

            // A push launch goes straight to the Guns tab. Otherwise the tray opens directly
            // through the DrawerLayout, skipping OpenDrawer's shoot loading, and the view model is
            // told through HomeDrawerOpenCommand.
            if (SharedConfig.IsOpenedWithPush)
                NavigateToGuns();
            else
            {
                _drawer.OpenDrawer(_homeTray);
				ViewModel.HomeDrawerOpenCommand.Execute();
            }
        }

        public override void OnBackPressed()
        {
            // If the home tray is open, back only closes it.
            if (_drawer.IsDrawerOpen(_homeTray))
            {
                CloseDrawer();
                return;
            }

            // With more than one back stack entry the base handler pops. Otherwise the home screen
            // is started, so this activity goes to the background instead of being finished.
            if (SupportFragmentManager.BackStackEntryCount > 1)
                base.OnBackPressed();
            else
            {
                var startMain = new Intent(Intent.ActionMain);
                startMain.AddCategory(Intent.CategoryHome);
                startMain.SetFlags(Intent.Flags & ActivityFlags.ClearTop);
                StartActivity(startMain);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            Activity = this;
        }

        protected override void OnResume()
        {
            base.OnResume();
            Activity = null;
        }

        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            // Returns false for any code other than success, but finishes the activity only when
            // the user cannot resolve the error.
            if (resultCode != ConnectionResult.Success)
            {
                if (!GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Finish();
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        public void LoadCurrentSelectedPage()
        {
            // _selectedPage is set by the scroll handler before this is called, and the returned
            // LoadData work is not awaited.
            _selectedPage.LoadData();
        }

        void OpenDrawer()
        {
            // The guard stops shoot loading and keyboard hiding from repeating when the tray is
            // already open.
            if (!_drawer.IsDrawerOpen(_homeTray))
            {
                ViewModel.LoadShootsForDrawer();
                _drawer.OpenDrawer(_homeTray);
                var inputManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                // Hides the soft keyboard through the tray's window token so it does not stay over
                // the drawer.
                inputManager.HideSoftInputFromWindow(_homeTray.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
            }
        }

        void CloseDrawer()
        {
            if (_drawer.IsDrawerOpen(_homeTray))
                _drawer.CloseDrawer(_homeTray);
        }

        void NavigateToGuns()
        {
            // _tabLayout stays null when OnCreate found no ViewPager.
            if (_tabLayout == null)
                return;

            // Index 2 is the Guns entry in the fragment list built in OnCreate.
            var tab = _tabLayout.GetTabAt(2);
            tab.Select();
        }
    }
}
