/*
 * Lets the user pick accepted guns from their list, either to start a new syndicate or to add guns
 * to an existing group chat channel. Prepare stores the mode, the current members and the channel,
 * and the first ViewAppeared loads the user's guns and filters them into Items. Selection changes
 * refresh CreateSyndicateButtonEnabled, and guns returned from the contacts screen are merged into
 * the list and selected. The create action then either passes a generated name and an invite list
 * to the invitation message screen, or invites the selected ids into the stored channel and closes
 * once that succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Navigation;
using Messenger = MvvmCross.Plugins.Messenger;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Common.Models;
using CameraResource = Plugin.Media.Abstractions;
using System.Threading.Tasks;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Services;
using BriteRen.Common.Resources;
using System;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using SendBird;

namespace BriteRen.Common.ViewModels
{
    public class CreateSyndicateViewModel : BaseListViewModel<GunsInviteGunItemViewModel, CreateSyndicateViewModel.Parameters>
    {
        /// <summary>
        /// Navigation input: CreateSyndicate chooses the new-syndicate flow; otherwise
        /// GunsInSyndicate lists members to hide from the list and GroupChannel receives the
        /// invites, so it must be set for that flow.
        /// </summary>
        public class Parameters
        {
            public bool CreateSyndicate { get; set; }

            public ICollection<Gun> GunsInSyndicate { get; set; }

            public GroupChannel GroupChannel { get; set; }
        }

        private readonly IGunService _gunService;
        private readonly ISyndicateService _syndicateService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IChatService _chatService;

        private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _invitedGunEmailSubscriptionToken;

        private bool _firstLoad = true;
        private bool _createSyndicate;

        private ICollection<Gun> _gunsInSyndicate;

        /// <summary>
        /// Shared by every row built here, so each avatar is requested as a 36 by 36 rounded image.
        /// </summary>
        private CloudinaryOptions _gunOptions = new CloudinaryOptions() { Height = 36, Width = 36, Rounded = true };
        private GroupChannel _groupChannel;

        public CloudinaryOptions GunOptions { get { return _gunOptions; } }

        public override bool MultiSelect => true;

        /// <summary>
        /// Depends on the mode set in Prepare; only the new-syndicate title is upper-cased.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                return _createSyndicate
                    ? StringResources.NewSyndicate.ToUpper()
                    : StringResources.AddToSyndicateTitle;
            }
        }

        public string ButtonText
        {
            get
            {
                return _createSyndicate
                    ? StringResources.CreateSyndicate
                    : StringResources.AddGunToSyndicate;
            }
        }

        public IMvxCommand CreateSyndicateCommand
        {
            get { return new MvxCommand(CreateSyndicate); }
        }

        public IMvxAsyncCommand InviteNewGunCommand
        {
            get
            {
                return new MvxAsyncCommand(InviteNewGunAsync);
            }
        }

        /// <summary>
        /// Computed from the base selection count with no backing field, so UpdateSelected and
        /// InsertInvitedGun raise its change notification themselves.
        /// </summary>
        public bool CreateSyndicateButtonEnabled => SelectedItemsCount > 0;

        public CreateSyndicateViewModel(IChatService chatService, IGunService gunService, ISyndicateService syndicateService, IAuthenticationService authenticationService,
            IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService,
            IPlatformService platformService, IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _chatService = chatService;
            _gunService = gunService;
            _syndicateService = syndicateService;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// A null parameter keeps the defaults: add mode, no known members and no channel.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _createSyndicate = parameter.CreateSyndicate;
                _gunsInSyndicate = parameter.GunsInSyndicate;
                _groupChannel = parameter.GroupChannel;
            }
        }

        public override void ViewAppeared()
        {
            // The flag makes returning to this screen keep the current list instead of reloading
            // it; the load is started without awaiting, and its own catch records failures.
            if (_firstLoad)
            {
                _firstLoad = false;

                LoadGunsForSyndicateCreationAsync();
            }
        }

        protected override void UpdateSelected()
        {
            base.UpdateSelected();

            RaisePropertyChanged(() => CreateSyndicateButtonEnabled);
        }

        public async Task LoadGunsForSyndicateCreationAsync()
        {
            try
            {
                Loading = true;

                var guns = await _gunService.GetGunsForUserAsync();

                // An empty result leaves Items as it was.
                if (guns.Count > 0)
                {
                    BuildGunsItemViewModel(guns);
                }
            }
            catch (Exception exception)
            {
                // Failures are only reported to analytics; the finally block still clears Loading.
                var properties = new Dictionary<string, string> { { "CreateSyndicate", "LoadGunsForSyndicateCreationAsync Exception" } };
                AnalyticsService.TrackError(exception, properties);
            }
            finally
            {
                Loading = false;
            }
        }

        private void BuildGunsItemViewModel(ICollection<Gun> guns)
        {
            var items = new MvxObservableCollection<GunsInviteGunItemViewModel>();

            foreach (Gun gun in guns)
            {
                // Rows exclude the signed-in user, in add mode any gun whose Id already appears in
                // GunsInSyndicate, and any gun whose connection is not Accepted.
                if (gun.Id == _authenticationService?.UserDetails?.UserId) continue;

                if (!_createSyndicate)
                    if (_gunsInSyndicate?.FirstOrDefault(existingGun => existingGun.Id == gun.Id) != null)
                        continue;

                if (gun.Accepted != GunConnected.Accepted)
                    continue;

                var item = new GunsInviteGunItemViewModel(gun, _gunOptions);
                items.Add(item);
            }

            // Items is replaced as a whole, not updated in place.
            Items = items;
        }

        void CreateSyndicate()
        {
            // Stops the action when nothing is selected, even if the command is invoked while the
            // button is disabled.
            if (!CreateSyndicateButtonEnabled) return;

            List<string> userEmails;

            if (_createSyndicate)
            {
                AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Click", "Creates new Syndicate" } });

                // In this flow the list holds the selected guns' GunName values with the signed-in
                // user's email appended last, and it only feeds the generated name; with four or
                // more guns selected the email sits at index 4 or later and is left out of the
                // name.
                userEmails = SelectedItems?.Select(item => item.Gun.GunName).ToList() ?? new List<string>();

                userEmails.Add(_authenticationService.UserDetails.UserEmail);

                string syndicateName = BuildSyndicateNameFromMembers(userEmails);

                AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Invitation Message screen" } });
                NavigationService.Navigate<InvitationMessageViewModel, InvitationMessageViewModel.Parameters>(
                    new InvitationMessageViewModel.Parameters { InvitationType = InvitationType.Syndicate, NewSyndicateChannel = new NewSyndicateChannel(syndicateName, CreateGunInvites()) });
            }
            else
            {
                // Here the list holds the selected guns' Ids, which go straight to the channel's
                // invite call.
                userEmails = SelectedItems?.Select(item => item.Gun.Id).ToList() ?? new List<string>();

                IsBusy = true;

                // The callback ends the busy state; the screen closes once the guns are invited and
                // stays open with an alert when the invite fails.
                _groupChannel.InviteWithUserIds(userEmails, (e) =>
                {
                    IsBusy = false;
                    if (e != null)
                    {
                        var properties = new Dictionary<string, string> { { "CreateSyndicate", "CreateSyndicate SendBirdException" } };
                        AnalyticsService.TrackError(e, properties);
                        UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                    }
                    else
                    {
                        NavigationService.Close(this);
                    }
                });
            }
        }

        /// <summary>
        /// Create general name for Chat users
        /// </summary>
        private string BuildSyndicateNameFromMembers(List<string> members)
        {
            int i = 0;
            string channelName = string.Empty;
            int additionalMembers = 0;
            bool isSpace = false;
            while (i < members.Count)
            {
                string userEmail = members[i];

                // Only indexes 0 to 3 add text; blank entries among them are skipped and counted,
                // index 4 is passed over, and reaching index 5 breaks the loop with i left at 5.
                if (i < 4)
                {
                    if (!string.IsNullOrWhiteSpace(userEmail))
                    {
                        channelName += userEmail;

                        if (i + 1 < 4 && i + 1 < members.Count)
                        {
                            channelName += ", ";
                        }
                    }
                    else
                    {
                        isSpace = true;
                        additionalMembers++;
                    }
                }
                else if (i > 4)
                {
                    break;
                }

                i++;
            }

            // The "+N" suffix is added only when a blank entry was seen among the first four; for
            // six entries with the third blank, the name is "a, b, d", i stops at 5 and N = 6 + 1
            // - 5 = 2, giving "a, b, d +2".
            if (isSpace)
            {
                int totalCount = members.Count + additionalMembers - i;
                channelName += string.Format(" +{0}", totalCount);
            }

            return channelName;
        }

        async Task InviteNewGunAsync()
        {
            AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Contacts screen" } });
            // Awaits the contacts screen's result, passing it the guns of current rows that have
            // an Id, with CreateInvite set to false.
            var newGuns = await NavigationService.Navigate<ContactsViewModel, ContactsViewModel.Parameters, ICollection<Gun>>(new ContactsViewModel.Parameters
            {
                Guns = Items?.Where(item => !string.IsNullOrWhiteSpace(item.Gun.Id))?.Select(item => item.Gun)?.ToList(),
                CreateInvite = false
            });

            if (!newGuns.IsNullOrEmpty())
            {
                foreach (var gun in newGuns)
                {
                    // Returned guns are matched to rows by Email: unknown ones are inserted and
                    // selected, known ones are marked selected, and UpdateSelected refreshes the
                    // count and the button state.
                    var existingGun = Items.FirstOrDefault(item => item.Gun.Email == gun.Email);

                    if (existingGun == null)
                    {
                        InsertInvitedGun(gun);
                    }
                    else
                    {
                        existingGun.Selected = true;
                        UpdateSelected();
                    }
                }
            }
        }

        private void InsertInvitedGun(Gun newGun)
        {
            var gunItem = new GunsInviteGunItemViewModel(newGun, _gunOptions);

            // New rows go to the top and are then selected through the base ItemSelectCommand so
            // its selection handling runs.
            Items.Insert(0, gunItem);

            ItemSelectCommand.Execute(gunItem);

            RaisePropertyChanged(() => CreateSyndicateButtonEnabled);
        }

        private List<GunInvite> CreateGunInvites()
        {
            // Each selected gun becomes an invite with its Id, Email, PhoneNumber and the flag
            // false; the signed-in user is appended with the flag true only when at least one gun
            // is selected, so an empty selection gives an empty list.
            var gunInvites = SelectedItems.Select(item => new GunInvite(item.Gun.Id, item.Gun.Email, item.Gun.PhoneNumber, false)).ToList();
            if (gunInvites.Any())
                gunInvites.Add(new GunInvite(_authenticationService.UserDetails.UserId, _authenticationService.UserDetails.UserEmail, _authenticationService.UserDetails.UserPhoneNumber, true));

            return gunInvites;
        }
    }
}
