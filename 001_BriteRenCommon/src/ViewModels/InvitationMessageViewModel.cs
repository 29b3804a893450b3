/*
 * Collects a free-text message and sends one of four kinds of invitation: a location
 * recommendation, gun invites, a new shoot, or a new syndicate. Prepare must run first, because it
 * copies the navigation parameters into fields that every handler reads. ConfirmMessageCommand
 * disables the button and then chooses a handler by the stored invitation type. Each handler calls
 * its services, tracks analytics, and on success either navigates to the confirmation screen or,
 * for a syndicate, closes the flow. Failures show a server-error alert and re-enable the button so
 * the user can retry. The gun and syndicate handlers share HandleInviteGun, which turns a contact
 * into a registered id and opens a direct chat with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using SendBird;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class InvitationMessageViewModel : BaseViewModel<InvitationMessageViewModel.Parameters>
    {
        public class Parameters
        {
            public InvitationType InvitationType { get; set; }

            public ArrangeEvent NewShoot { get; set; }

            public Location RecommendLocation { get; set; }

            public ICollection<GroupChannel> ChannelsToRecommend { get; set; }

            public NewSyndicateChannel NewSyndicateChannel { get; set; }

            public ICollection<Contact> NewContacts { get; set; }

            public ICollection<string> GunsEmails { get; set; }
        }

        private readonly IAuthenticationService _authenticationService;
        private readonly ISyndicateService _syndicateService;
        private readonly IMvxMessenger _messenger;
        private readonly IShootService _shootService;
        private readonly IGunService _gunService;
        private readonly IChatService _chatService;
        private readonly ILocationService _locationService;

        private InvitationType _invitationType;
        private ArrangeEvent _newShoot;
        private Location _recommendLocation;
        private ICollection<GroupChannel> _channelsToRecommend;
        private NewSyndicateChannel _newSyndicateChannel;
        private ICollection<Contact> _newContacts;
        private ICollection<string> _gunsEmails;
        private bool _canClickOnConfirmButton = true;
        private string _message = string.Empty;

        public bool CanClickOnConfirmButton
        {
            get => _canClickOnConfirmButton;
            set => SetProperty(ref _canClickOnConfirmButton, value);
        }

        /// <summary>
        /// A new dictionary is built on every read. Dispatch uses the indexer, so an invitation
        /// type without one of these four keys throws KeyNotFoundException when confirm is tapped.
        /// </summary>
        private Dictionary<InvitationType, Action> _invitationTypeToAction => new Dictionary<InvitationType, Action>
        {
            { InvitationType.Recommend, HandleConfirmRecommendMessage },
            { InvitationType.Gun, HandleConfirmGunMessage },
            { InvitationType.Shoot, HandleConfirmShootMessage },
            { InvitationType.Syndicate, HandleCreateSyndicateMessage },
        };

        /// <summary>
        /// Setting Title also refreshes MainText and ButtonText. Prepare sets _invitationType
        /// before Title, so the last line of Prepare updates all three bound texts together.
        /// </summary>
        public override string Title
        {
            get => base.Title;
            set
            {
                base.Title = value;
                RaisePropertyChanged(() => MainText);
                RaisePropertyChanged(() => ButtonText);
            }
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public string MainText => _invitationType == InvitationType.Recommend ? StringResources.RecommendToMainText : StringResources.AddMessageMainText;

        public string ButtonText => _invitationType == InvitationType.Recommend ? StringResources.SendRecommendationButton : StringResources.InviteTheseGunsButton;

        /// <summary>
        /// A new command is created on every read. Its can-execute check reads
        /// CanClickOnConfirmButton at the moment it is asked.
        /// </summary>
        public IMvxCommand ConfirmMessageCommand => new MvxCommand(HandleConfirmationButtonClicked, () => { return CanClickOnConfirmButton; });

        public InvitationMessageViewModel(IAuthenticationService authenticationService,
            ISyndicateService syndicateService,
            IMvxMessenger messenger,
            IShootService shootService,
            IGunService gunService,
            IChatService chatService,
            ILocationService locationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _syndicateService = syndicateService;
            _messenger = messenger;
            _shootService = shootService;
            _gunService = gunService;
            _chatService = chatService;
            _locationService = locationService;
        }

        /// <summary>
        /// With a null parameter every field keeps its default and Title is not set.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter == null)
            {
                return;
            }

            _invitationType = parameter.InvitationType;
            _newShoot = parameter.NewShoot;
            _recommendLocation = parameter.RecommendLocation;
            _channelsToRecommend = parameter.ChannelsToRecommend;
            _newSyndicateChannel = parameter.NewSyndicateChannel;
            _newContacts = parameter.NewContacts;
            _gunsEmails = parameter.GunsEmails;
            Title = _invitationType == InvitationType.Recommend ? StringResources.RecommendToTitle : StringResources.AddMessageTitle;
        }

        /// <summary>
        /// Publishes ReloadDataMessage first, so listening screens reload before the whole flow is
        /// finished. Only a successful syndicate creation calls this.
        /// </summary>
        public void CloseScreen()
        {
            _messenger.Publish(new ReloadDataMessage(this));
            ChangePresentation(new FinishCurrentFlowPresentationHint());
        }

        /// <summary>
        /// The button is disabled before dispatch so a second tap cannot send twice. Each handler
        /// re-enables it when its send fails, so the user can try again.
        /// </summary>
        private void HandleConfirmationButtonClicked()
        {
            CanClickOnConfirmButton = false;
            _invitationTypeToAction[_invitationType].Invoke();
        }

        /// <summary>
        /// This is async void, so the try/catch is the only place an exception from the
        /// recommendation or navigation can be observed; it is shown as an alert.
        /// </summary>
        private async void HandleConfirmRecommendMessage()
        {
            try
            {
                IsBusy = true;
                // The server call needs the location id, the recipient emails and the typed
                // message. A null _recommendLocation ends in the catch below.
                var success = await _locationService.RecommendLocationAsync(_recommendLocation.Id, _gunsEmails, Message);
                // Chat messages go out only after the server accepts the recommendation. A failure
                // or an exception re-enables the button.
                if (success)
                {
                    foreach (var channel in _channelsToRecommend)
                    {
                        // Packs the location id in front of the message text; for example id "42"
                        // with the message "Great spot" gives "42/Great spot".
                        var customMessage = $"{_recommendLocation.Id}/{Message}";
                        _chatService.SendRecommendMessage(channel, _recommendLocation.CoverImage, _recommendLocation.Title, customMessage);
                    }

                    // On success the button stays disabled, because the user leaves this screen.
                    await NavigationService.Navigate<ConfirmationScreenViewModel, ConfirmationScreenViewModel.Parameters>(
                            new ConfirmationScreenViewModel.Parameters { ConfirmationScreenType = ConfirmationScreenType.Recommend });
                }
                else
                {
                    CanClickOnConfirmButton = true;
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "InvitationMessage", "HandleConfirmRecommendMessage Exception" } };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                CanClickOnConfirmButton = true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// There is no try/catch here: AddGunToUserAsync catches its own errors and returns an
        /// empty string. An empty _newContacts goes straight to the confirmation screen.
        /// </summary>
        private async void HandleConfirmGunMessage()
        {
            IsBusy = true;
            foreach (var gun in _newContacts)
            {
                // Contacts already marked as added are skipped, so a retry after a failure invites
                // only the ones that are left. The flag is set on the shared Contact objects and
                // so persists between taps.
                if (!gun.ContactAdded)
                {
                    var addSuccessful = await HandleInviteGun(gun);
                    // A non-blank id from HandleInviteGun counts as success; an empty string marks
                    // the contact as not added.
                    gun.SetContactedAdded(!string.IsNullOrWhiteSpace(addSuccessful));
                    if (!gun.ContactAdded)
                    {
                        // The button is enabled again, so confirm can retry the rest.
                        IsBusy = false;
                        CanClickOnConfirmButton = true;
                        return;
                    }
                }
            }

            IsBusy = false;
            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Navigation", "Navigates to Confirmation screen" } });
            await NavigationService.Navigate<ConfirmationScreenViewModel, ConfirmationScreenViewModel.Parameters>(
                new ConfirmationScreenViewModel.Parameters { ConfirmationScreenType = ConfirmationScreenType.Gun });
        }

        /// <summary>
        /// Returns the id from the gun service, or an empty string when the add failed. A direct
        /// chat is created only when an id is returned.
        /// </summary>
        private async Task<string> HandleInviteGun(Models.Contact contact)
        {
            // Email is lower-cased before sending; a phone-only contact has none.
            var addSucessful = await AddGunToUserAsync(contact.Email?.ToLower(), contact.PhoneNumber);
            if (!string.IsNullOrWhiteSpace(addSucessful))
            {
                AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Chat", "Creates new chat with gun" } });
                // The new chat channel has two members, the signed-in user and the invited gun's
                // id. Its creation callback does nothing.
                var gunList = new List<string> { _authenticationService.UserDetails.UserId, addSucessful };
                _chatService.CreateChatChannel(gunList, (channel) => { });
            }

            return addSucessful;
        }

        private async Task<string> AddGunToUserAsync(string contactEmail, string contactPhoneNumber)
        {
            try
            {
                // The phone number is standardized inside the try, so an exception from
                // StandardizePhoneNumber is also turned into an alert and an empty result.
                contactPhoneNumber = StringHelper.StandardizePhoneNumber(contactPhoneNumber);
                AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Data", "Invites new gun to join" } });
                return await _gunService.AddGunAsync(contactEmail, contactPhoneNumber, Message);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "InvitationMessage", "HandleInviteGun Exception" } };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                return string.Empty;
            }
        }

        private async void HandleConfirmShootMessage()
        {
            try
            {
                IsBusy = true;
                // The typed message is stored on the shoot before it is sent, so it travels with
                // the event.
                _newShoot.SetCustomMessage(Message);
                var shootCreated = await _shootService.SendShootEventAsync(_newShoot);
                // A false result shows no alert; the finally block only re-enables the button.
                if (shootCreated)
                {
                    AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Data", "New shoot event created" }, { "Navigation", "Navigate to Confirmation screen" } });
                    await NavigationService.Navigate<ConfirmationScreenViewModel>();
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "InvitationMessage", "HandleConfirmShootMessage Exception" } };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
                // The button is re-enabled on every path, including after a successful navigation.
                CanClickOnConfirmButton = true;
            }
        }

        /// <summary>
        /// Guns with no id, or whose id still equals their email, are not yet registered. Each of
        /// these is invited first and then created as a chat user under the returned id; a failed
        /// invite stops here and enables the button again, so confirm retries the guns left.
        /// </summary>
        private async void HandleCreateSyndicateMessage()
        {
            IsBusy = true;
            foreach (var gun in _newSyndicateChannel.GunsToInvite)
            {
                // Guns that already have a separate id are used as they are.
                if (string.IsNullOrWhiteSpace(gun.Id) || gun.Id == gun.Email)
                {
                    var gunNewId = await HandleInviteGun(new Models.Contact(string.Empty, gun.PhoneNumber, gun.Email));
                    if (string.IsNullOrWhiteSpace(gunNewId))
                    {
                        IsBusy = false;
                        CanClickOnConfirmButton = true;
                        return;
                    }
                    // The id is written back to the shared gun object. If a later invite fails, a
                    // retry skips this gun because its id is now set and differs from its email.
                    gun.Id = gunNewId;
                    // The chat user is created and awaited before the channel is built.
                    await _chatService.CreateUser(gun.Id, gun.Email);
                }
            }

            AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Chat", "Creates new syndicates with gun(s)" } });
            // IsBusy stays true here. The channel callback runs CreateNewSyndicateAsync, whose
            // finally block clears it.
            _chatService.CreateSyndicateChannel(_newSyndicateChannel.GunsIds.ToList(), _newSyndicateChannel.SyndicateName, async (channelUrl) => { await CreateNewSyndicateAsync(channelUrl); });
        }

        /// <summary>
        /// Called with the URL of the new chat channel. It registers the syndicate on the server
        /// with that URL, the invited guns and the message.
        /// </summary>
        private async Task CreateNewSyndicateAsync(string chatUrl)
        {
            try
            {
                var syndicateCreated = await _syndicateService.CreateNewSyndicateAsync(chatUrl, _newSyndicateChannel.GunsToInvite.ToList(), Message);
                if (syndicateCreated)
                {
                    AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Data", "New syndicate created" } });
                    CloseScreen();
                }
                else
                {
                    AnalyticsService.TrackEvent("GunsInvite", new Dictionary<string, string> { { "Data", "Syndicate creation failed" } });
                    // This branch runs inside the chat service callback, so the alert is routed
                    // through InvokeOnMainThread.
                    InvokeOnMainThread(() => { UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage); });
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "InvitationMessage", "CreateNewSyndicateAsync Exception" } };
                AnalyticsService.TrackError(ex, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
                // Runs after CloseScreen as well, so the button ends enabled on every outcome.
                CanClickOnConfirmButton = true;
            }
        }
    }
}
