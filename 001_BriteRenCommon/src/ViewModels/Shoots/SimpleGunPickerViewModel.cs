/*
 * Lets the user pick guns from one syndicate, leaving out the signed-in user, and reports the
 * choice through the messenger. Prepare stores the syndicate, the filtered guns and any earlier
 * selection. ViewAppearing builds the sorted items and preselects either every gun or, when
 * reselecting, only the earlier picks. ConfirmSelection publishes the chosen guns and marks the
 * close as confirmed; otherwise ViewDestroy publishes an empty selection. When reselecting, the
 * first close also moves on to the guns invite screen through an AfterClose handler that removes
 * itself.
 */
using MvvmCross.Core.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.Shoots
{
	public class SimpleGunPickerViewModel : BaseListViewModel<GunsInviteGunItemViewModel, SimpleGunPickerViewModel.Parameter, List<Gun>>
	{
		#region Properties
		private readonly IMvxMessenger _messenger;
		private readonly IAuthenticationService _authenticationService;

		private List<Gun> _listOfGuns;
		private List<Gun> _selectedGuns;
		private bool _isReselecting;
		/// <summary>
		/// Starts true, so any close that does not go through ConfirmSelection, such as the back
		/// dialog, counts as a cancellation in ViewDestroy.
		/// </summary>
		private bool _closedWithoutConfirming = true;

		private Syndicate _syndicate;

		public Syndicate Syndicate
		{
			get { return _syndicate; }
			set { SetProperty(ref _syndicate, value); }
		}

		#endregion

		#region Bindings

		public override bool CanSelectItem => true;

		public override bool MultiSelect => true;

		public override string Title => Syndicate?.Name;

		public bool MainButtonEnabled => Items.Any(item => item.Selected);

		public IMvxCommand ConfirmSelectionCommand => new MvxCommand(ConfirmSelection);

		#endregion

		#region Constructror

		public SimpleGunPickerViewModel(
						   IMvxNavigationService navigationService,
                           IUserInteractionService userInteractionService,
                           IPushNotificationService pushNotificationService,
                           IPlatformService platformService,
                           IAnalyticsService analyticsService,
						   IMvxMessenger messenger,
						   IAuthenticationService authenticationService)
						   : base(navigationService, userInteractionService, pushNotificationService, platformService,
						   analyticsService)
		{
			_messenger = messenger;
			_authenticationService = authenticationService;
		}

		public override void Prepare(Parameter parameter)
		{
			if (parameter == null)
			{
				return;
			}

			Syndicate = parameter.Syndicate;
			// Entries whose Id equals the signed-in user's UserId are dropped; if the syndicate or
			// its Guns is null, the list stays null.
			_listOfGuns = parameter.Syndicate?.Guns?.Where(gun => gun.Id != _authenticationService.UserDetails.UserId).ToList();
			_isReselecting = parameter.IsReselecting;
			_selectedGuns = parameter.SelectedGuns?.ToList();

			if (parameter.IsReselecting)
			{
				// Attached only when reselecting, and removed again by the handler on the first
				// close event it gets.
				NavigationService.AfterClose += AfterClose;
			}
		}
		
		void AfterClose(object sender, MvvmCross.Core.Navigation.EventArguments.NavigateEventArgs e)
		{
			NavigationService.AfterClose -= AfterClose;
			NavigationService.Navigate<GunsInviteViewModel, GunsInviteViewModel.Parameters>(new GunsInviteViewModel.Parameters() { ShootScreen = true, UseButtons = true });
		}

		#endregion

		#region Exposed methods

		public override void ViewAppearing()
		{
			// A null parameter or a syndicate without guns leaves _listOfGuns null, and the list
			// empty.
			var gunsList = (_listOfGuns ?? new List<Gun>())
				.OrderBy(gun => gun.GunName)
				.Select(gun => new GunsInviteGunItemViewModel(gun))
				.ToList();

			if (_isReselecting)
			{
				// Only the items returned by CompareTwoLists start selected; it matches Gun.Id
				// against the Ids of the earlier selection.
				gunsList.CompareTwoLists(_selectedGuns, vm => vm.Gun.Id, gun => gun.Id, true).ToList().ForEach(item => item.Selected = true);
			}
			else
			{
				gunsList.ForEach(item => item.Selected = true);
			}

			Items = new MvxObservableCollection<GunsInviteGunItemViewModel>(gunsList);
			// Items was replaced as a whole, so the confirm button's enabled state has to be
			// raised again.
			RaisePropertyChanged(() => MainButtonEnabled);
			base.ViewAppearing();
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			if (_closedWithoutConfirming)
			{
				// Uses the list-first message form with an empty list and nulls, not the syndicate
				// form that ConfirmSelection publishes.
				_messenger.Publish(new GunsSelectedMessage(this, new List<Gun>(), null, null));
			}

			if (PlatformService.DeviceOS() == DeviceType.iOS)
			{
				// On iOS the AfterClose handler is also removed here, so a view destroyed without
				// a close event leaves no handler behind.
				NavigationService.AfterClose -= AfterClose;
			}

			base.ViewDestroy(viewFinishing);
		}

		protected override void UpdateSelected()
		{
			base.UpdateSelected();
			RaisePropertyChanged(() => MainButtonEnabled);
		}

		public override Task OnGoBackAsync()
		{
			// Replaces the default back action; only the Yes choice closes, and the returned task
			// completes at once without waiting for the user.
			UserInteractionService.ShowConfirmationDialog(
				MessageResources.ClearYourSelections,
				MessageResources.LeaveSelectedSyndicateMessage,
				MessageResources.YesGoBack,
				async () => await OnCloseAsync(),
				MessageResources.NoStayHere,
				() => { });

			return Task.CompletedTask;
		}

		private void ConfirmSelection()
		{
			var selectedGuns = Items.Where(gun => gun.Selected).Select(vm => vm.Gun).ToList();
			// The close message is published before the selection, and the flag is then cleared so
			// ViewDestroy does not follow it with an empty selection.
			_messenger.Publish(new CloseViewModelMessage(this));
			_messenger.Publish(new GunsSelectedMessage(this, Syndicate, selectedGuns, true));
			_closedWithoutConfirming = false;

			Close(this);
		}
		#endregion

		#region Inner classes

		public class Parameter
		{
			public Syndicate Syndicate { get; set; }

			public IEnumerable<Gun> SelectedGuns { get; set; }

			public bool IsReselecting { get; set; }
		}

		#endregion
	}
}
