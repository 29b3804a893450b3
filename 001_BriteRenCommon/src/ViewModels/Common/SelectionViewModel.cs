/*
 * Multi-select list screen. Prepare takes the caller's items, AllSelected tracks whether every
 * item is selected, and a select-all command toggles all items together. Closing publishes a
 * FilterByMessage carrying the current items.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Messages;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.Common
{
	public class SelectionViewModel : BaseListViewModel<SelectionItemViewModel, SelectionViewModel.Parameters>
	{
		#region Fields

		private readonly IMvxMessenger _messenger;
		bool _allSelected;

        #endregion

        #region Properties

        public bool AllSelected
        {
            get => _allSelected;
            set => SetProperty(ref _allSelected, value);
        }

        public IMvxCommand SelectAllValuesCommand =>
            new MvxCommand(HandleSelectAllClick);

        public override bool MultiSelect => true;

        #endregion

        #region Constructors
        public SelectionViewModel(IMvxMessenger messenger,
			IMvxNavigationService navigationService,
			IUserInteractionService userInteractionService,
			IPushNotificationService pushNotificationService,
			IPlatformService platformService,
			IAnalyticsService analyticsService)
				: base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)

		{
			_messenger = messenger;
		}
		#endregion

		#region Lifecycle
		public override async void Prepare(Parameters parameter)
		{
			if (parameter?.Items != null)
			{
				Items = parameter.Items;
				// An empty list counts as all selected, since All returns true when there are no
				// items.
				AllSelected = Items.All(item => item.Selected);
			}
		}

		#endregion

		#region Methods
		protected override Task OnItemSelectAsync(SelectionItemViewModel itemViewModel)
		{
			base.OnItemSelectAsync(itemViewModel);
			// Recomputed after the base call handles the tap, so the flag reflects the new
			// selection.
			AllSelected = Items.All(item => item.Selected);
			return Task.FromResult(0);
		}

		public override Task OnCloseAsync()
		{
			// Results are published before base.OnCloseAsync runs.
			PublishResults();
			return base.OnCloseAsync();
		}

		public void PublishResults()
		{
			_messenger.Publish(new FilterByMessage(this, Items));
		}

		void HandleSelectAllClick()
		{
			// The flag is flipped first and then copied to every item. With 2 of 3 selected it
			// becomes true and all 3 are selected; when all are selected, all are cleared.
			AllSelected = !AllSelected;

			// The collection constructor enumerates the Select at once, so each item's Selected is
			// set once and the same item objects are reused.
			Items = new MvxObservableCollection<SelectionItemViewModel>(Items.Select(item =>
			{
				item.Selected = AllSelected;
				return item;
			}));
		}

		#endregion

		public class Parameters
		{
			public MvxObservableCollection<SelectionItemViewModel> Items;
		}
	}
}
