/*
 * Shows the guns invited to a shoot and tracks edits to that list until the screen closes. The
 * signed-in user's own gun is pulled out into UserInfo, and the other guns are sorted by status
 * into ListOfGuns. Prepare stores the invited items and empty add and remove lists, ViewCreated
 * captures the user's details, and the list is built on first appearance. Removing a gun updates
 * the list and either the pending additions or the removals; inviting opens the invite screen and
 * merges guns that come back through a messenger message. Going back hands the remaining selection
 * and both change lists to the caller, while connectivity, watched only while the view is shown,
 * gates the invite button.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using MvvmCross.Plugins.Messenger;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Services;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Common.Services.Interfaces;

using SendBird;

namespace BriteRen.Common.ViewModels
{
    public class ShootListOfGunsViewModel : BaseViewModel<ShootListOfGunsViewModel.Parameters, ShootListOfGunsViewModel.Result>
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IMvxMessenger _messenger;

        private readonly IConnectivityService _connectivityService;

        /// <summary>
        /// Set in ViewCreated; BuildListFromGuns matches its UserId to find the user's own gun, and
        /// while it is null no gun matches and UserInfo stays null.
        /// </summary>
        private UserDetails _userTokenDetails;

        private List<GunsInviteGunItemViewModel> _invitedGuns;
        /// <summary>
        /// Holds the same list instance that DeconstructToGuns returns, so removing the user's gun
        /// in BuildListFromGuns also drops it from here.
        /// </summary>
        private List<Gun> _selectedGuns;
        private MvxSubscriptionToken _pickGunsSubscriptionToken;

        /// <summary>
        /// Guns picked on the invite screen during this visit, handed back as GunsToAdd.
        /// </summary>
        private List<Gun> _newGunsToAdd;
        /// <summary>
        /// Previously invited guns removed on this screen, handed back as GunsToRemove.
        /// </summary>
        private List<Gun> _gunsToRemove;
        /// <summary>
        /// Starts true so the invite button is not hidden before ViewAppeared reads the real
        /// connection state.
        /// </summary>
        private bool _isConnectedToInternet = true;

        private Gun _userInfo = null;
        public Gun UserInfo
        {
            get { return _userInfo; }
            // UserName, UserStatus and IsHost are computed from UserInfo, so their change
            // notifications are raised here too.
            set
            {
                SetProperty(ref _userInfo, value);
                RaisePropertyChanged(() => UserName);
                RaisePropertyChanged(() => UserStatus);
                RaisePropertyChanged(() => IsHost);
            }
        }

        public bool IsConnectedToInternet
        {
            get { return _isConnectedToInternet; }
            set
            {
                SetProperty(ref _isConnectedToInternet, value);
                RaisePropertyChanged(() => ShowInviteGunsButton);
            }
        }

        private MvxObservableCollection<ShootListOfGunsItemViewModel> _listOfGuns;
        public MvxObservableCollection<ShootListOfGunsItemViewModel> ListOfGuns
        {
            get { return _listOfGuns; }
            set { SetProperty(ref _listOfGuns, value); }
        }

        private bool _canInviteNewGuns;
        public bool CanInviteNewGuns
        {
            get { return _canInviteNewGuns; }
            set
            {
                SetProperty(ref _canInviteNewGuns, value);
                RaisePropertyChanged(() => ShowInviteGunsButton);
            }
        }

        public string UserAvatar => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(UserInfo?.Avatar, "res:empty_profile.png");

        /// <summary>
        /// Needs a first name; without one this is empty even when a last name is set.
        /// </summary>
        public string UserName => !string.IsNullOrEmpty(UserInfo?.FirstName)
            ? $"{UserInfo?.FirstName} {UserInfo?.LastName}"
            : string.Empty;

        /// <summary>
        /// Organiser overrides the stored status, so an organiser always reads as Host. Without
        /// UserInfo (the user is not among the guns) it reads as Declined.
        /// </summary>
        public ShootInvitationStatus UserStatus => UserInfo?.Organiser == true ? ShootInvitationStatus.Host : UserInfo?.Status ?? ShootInvitationStatus.Declined;

        public bool IsHost => UserStatus == ShootInvitationStatus.Host;
        public bool ShowInviteGunsButton => IsConnectedToInternet && CanInviteNewGuns;

        /// <summary>
        /// Each access builds a new command instance, and the Gun arrives as the command parameter.
        /// </summary>
        public IMvxCommand RemoveGunCommand => new MvxCommand<Gun>(HandleGunRemoved);
        public IMvxCommand OpenChatCommand => new MvxCommand<Gun>(HandleOpenChat);
        public IMvxCommand InviteGunCommand => new MvxCommand(HandleInviteGun);

        /// <summary>
        /// Raised for each cell tap, with an InviteOptions holding the tapped gun and UserInfo
        /// passed as the sender and empty event args.
        /// </summary>
        public event EventHandler ShowGunOptions;

        public ShootListOfGunsViewModel(
            IAuthenticationService authenticationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IMvxMessenger messenger,
            IConnectivityService connectivityService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _messenger = messenger;
            _connectivityService = connectivityService;
        }

        /// <summary>
        /// With a null parameter nothing is set, so the list is never built and the add and remove
        /// lists stay null. The invite flag is written to the field directly, so no change
        /// notification is raised here.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _invitedGuns = parameter.InvitedGuns;
                _newGunsToAdd = new List<Gun>();
                _gunsToRemove = new List<Gun>();

                _canInviteNewGuns = parameter.CanInviteNewGuns;
            }
        }

        public override void UnsubscribeMessages()
        {
            // Clearing the token lets HandleInviteGun subscribe again on the next invite.
            if (null != _pickGunsSubscriptionToken)
            {
                _messenger.Unsubscribe<GunsSelectedMessage>(_pickGunsSubscriptionToken);
                _pickGunsSubscriptionToken = null;
            }
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            _userTokenDetails = _authenticationService.UserDetails;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            HandleViewAppearing();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Reads the current state before subscribing, so the flag is right even if no change
            // event ever arrives.
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
        }

        public override void ViewDisappearing()
        {
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;
            base.ViewDisappearing();
            // BuildListFromGuns removed the user's gun from the shared _selectedGuns list, so it
            // is added back, matched by Id, before OnGoBackAsync builds the result.
            if (UserInfo != null && _selectedGuns.FirstOrDefault(gun => gun.Id == UserInfo.Id) == null)
            {
                _selectedGuns.Add(UserInfo);
            }
        }

        public override async Task OnGoBackAsync()
        {
            // The user's own gun, matched by Id, is never returned as a removal.
            _gunsToRemove?.RemoveAll(gun => _userInfo != null && gun.Id == _userInfo.Id);

            var result = new Result
            {
                SelectedGuns = _selectedGuns,
                GunsToRemove = _gunsToRemove,
                GunsToAdd = _newGunsToAdd
            };

            await NavigationService.Close(this, result);
        }

        public void HandleViewAppearing()
        {
            // Builds only once, so a later appearance, such as returning from the invite screen,
            // keeps the current list and its edits.
            if (ListOfGuns != null || _invitedGuns == null)
            {
                return;
            }

            ListOfGuns = BuildListFromGuns(DeconstructToGuns(_invitedGuns));
        }

        private List<Gun> DeconstructToGuns(List<GunsInviteGunItemViewModel> previouslyInvitedGuns)
        {
            var gunsList = new List<Gun>(previouslyInvitedGuns.Select(item => item.Gun));
            _selectedGuns = gunsList;
            return gunsList;
        }

        private MvxObservableCollection<ShootListOfGunsItemViewModel> BuildListFromGuns(List<Gun> listOfGuns)
        {
            if (listOfGuns == null)
            {
                return new MvxObservableCollection<ShootListOfGunsItemViewModel>();
            }

            var newList = new MvxObservableCollection<ShootListOfGunsItemViewModel>();

            // Only the first organiser found is given Host status.
            listOfGuns.FirstOrDefault(gun => gun.Organiser)?.SetGunStatus(ShootInvitationStatus.Host);

            // The user's gun is looked up only while UserInfo is unset; later calls from
            // HandleSelectedGuns keep it and remove nothing.
            if (null == UserInfo)
            {
                UserInfo = listOfGuns.FirstOrDefault(gun => gun.Id == _userTokenDetails?.UserId);
                
                listOfGuns.Remove(UserInfo);
            }

            // Sorts on true-before-false keys, and OrderBy is stable, so ties keep their input
            // order. Example: Invited, Host, Declined, Accepted becomes Host, Accepted, Invited,
            // Declined, and any other status goes last.
            listOfGuns = listOfGuns.OrderByDescending(gun => gun.Status == ShootInvitationStatus.Host).ThenByDescending(
                gun => gun.Status == ShootInvitationStatus.Accepted).ThenByDescending(
                gun => gun.Status == ShootInvitationStatus.Invited).ThenByDescending(
                gun => gun.Status == ShootInvitationStatus.Declined).ToList();

            foreach (var gun in listOfGuns)
            {
                // Also skips the user's gun if it is passed in again after UserInfo was already
                // set.
                if (gun.Id == _authenticationService?.UserDetails?.UserId)
                    continue;

                // The host can chat with any gun; anyone else can chat only with guns whose
                // connection is accepted.
                var enableChatOption = IsHost || gun.Accepted == GunConnected.Accepted;
                var vm = new ShootListOfGunsItemViewModel(gun, enableChatOption, _connectivityService);
                vm.CellOptionsTappedCommand = new MvxCommand(() => 
                {
                    // The closure captures this cell's view model, so each tap reports its own
                    // gun.
                    ShowGunOptions?.Invoke(new InviteOptions(vm.Gun, UserInfo), EventArgs.Empty);
                });

                newList.Add(vm);
            }

            return newList;
        }

        private void HandleOpenChat(Gun gun)
        {
            AnalyticsService.TrackEvent("ShootListOfGuns", new Dictionary<string, string> { { "Click", "Open chat" } });
            List<string> users = new List<string>();

            users.Add(_authenticationService.UserDetails.UserId);
            users.Add(gun.Id);

            IsBusy = true;
            // The true flag asks SendBird for a distinct channel, so the same two users reuse one
            // channel. The callback clears the busy state first, and on an error it stops with no
            // further action.
            GroupChannel.CreateChannelWithUserIds(users, true, async (channel, e) =>
            {
                IsBusy = false;
                if (e != null)
                {
                    return;
                }

                // This screen is closed before the chat screen is opened.
                await OnCloseAsync();

                ChatViewModel.Parameters param = new ChatViewModel.Parameters() { ChatChannel = channel, SelectedSyndicate = null, Gun = gun };
                AnalyticsService.TrackEvent("ShootListOfGuns", new Dictionary<string, string> { { "Navigation", "Navigates to Chat screen" } });
                await NavigationService.Navigate<ChatViewModel, ChatViewModel.Parameters>(param);

            });

        }

        private void HandleGunRemoved(Gun gun)
        {
            AnalyticsService.TrackEvent("ShootListOfGuns", new Dictionary<string, string> { { "Click", "Removes gun" } });
            // Matches by reference to the same Gun instance, not by Id.
            var toDelete = ListOfGuns.FirstOrDefault(viewModel => viewModel.Gun == gun);

            ListOfGuns.Remove(toDelete);
            _selectedGuns.Remove(gun);
            // A gun picked on this screen was never sent, so it is only taken back out of the
            // additions.
            if (!_newGunsToAdd.Remove(gun))
                _gunsToRemove.Add(gun);

            // Raised explicitly so bindings on the property itself re-read the collection.
            RaisePropertyChanged(() => ListOfGuns);
        }

        private void HandleInviteGun()
        {
            AnalyticsService.TrackEvent("ShootListOfGuns", new Dictionary<string, string> { { "Click", "Invites gun" } });
            // The MvvmCross messenger holds subscribers weakly, so the token is kept in a field to
            // keep the handler alive, and it is reused across invites.
            if (_pickGunsSubscriptionToken == null)
            {
                _pickGunsSubscriptionToken = _messenger.Subscribe<GunsSelectedMessage>(HandleSelectedGuns);
            }

            // The guns already listed, without the user, are passed in as preselected.
            var parameters = new GunsInviteViewModel.Parameters
            {
                InviteType = InvitationTypes.GunsOnly,
                SelectedGuns = ListOfGuns.Select(gun => gun.Gun).ToList(),
                SelectedSyndicate = null
            };

            AnalyticsService.TrackEvent("ShootListOfGuns", new Dictionary<string, string> { { "Navigation", "Navigates to Guns Invite screen" } });
            // Navigation is not awaited; the picked guns come back through HandleSelectedGuns.
            NavigationService.Navigate<GunsInviteViewModel, GunsInviteViewModel.Parameters>(parameters);
        }

        private void HandleSelectedGuns(GunsSelectedMessage msg)
        {
            AnalyticsService.TrackEvent("ShootListOfGuns", new Dictionary<string, string> { { "Click", "Selects gun" } });
            var gunsAdd = new List<Gun>();
            // Listed guns are compared by email, so a picked gun matching a listed email is
            // skipped even if its Id differs.
            var users = ListOfGuns.Select(gun => gun.Gun.Email).ToList();
            foreach (var gun in msg.SelectedGuns)
            {
                var isAlreadyInSelected = _selectedGuns.FirstOrDefault(item => item.Id == gun.Id);
                var isAlreadyInAdded = users.FirstOrDefault(item => item == gun.Email);
                // A gun is added only if it matches neither check. Example: if A's Id is already
                // selected, B's email is already listed and C is new, only C is added.
                if (isAlreadyInSelected == null && isAlreadyInAdded == null)
                {
                    gunsAdd.Add(gun);
                }
            }

            // New guns are recorded as additions but are not put into _selectedGuns.
            _newGunsToAdd.AddRange(gunsAdd);

            // The new batch is sorted only among itself and appended after the existing entries.
            ListOfGuns.AddRange(BuildListFromGuns(gunsAdd));
        }

        private void ConnectionChanged(object sender, bool isConnected)
        {
            IsConnectedToInternet = isConnected;
        }

        public class Parameters
        {
            public string EventId { get; set; }

            public List<GunsInviteGunItemViewModel> InvitedGuns { get; set; }

            public bool CanInviteNewGuns { get; set; }
        }

        public class Result
        {
            public List<Gun> SelectedGuns { get; set; }

            public List<Gun> GunsToRemove { get; set; }

            public List<Gun> GunsToAdd { get; set; }
        }
    }
}
