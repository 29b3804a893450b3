/*
 * Lets the user pick guns (people) and syndicates to invite to a shoot, or to recommend a location
 * to. Prepare stores the navigation parameters, and the first ViewAppeared asks the chat service
 * for its group channels. When the channels arrive, LoadItemsAsync loads syndicates and accepted
 * guns and builds item view models, marking the ones passed in as already selected. Taps on items
 * go through GunSelected and SyndicateSelected, which keep SelectedUserList and
 * SelectedSyndicateList in step with each item's Selected flag. SelectGunsCommand then either
 * opens the invitation message screen with the chosen channels and emails, or publishes a
 * GunsSelectedMessage and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using SendBird;
using BriteRen.Common.Enum;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Common.ViewModels.Shoots;

namespace BriteRen.Common.ViewModels
{
    public class GunsInviteViewModel : BaseViewModel<GunsInviteViewModel.Parameters, List<Gun>>
    {
        private readonly ISyndicateService _syndicateService;
        private readonly IGunService _gunService;
        private readonly IMvxMessenger _messenger;
        private readonly IAuthenticationService _authenticationService;
        private readonly IChatService _chatService;
        /// <summary>
        /// Set on the first non-recommend syndicate tap so that a CloseViewModelMessage closes this
        /// screen; ViewDestroy clears it.
        /// </summary>
        private MvxSubscriptionToken _closeViewModelSubscriptionToken;

        /// <summary>
        /// Copied from Parameters in Prepare; _recommendScreen switches most behaviour between
        /// recommending a location and selecting guns.
        /// </summary>
        private bool _recommendScreen, _newShootScreen, _showAsButtons;
        private Location _recommendLocation;

        private Syndicate _selectedSyndicate;
        private List<Gun> _selectedGuns;
        /// <summary>
        /// Channels from the chat service; the syndicate list is built from them, so LoadItemsAsync
        /// only runs after they arrive.
        /// </summary>
        private List<GroupChannel> _groupChannels;
        /// <summary>
        /// Only set when the syndicate passed in Parameters shows up in the loaded list; it then
        /// enables the main button and goes out with GunsSelectedMessage.
        /// </summary>
        private GunsInviteSyndicateItemViewModel _selectedSyndicateItemViewModel;

        /// <summary>
        /// Makes ViewAppeared start loading only once per instance, so coming back to this screen
        /// keeps the current selection.
        /// </summary>
        private bool _firstLoad = true;
        private bool _loading;

        private Gun _userInfo;
        private InvitationTypes _inviteType;

        private MvxObservableCollection<GunsInviteGunItemViewModel> _gunsList =
            new MvvmCross.Core.ViewModels.MvxObservableCollection<GunsInviteGunItemViewModel>();

        private MvxObservableCollection<GunsInviteSyndicateItemViewModel> _syndicateList;

        private MvxObservableCollection<GunsInviteGunItemViewModel> _selectedUsersList;
        private MvxObservableCollection<GunsInviteSyndicateItemViewModel> _selectedSyndicateList;

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public Gun UserInfo
        {
            get => _userInfo;
            set
            {
                SetProperty(ref _userInfo, value);
                // UserImage is derived from UserInfo, so its binding has to be told to refresh
                // too.
                RaisePropertyChanged(() => UserImage);
            }
        }

        public InvitationTypes InviteType
        {
            get => _inviteType;
            set => SetProperty(ref _inviteType, value);
        }

        public string GunViaEmailText => _recommendScreen
                                                ? StringResources.RecommendToViaEmail
                                                : StringResources.InviteGunViaEmailOrPhoneNumber;

        /// <summary>
        /// The user's own cell is shown only when both guns and syndicates can be invited and the
        /// screen is not in recommend mode.
        /// </summary>
        public bool ShowUserCell => InviteType == InvitationTypes.All  && !_recommendScreen;

        /// <summary>
        /// When UserInfo or its Avatar is null, the bundled empty profile image is used instead.
        /// </summary>
        public string UserImage => (UserInfo?.Avatar).ToCloudinaryUrlWithDefaultImage("res:empty_profile.png", GunOptions);

        public MvxObservableCollection<GunsInviteGunItemViewModel> GunsList
        {
            get => _gunsList;
            set => SetProperty(ref _gunsList, value);
        }

        public MvxObservableCollection<GunsInviteSyndicateItemViewModel> SyndicateList
        {
            get => _syndicateList;
            set
            {
                SetProperty(ref _syndicateList, value);
                // HasSyndicates depends on the list count, so it is raised whenever the list is
                // replaced.
                RaisePropertyChanged(() => HasSyndicates);
            }
        }

        public MvxObservableCollection<GunsInviteGunItemViewModel> SelectedUserList
        {
            get => _selectedUsersList;
            set => SetProperty(ref _selectedUsersList, value);
        }

        public MvxObservableCollection<GunsInviteSyndicateItemViewModel> SelectedSyndicateList
        {
            get => _selectedSyndicateList;
            set => SetProperty(ref _selectedSyndicateList, value);
        }

        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions { Height = 22, Width = 22, Rounded = true };

        public CloudinaryOptions GunOptions { get; } = new CloudinaryOptions { Height = 40, Width = 40, Rounded = true };

        /// <summary>
        /// Example: in recommend mode with no guns and one syndicate ticked, the third clause makes
        /// this true; outside recommend mode, syndicates only count through the preselected
        /// syndicate item.
        /// </summary>
        public bool MainButtonEnabled
            => _selectedSyndicateItemViewModel != null
                   || SelectedUserList?.Count > 0
                   || _recommendScreen && SelectedSyndicateList?.Count > 0;

        public bool HasSyndicates
            => SyndicateList?.Count > 0 && (InviteType == InvitationTypes.All || InviteType == InvitationTypes.SyndicatesOnly);

        public IMvxCommand DoOnGunSelectedCommand
            => new MvxCommand<GunsInviteGunItemViewModel>(GunSelected);

        public IMvxCommand DoOnSyndicateSelectedCommand
            => new MvxCommand<GunsInviteSyndicateItemViewModel>(SyndicateSelected);

        public IMvxAsyncCommand DoOnInviteGunCommand
            => new MvxAsyncCommand(InviteGunAsync);

        public IMvxAsyncCommand SelectGunsCommand
            => new MvxAsyncCommand(SelectGunsAsync);

        public GunsInviteViewModel(
            IMvxMessenger messenger,
            ISyndicateService syndicateService,
            IGunService gunService,
            IChatService chatService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IAuthenticationService authenticationService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
            _syndicateService = syndicateService;
            _gunService = gunService;
            _authenticationService = authenticationService;
            _chatService = chatService;
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves every field at its default, which gives InviteType's default
            // value and the non-recommend invite mode.
            if (parameter != null)
            {
                _selectedSyndicate = parameter.SelectedSyndicate;
                _selectedGuns = parameter.SelectedGuns;
                // The backing field is set directly, so no InviteType change is raised here; the
                // two explicit notifications below cover the properties the view reads before
                // loading.
                _inviteType = parameter.InviteType;
                _recommendScreen = parameter.RecommendScreen;
                _recommendLocation = parameter.RecommendLocation;
                _newShootScreen = parameter.ShootScreen;
                Title = parameter.RecommendScreen ? StringResources.RecommendToTitle : StringResources.InviteGunsTitle;
                _showAsButtons = parameter.UseButtons;
                RaisePropertyChanged(() => GunViaEmailText);
                RaisePropertyChanged(() => ShowUserCell);
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The load itself is started without being awaited; Loading stays true until
            // LoadItemsAsync finishes.
            if (_firstLoad)
            {
                _firstLoad = false;
                Loading = true;
                HandleViewAppearedAsync();
            }
        }

        public async Task HandleViewAppearedAsync()
        {
            SelectedUserList = new MvxObservableCollection<GunsInviteGunItemViewModel>();

            // The syndicate selection list exists only in recommend mode; SyndicateSelected only
            // uses it there.
            if (_recommendScreen)
                SelectedSyndicateList = new MvxObservableCollection<GunsInviteSyndicateItemViewModel>();

            Loading = true;
            // Removing the handler before adding it keeps a single subscription even if this
            // method runs more than once.
            _chatService.OnListOfChannelsReceived -= OnListOfChannelsReceived;
            _chatService.OnListOfChannelsReceived += OnListOfChannelsReceived;
            _chatService.GetListOfChannels();
        }

        /// <summary>
        /// Handler for the chat service's channel list. Loading continues only once the channels
        /// are known, because BuildSyndicateItemViewModels matches syndicates against them.
        /// </summary>
        private async void OnListOfChannelsReceived(object sender, ChatEventArguments e)
        {
            if (e != null)
            {
                _groupChannels = e.GroupChannels;
                await LoadItemsAsync();
            }
            else
            {
                // With null event arguments the channel list is simply requested again, so loading
                // keeps waiting for a real result.
                _chatService.GetListOfChannels();
            }
        }

        protected virtual async Task LoadItemsAsync()
        {
            try
            {
                Loading = true;

                // Syndicates are built before guns, so BuildGunItemViewModels can mark the members
                // of any already selected syndicate.
                if (InviteType == InvitationTypes.All || InviteType == InvitationTypes.SyndicatesOnly)
                {
                    BuildSyndicateItemViewModels(await _syndicateService.GetSyndicatesAsync());
                }

                if (InviteType == InvitationTypes.All || InviteType == InvitationTypes.GunsOnly)
                {
                    UserInfo = await _gunService.GetGunUserDetailsAsync();
                    var result = await _gunService.GetGunsForUserAsync();
                    // Only guns whose connection is accepted can be listed.
                    result = result.Where(gun => gun.Accepted == GunConnected.Accepted).ToList();

                    // Guns passed in are dropped from the fetched list here, except on the new
                    // shoot screen; BuildGunItemViewModels then adds the ones without an Id back
                    // at the top.
                    if (_selectedGuns != null && !_newShootScreen)
                    {
                        var res = result.ToList();
                        foreach (var gun in _selectedGuns)
                        {
                            // Because && binds tighter than ||, a gun is removed when its non-null
                            // Id equals the selected gun's Id, or when the two Email values are
                            // equal.
                            res.RemoveAll(item => item.Id != null && item.Id == gun.Id || item.Email == gun.Email);
                        }
                        result = res;
                    }
                    BuildGunItemViewModels(result);
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    {"GunsInvite", "LoadItemsAsync Exception"}
                };
                AnalyticsService.TrackError(ex, properties);
                // On any failure the gun list is built from the passed-in guns alone, so newly
                // entered contacts stay visible and selected.
                BuildGunItemViewModels(null);
            }
            finally
            {
                Loading = false;
                // Loading is cleared and the main button re-evaluated whether loading succeeded or
                // failed.
                RaisePropertyChanged(() => MainButtonEnabled);
            }
        }

        /// <summary>
        /// Toggles a gun in or out of SelectedUserList. Guns selected through a syndicate are
        /// locked and ignore taps.
        /// </summary>
        private void GunSelected(GunsInviteGunItemViewModel gun)
        {
            if (gun.SyndicateSelection)
                return;

            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string>{
                {"Selection", "Gun Selection"}
            });

            gun.Selected = !gun.Selected;
            if (gun.Selected)
            {
                SelectedUserList.Add(gun);
            }
            else
            {
                SelectedUserList.Remove(gun);
            }

            RaisePropertyChanged(() => MainButtonEnabled);
        }

        /// <summary>
        /// In recommend mode a tap toggles the syndicate in SelectedSyndicateList; otherwise it
        /// opens the simple gun picker for that syndicate.
        /// </summary>
        private void SyndicateSelected(GunsInviteSyndicateItemViewModel syndicate)
        {
            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string>{
                {"Selection", "Syndicate Selection"}
            });

            if (_recommendScreen)
            {
                syndicate.Selected = !syndicate.Selected;
                if (syndicate.Selected)
                {
                    SelectedSyndicateList.Add(syndicate);
                }
                else
                {
                    SelectedSyndicateList.Remove(syndicate);
                }

                RaisePropertyChanged(() => MainButtonEnabled);
            }
            else
            {
                // Subscribing only when no token is held avoids adding a second close handler on
                // repeated taps.
                if (_closeViewModelSubscriptionToken == null)
                {
                    _closeViewModelSubscriptionToken = _messenger.Subscribe<CloseViewModelMessage>(msg =>
                    {
                        Close(this);
                    });
                }
                var parameter = new SimpleGunPickerViewModel.Parameter { Syndicate = syndicate.Syndicate };
                NavigationService.Navigate<SimpleGunPickerViewModel, SimpleGunPickerViewModel.Parameter>(parameter);
            }
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Releases the messenger subscription and the chat event handler so the services stop
            // calling back into this view model.
            if (_closeViewModelSubscriptionToken != null)
            {
                _messenger.Unsubscribe<CloseViewModelMessage>(_closeViewModelSubscriptionToken);
                _closeViewModelSubscriptionToken = null;
            }
            _chatService.OnListOfChannelsReceived -= OnListOfChannelsReceived;
            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Builds one item per syndicate that has a matching chat channel by URL; syndicates with
        /// no channel are left out. Each shown syndicate takes its display name from the channel.
        /// </summary>
        protected void BuildSyndicateItemViewModels(ICollection<Syndicate> syndicates)
        {
            var syndicateVmItems = new MvxObservableCollection<GunsInviteSyndicateItemViewModel>();

            foreach (var syndicate in syndicates)
            {
                var channel = _groupChannels.FirstOrDefault(groupChannel => groupChannel.Url == syndicate.ChatUrl);

                if (channel != null)
                {
                    syndicate.SetSyndicateName(channel.Name);

                    // The third argument is true outside recommend mode, and the fourth comes from
                    // the UseButtons parameter.
                    var vmItem = new GunsInviteSyndicateItemViewModel(syndicate, SyndicateOptions, !_recommendScreen, _showAsButtons);
                    // The syndicate passed in Parameters starts selected and is remembered for the
                    // main button and the final message.
                    if (_selectedSyndicate != null && _selectedSyndicate.Id == syndicate.Id)
                    {
                        vmItem.Selected = true;
                        _selectedSyndicateItemViewModel = vmItem;
                    }
                    syndicateVmItems.Add(vmItem);
                }
            }
            // The list is sorted by syndicate name after the names have been taken from the
            // channels.
            SyndicateList = new MvxObservableCollection<GunsInviteSyndicateItemViewModel>(syndicateVmItems?.OrderBy(syndicate => syndicate.Syndicate.Name));
        }

        /// <summary>
        /// Builds the gun items from the fetched guns, or from the passed-in guns alone when guns
        /// is null, and adds every pre-selected item to SelectedUserList.
        /// </summary>
        private void BuildGunItemViewModels(ICollection<Gun> guns)
        {
            guns = guns?.OrderBy(gun => gun.GunName).ToList();
            var vmItems = new MvxObservableCollection<GunsInviteGunItemViewModel>();
            // Passed-in guns with both an Id and an Email count as existing contacts; those with
            // no Id but an Email or phone number are new invitees.
            var existingGuns = _selectedGuns?.Where(gun => !string.IsNullOrWhiteSpace(gun.Id) && !string.IsNullOrWhiteSpace(gun.Email)) ?? new List<Gun>();
            var newGuns = _selectedGuns?.Where(gun => string.IsNullOrWhiteSpace(gun.Id) && (!string.IsNullOrWhiteSpace(gun.Email) || !string.IsNullOrWhiteSpace(gun.PhoneNumber))) ?? new List<Gun>();
            if (guns == null)
            {
                foreach (var gun in newGuns)
                {
                    var item = new GunsInviteGunItemViewModel(gun, GunOptions) { Selected = true };
                    SelectedUserList.Add(item);
                    // Inserting at index 0 puts new invitees above the rest; with new guns A then
                    // B the list starts B, A.
                    vmItems.Insert(0, item);
                }

                foreach (var gun in existingGuns)
                {
                    if (gun.Id != _authenticationService?.UserDetails?.UserId)
                    {
                        var item = new GunsInviteGunItemViewModel(gun, GunOptions);
                        var contains = existingGuns.FirstOrDefault(existingGun => existingGun.Id == gun.Id);
                        if (contains != null)
                        {
                            item.Selected = true;
                            SelectedUserList.Add(item);
                        }
                    }
                }
            }
            else
            {
                foreach (var gun in guns)
                {
                    // The signed-in user never appears in the list.
                    if (gun.Id != null && gun.Id == _authenticationService?.UserDetails?.UserId)
                        continue;
                    if (_selectedSyndicate != null)
                    {
                        // When adding guns to a given syndicate, guns that are already its members
                        // are skipped.
                        if (_inviteType == InvitationTypes.GunsOnly)
                        {
                            if (_selectedSyndicate.Guns.FirstOrDefault(syndicateGun =>
                                    syndicateGun.Id == gun.Id) != null)
                                continue;
                        }
                    }
                    // New invitees are skipped here and inserted at the top below.
                    if (!newGuns.Contains(gun))
                    {
                        var item = new GunsInviteGunItemViewModel(gun, SyndicateOptions);
                        // A fetched gun counts as pre-selected when an existing contact matches it
                        // by Id or by Email.
                        var inContact = existingGuns.FirstOrDefault(existingGun =>
                                                                        existingGun.Id == gun.Id || existingGun.Email == gun.Email);
                        if (inContact != null)
                        {
                            item.Selected = true;
                            SelectedUserList.Add(item);
                        }
                        vmItems.Add(item);
                    }
                }
                
                foreach (var gun in newGuns)
                {
                    var item = new GunsInviteGunItemViewModel(gun, SyndicateOptions) { Selected = true };
                    SelectedUserList.Add(item);
                    vmItems.Insert(0, item);
                }
            }

            GunsList = vmItems;

            // Syndicates may be missing, for example when InviteType excludes them.
            if (SyndicateList == null)
                return;

            // Any syndicate already selected locks its members as selected through
            // SyndicateMembersUpdate.
            foreach (var item in SyndicateList)
            {
                if (item.Selected)
                    SyndicateMembersUpdate(true, item);
            }
        }

        /// <summary>
        /// Opens the contacts screen with the listed guns that have an Id, then merges the contacts
        /// it returns into the list. Returned contacts are matched by Email: unknown ones are
        /// inserted as new selected items, and known ones are marked selected.
        /// </summary>
        private async Task InviteGunAsync()
        {
            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string>{
                {"Navigation", "Navigate to Contacts screen"}
            });

            var parameters = new ContactsViewModel.Parameters
            {
                Guns = GunsList?.Where(item => !string.IsNullOrWhiteSpace(item.Gun.Id)).Select(item => item.Gun).ToList(),
                CreateInvite = false
            };
            var resultList = await NavigationService.Navigate<ContactsViewModel, ContactsViewModel.Parameters, ICollection<Gun>>(parameters);

            // Nothing changes when the contacts screen returns null or an empty collection.
            if (resultList.IsNullOrEmpty())
                return;

            foreach (var gun in resultList)
            {
                var matchingGun = GunsList.FirstOrDefault(item => item.Gun.Email == gun.Email);
                if (matchingGun == null)
                {
                    InsertInvitedGun(gun);
                    continue;
                }

                matchingGun.Selected = true;

                // The Email check keeps SelectedUserList from getting a second entry for a contact
                // that was already selected.
                var selectedItem = SelectedUserList.FirstOrDefault(item => item.Gun.Email == matchingGun.Gun.Email);
                if (selectedItem == null)
                    SelectedUserList.Add(matchingGun);
            }
        }

        /// <summary>
        /// Adds a contact returned from the contacts screen as a new selected item at the top,
        /// unless a gun with the same Email is already listed.
        /// </summary>
        private void InsertInvitedGun(Gun invitedGun)
        {
            var gunItemViewModel = new GunsInviteGunItemViewModel(invitedGun, SyndicateOptions);

            if (IsPresent(gunItemViewModel))
            {
                return;
            }

            // A new item starts unselected, so GunSelected switches it on, adds it to
            // SelectedUserList, logs the selection and refreshes the main button.
            GunSelected(gunItemViewModel);
            GunsList.Insert(0, gunItemViewModel);
        }

        /// <summary>
        /// Email alone decides whether a gun is already in the list.
        /// </summary>
        private bool IsPresent(GunsInviteGunItemViewModel gun)
        {
            var email = gun.Gun.Email;

            return GunsList.Where(item => item.Gun.Email == email).ToList().Count > 0;
        }

        private async Task SelectGunsAsync()
        {
            if (_recommendScreen)
            {
                HandleRecommendGuns();
            }
            else
            {
                await HandleSelectGuns();
            }
        }

        /// <summary>
        /// Collects everything the invitation message screen needs: the selected guns' emails, the
        /// chat channels of the selected syndicates and one channel per selected gun.
        /// </summary>
        private void HandleRecommendGuns()
        {
            IsBusy = true;
            var gunEmails = SelectedUserList.Select(item => item.Gun.Email).ToList();

            var channelsToRecommend = new List<GroupChannel>();
            // A copy is searched so that removing matched channels leaves _groupChannels
            // unchanged.
            var groupChannels = _groupChannels.ToList();
            foreach (var syndicateItemViewModel in SelectedSyndicateList)
            {
                var channel = groupChannels.FirstOrDefault(groupChannel => groupChannel.Url == syndicateItemViewModel.Syndicate.ChatUrl);
                if (channel != null)
                {
                    channelsToRecommend.Add(channel);
                    //remove channel after adding to have less search hits for gun chat.
                    groupChannels.Remove(channel);
                }

                // Syndicate members with an Id are added by Email unless that Email is already in
                // the list.
                var memberEmails = syndicateItemViewModel.Syndicate.Guns.Where(gun => !string.IsNullOrWhiteSpace(gun.Id) && !gunEmails.Contains(gun.Email)).Select(gun => gun.Email);
                gunEmails.AddRange(memberEmails);
            }

            foreach (var gunItemViewModel in SelectedUserList)
            {
                // For each selected gun, the first remaining channel that has the gun among its
                // members is added, so syndicate channels removed above are not picked again.
                var channel = groupChannels.FirstOrDefault(groupChannel => groupChannel.Members.Any(member => member.UserId == gunItemViewModel.Gun.Id));
                if (channel != null)
                    channelsToRecommend.Add(channel);
            }

            IsBusy = false;
            // The channel handler is dropped before leaving, so later channel results no longer
            // rebuild this screen.
            _chatService.OnListOfChannelsReceived -= OnListOfChannelsReceived;
            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string>{
                {"Data", "Bundles selected guns and syndicates to recommend location"},
                {"Navigation", "Navigate to Invitation Message screen"}
            });
            NavigationService.Navigate<InvitationMessageViewModel, InvitationMessageViewModel.Parameters>(
                                 new InvitationMessageViewModel.Parameters
                                 {
                                     ChannelsToRecommend = channelsToRecommend,
                                     RecommendLocation = _recommendLocation,
                                     GunsEmails = gunEmails
                                 });
        }

        /// <summary>
        /// Publishes the chosen guns and the chosen syndicate, if any, to whoever listens for
        /// GunsSelectedMessage, and then closes.
        /// </summary>
        private async Task HandleSelectGuns()
        {
            var selectedGuns = new List<Gun>(SelectedUserList.Select(item => item.Gun));

            // Without UserInfo, for example when only syndicates were loaded, the signed-in user
            // is carried over from the passed-in guns if present.
            if (UserInfo == null)
            {
                var user = _selectedGuns?.FirstOrDefault(gun => gun.Id == _authenticationService?.UserDetails?.UserId);
                if (user != null) selectedGuns.Add(user);
            }

            if (_selectedSyndicateItemViewModel != null)
            {
                // Removes the signed-in user from the chosen syndicate's own Guns list before it
                // is sent, which changes that Syndicate object.
                var user = _selectedSyndicateItemViewModel?.Syndicate.Guns.FirstOrDefault(gun =>
                                                                                              gun.Id == _authenticationService.UserDetails.UserId);
                if (user != null)
                    _selectedSyndicateItemViewModel?.Syndicate.Guns.Remove(user);
            }

            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string>{
                {"Data", "Bundles selected guns and syndicates"}
            });
            _messenger.Publish(new GunsSelectedMessage(this, _selectedSyndicateItemViewModel?.Syndicate, selectedGuns));

            await OnCloseAsync();
        }

        public override async Task OnCloseAsync()
        {
            // On iOS, when guns were added to a given syndicate, the whole current flow is
            // finished through a presentation hint instead of closing only this screen.
            if (InviteType == InvitationTypes.GunsOnly && _selectedSyndicate != null && PlatformService.DeviceOS() == DeviceType.iOS)
            {
                NavigationService.ChangePresentation(new FinishCurrentFlowPresentationHint());
            }
            else
            {
                await base.OnCloseAsync();
            }
        }

        /// <summary>
        /// With selectAllMembers true, every listed gun whose Id matches a member of the syndicate
        /// is locked as selected and taken out of SelectedUserList, since the syndicate covers it.
        /// With false, those guns are unlocked and unselected.
        /// </summary>
        private void SyndicateMembersUpdate(bool selectAllMembers, GunsInviteSyndicateItemViewModel selectedSyndicate)
        {
            if (selectedSyndicate == null)
                return;

            if (selectAllMembers)
            {
                foreach (var member in selectedSyndicate.UserGalleryItemCollection)
                {
                    foreach (var gun in GunsList)
                    {
                        if (gun.Gun.Id != member.Gun.Id)
                            continue;

                        gun.SyndicateSelection = true;
                        gun.Selected = true;
                        SelectedUserList.Remove(gun);
                    }
                }
            }
            else
            {
                foreach (var member in selectedSyndicate.UserGalleryItemCollection)
                {
                    foreach (var gun in GunsList)
                    {
                        if (gun.Gun.Id != member.Gun.Id)
                            continue;

                        gun.SyndicateSelection = false;
                        gun.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Navigation input read once in Prepare; SelectedGuns holds guns already chosen, both
        /// contacts with an Id and new invitees without one.
        /// </summary>
        public class Parameters
        {
            public Syndicate SelectedSyndicate;
            public List<Gun> SelectedGuns;
            public InvitationTypes InviteType;
            public Location RecommendLocation;
            public bool RecommendScreen;
            public bool ShootScreen;
            public bool UseButtons;
        }
    }
}
