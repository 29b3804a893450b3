/*
 * Shows the shoot events screen in the main screen's fragment container, with a swipe-to-delete
 * event list and two horizontally scrolling lists. OnCreateView converts the view model's image
 * sizes from dp to pixels once, finds the three recycler views and the progress bar, sets up the
 * event list's template selector and swipe handling, then binds Loading to the view model. Each
 * time Loading turns false the setter gives the event list a fresh SwipeToDeleteAdapter over the
 * view model's Items, wiring deletions to ItemDeletedCommand. LoadData runs LoadShootEventsAsync
 * behind its own flag so a call made while one is still running does nothing.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.Adapters;
using BriteRen.Droid.Views.CustomComponents;
using System.Threading.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using ProgressBar = Android.Widget.ProgressBar;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentation(
        typeof(MainScreenViewModel),
        Resource.Id.load_fragment_container,
        true)]
    [Register("briteren.droid.views.ShootFragment")]
    public class ShootsFragment : BaseFragment<ShootsViewModel>, IOnPageSelectedHandler
    {
        protected override int LayoutId => Resource.Layout.shoot_fragment;

        private bool _setUpImageSize = true;
        /// <summary>
        /// True while LoadData awaits the view model; kept apart from the bound _loading value.
        /// </summary>
        private bool _loadingData;

        private MvxExpandableHeightRecyclerView _shootEventRecyclerView;
        private MvxExpandableHeightRecyclerView _smallGalleryRecyclerView;
        private MvxRecyclerView _quarryCountRecyclerView;
        private ProgressBar _progressBar;

        private bool _loading;

        public bool Loading
        {
            get => _loading;
            set
            {
                _loading = value;
                // A new adapter is built only when loading ends, so the list shows Items as they
                // stand after the load; while loading is true the existing adapter stays in place.
                if (_loading == false)
                {
                    _shootEventRecyclerView.Adapter = new SwipeToDeleteAdapter<BaseItemViewModel>(ViewModel.Items, (IMvxAndroidBindingContext)BindingContext, ViewModel.ItemDeletedCommand);

                }
            }

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = base.OnCreateView(inflater, container, savedInstanceState);
            // A null view from the base class ends setup early, since every step below looks up
            // children of it.
            if (rootView == null)
            {
                return null;
            }

            // Runs once per fragment instance; a rebuilt view would otherwise convert the
            // already-pixel sizes again.
            if (_setUpImageSize)
            {
                    _setUpImageSize = false;
                    ViewModel.CloudinaryOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.CloudinaryOptions.Height);
                    ViewModel.CloudinaryOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.CloudinaryOptions.Width);

                    ViewModel.SyndicateOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Height);
                    ViewModel.SyndicateOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Width);
            }

            _smallGalleryRecyclerView = rootView.FindViewById<MvxExpandableHeightRecyclerView>(Resource.Id.smallGalleryContainer);
            _quarryCountRecyclerView = rootView.FindViewById<MvxRecyclerView>(Resource.Id.QuarryCountTableContainer);
            _shootEventRecyclerView = rootView.FindViewById<MvxExpandableHeightRecyclerView>(Resource.Id.shootRecyclerView);
            _shootEventRecyclerView.Expanded = true;

            // selector for Shootevents
            _shootEventRecyclerView.ItemTemplateSelector = new ShootEventTemplateSelector();
            // Called only after the event list is found, since the swipe helper attaches to it.
            SetupSwipeToDelete();

            _smallGalleryRecyclerView.Expanded = true;

            // Orientation 0 is horizontal and false keeps the normal item order, so the small
            // gallery and quarry count lists scroll sideways.
            var smallGalleryLayout = new LinearLayoutManager(rootView.Context, 0, false);
            var quarryCountLayout = new LinearLayoutManager(rootView.Context, 0, false);
            _smallGalleryRecyclerView.SetLayoutManager(smallGalleryLayout);
            _quarryCountRecyclerView.SetLayoutManager(quarryCountLayout);

            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            SetupProgressStyle();

            // Bound after the event list is found because the Loading setter assigns its adapter
            // and can run as soon as the binding delivers a value.
            var set = this.CreateBindingSet<ShootsFragment, ShootsViewModel>();
            set.Bind(this)
                .For(v => v.Loading)
                .To(vm => vm.Loading);

            set.Apply();
            return rootView;
        }

        private void SetupSwipeToDelete()
        {
            // Passes ItemTouchHelper.Start as a direction flag; the helper then routes touch
            // gestures on the event list to this callback.
            ItemTouchHelper.Callback callback = new SwipeToDeleteCallback(Context, _shootEventRecyclerView, true, 0, ItemTouchHelper.Start);
            ItemTouchHelper itemTouchHelper = new ItemTouchHelper(callback);
            itemTouchHelper.AttachToRecyclerView(_shootEventRecyclerView);

        }

        public async Task LoadData()
        {
            if (!_loadingData)
            {
                _loadingData = true;
                await ViewModel.LoadShootEventsAsync();

                // Cleared after the await completes so a later call can load again.
                _loadingData = false;
            }

        }

        private void SetupProgressStyle()
        {
            // Mutate gives this progress bar its own drawable state so the black tint does not
            // reach other views sharing the same drawable.
            var indeterminateDrawable = _progressBar.IndeterminateDrawable.Mutate();
            indeterminateDrawable.SetColorFilter(Color.Black, PorterDuff.Mode.SrcIn);
        }
    }
}
