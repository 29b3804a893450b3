/*
 * Generic base for list screens. It holds the Items collection, single or multi selection, paging
 * and search state, and loading flags that drive the no-data message. Subclasses override LoadMore
 * to fetch CurrentPage and OnItemClickAsync to react to taps. ItemClickCommand sends a tap to
 * selection when CanSelectItem is true, and to OnItemClickAsync otherwise. PullToRefresh sets a
 * flag that stops Loading and LoadingMore from turning true while it reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Helpers;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Fixes the result type to bool for screens that close with a simple flag.
    /// </summary>
    public abstract class BaseListViewModel<TItemViewModel, TParameter> : BaseListViewModel<TItemViewModel, TParameter, bool> where TItemViewModel : BaseItemViewModel
    {
        public BaseListViewModel(IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }

    public abstract class BaseListViewModel<TItemViewModel, TParameter, TResult> :
        BaseViewModel<TParameter, TResult>, ILoadMoreViewModel where TItemViewModel : BaseItemViewModel
    {
        /// <summary>
        /// An index of -1 means nothing is selected. Paging starts at page 1 with 10 items per
        /// page.
        /// </summary>
        int _lastSelectedItemIndex = -1, _currentPage = 1, _itemsPerPage = 10;
        string _searchQuery = string.Empty;
        bool _refresh;
        MvxObservableCollection<TItemViewModel> _items;
        TItemViewModel _selectedItem;
        bool _loading;
        bool _loadingMore;
        bool _canSelectItem;

        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            // No change notification is raised when the page changes.
            protected set
            {
                _currentPage = value;
            }
        }

        public int ItemsPerPage
        {
            get => _itemsPerPage;
            set => SetProperty(ref _itemsPerPage, value);
        }

        public MvxObservableCollection<TItemViewModel> Items
        {
            // Created on first read if missing, so Items never returns null.
            get => _items ?? (_items = new MvxObservableCollection<TItemViewModel>());
            protected set
            {
                // Assigning null stores a fresh empty collection instead.
                SetProperty(ref _items, value ?? new MvxObservableCollection<TItemViewModel>());
                RaisePropertyChanged(() => ItemsCount);
                RaisePropertyChanged(() => ShowNoDataMessage);
            }
        }

        /// <summary>
        /// Override to return true to toggle each row on tap instead of keeping a single selection.
        /// </summary>
        public virtual bool MultiSelect => false;

        /// <summary>
        /// This is recomputed on every read by scanning Items.
        /// </summary>
        public IEnumerable<TItemViewModel> SelectedItems => Items.Where(item => item.Selected);

        public virtual TItemViewModel SelectedItem
        {
            get => _selectedItem;

            set
            {
                // Setting null, or an item at the last selected index, clears the selection, so a
                // second tap toggles it off. Example: a tap on index 2 selects it and stores 2;
                // another tap finds IndexOf 2 again and clears it back to -1. Because indexes are
                // compared, not items, a different item now at index 2 also clears the selection.
                if (value == null || Items.IndexOf(value) == _lastSelectedItemIndex)
                {
                    NullCurrentItem();
                    return;
                }

                DeselectCurrentItem();
                _selectedItem = value;
                SelectedItem.Selected = true;

                SelectedItemChanged?.Invoke(this, SelectedItem);

                _lastSelectedItemIndex = Items.IndexOf(SelectedItem);
            }
        }

        public bool Loading
        {
            get { return _loading; }
            set
            {
                // While a pull-to-refresh runs, true is ignored and false is still applied; the
                // no-data properties are raised in every case.
                if (!value || !_refresh)
                {
                    SetProperty(ref _loading, value);
                }

                RaisePropertyChanged(() => NoData);
                RaisePropertyChanged(() => NoDataTitle);
                RaisePropertyChanged(() => NoDataMessage);
                RaisePropertyChanged(() => ShowNoDataMessage);
            }
        }

        public bool LoadingMore
        {
            get
            {
                return _loadingMore;
            }
            set
            {
                if (!value || !_refresh)
                {
                    SetProperty(ref _loadingMore, value);
                }

                RaisePropertyChanged(() => NoData);
                RaisePropertyChanged(() => NoDataTitle);
                RaisePropertyChanged(() => NoDataMessage);
                RaisePropertyChanged(() => ShowNoDataMessage);
            }
        }

        public virtual bool CanSelectItem
        {
            get => _canSelectItem;
            set => SetProperty(ref _canSelectItem, value, true);
        }

        public virtual string SearchQuery
        {
            get => _searchQuery ?? string.Empty;
            set
            {
                // The comparison ignores case, and null equals empty. Example: going from "Oak" to
                // "oak" keeps the page and the stored "Oak"; only a real change resets to page 1.
                if (!(_searchQuery ?? string.Empty).Equals(value ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                {
                    CurrentPage = 1;
                    SetProperty(ref _searchQuery, value);
                }
            }
        }

        public int ItemsCount => Items.Count;

        public int SelectedItemsCount => SelectedItems.Count();

        public bool NoData => ItemsCount == 0;

        public virtual string NoDataTitle { get; protected set; }

        public virtual string NoDataMessage { get; protected set; }

        /// <summary>
        /// The no-data message shows only when the list is empty and no load or load-more is
        /// running.
        /// </summary>
        public bool ShowNoDataMessage { get { return NoData && !Loading && !LoadingMore; } }

        public event EventHandler<TItemViewModel> SelectedItemChanged;

        /// <summary>
        /// These commands are rebuilt on every read of their property.
        /// </summary>
        public virtual IMvxAsyncCommand<TItemViewModel> ItemClickCommand => new MvxAsyncCommand<TItemViewModel>(ItemClickAsync);

        public virtual IMvxAsyncCommand<TItemViewModel> ItemSelectCommand => new MvxAsyncCommand<TItemViewModel>(OnItemSelectAsync);

        public virtual IMvxAsyncCommand LoadMoreCommand => new MvxAsyncCommand(LoadMore);

        public virtual IMvxAsyncCommand ReloadAllCommand => new MvxAsyncCommand(ReloadAll);

        public BaseListViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _items = new MvxObservableCollection<TItemViewModel>();
        }

        protected virtual Task LoadMore()
        {
            // The default loads nothing; subclasses fetch CurrentPage here.
            return Task.FromResult(0);
        }

        protected virtual Task OnItemClickAsync(TItemViewModel item)
        {
            return Task.FromResult(0);
        }

        protected virtual Task OnItemSelectAsync(TItemViewModel itemViewModel)
        {
            // With multi-select the row's flag is toggled; otherwise the SelectedItem setter
            // handles single selection and its toggle-off rule.
            if (MultiSelect)
            {
                UpdateItemSelectedStatus(itemViewModel);
            }
            else
            {
                SelectedItem = itemViewModel;
            }

            return Task.FromResult(0);
        }

        protected virtual async Task ReloadAll()
        {
            // Only the page is reset here; clearing or replacing Items is left to LoadMore.
            CurrentPage = 1;

            await LoadMore();
        }

        protected void SelectAll()
        {
            Items.ForEach(item => item.Selected = true);
            UpdateSelected();
        }

        protected virtual void ClearSelection()
        {
            Items.ForEach(item => item.Selected = false);
            UpdateSelected();
        }

        protected virtual void UpdateSelected()
        {
            this.RaisePropertyChanged(() => SelectedItems);
            this.RaisePropertyChanged(() => SelectedItemsCount);
        }

        private void UpdateItemSelectedStatus(TItemViewModel itemViewModel)
        {
            if (itemViewModel == null)
            {
                return;
            }

            itemViewModel.Selected = !itemViewModel.Selected;
            UpdateSelected();
        }

        void NullCurrentItem()
        {
            DeselectCurrentItem();
            _selectedItem = null;
            // Listeners get null to signal that nothing is selected.
            SelectedItemChanged?.Invoke(this, SelectedItem);
            _lastSelectedItemIndex = -1;
        }

        void DeselectCurrentItem()
        {
            if (SelectedItem != null)
            {
                SelectedItem.Selected = false;
            }
        }

        async Task ItemClickAsync(TItemViewModel item)
        {
            if (CanSelectItem)
            {
                await OnItemSelectAsync(item);
            }
            else
            {
                await OnItemClickAsync(item);
            }
        }

        public async Task PullToRefresh()
        {
            // During the reload, Loading and LoadingMore cannot become true. Afterwards the
            // no-data properties are raised again, because their state may have changed while
            // those setters were being skipped.
            _refresh = true;
            await ReloadAll();
            _refresh = false;

            RaisePropertyChanged(() => NoData);
            RaisePropertyChanged(() => NoDataTitle);
            RaisePropertyChanged(() => NoDataMessage);
            RaisePropertyChanged(() => ShowNoDataMessage);
        }
    }
}
