/*
 * Drives the screen for a single shoot event. It shows either an upcoming-shoot view or, once the
 * event is no longer in the future and the user is not a pending invitee, a game card with the
 * recorded bag. The shoot arrives as a ready item through Prepare, or as an id that is fetched on
 * ViewAppearing. Every assignment to ShootItem raises change notifications for all the properties
 * derived from it. Commands open other screens, and their results come back either as a navigation
 * result (the guns list) or through messenger messages subscribed just before navigating, with the
 * tokens kept in fields. Invitation changes and cancellation call the shoot service under IsBusy,
 * report failures by alert and analytics, and on leaving publish a reload message before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BriteRen.Common.ViewModels.Common;
using MvvmCross.Plugins.Messenger;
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
    public class UpcomingShootViewModel : BaseViewModel<UpcomingShootViewModel.Parameters, ShootListOfGunsViewModel.Result>
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IShootService _shootService;
        private readonly IMapService _mapService;
        private readonly IMvxMessenger _messenger;
        private readonly ICalendarService _calendarService;
        private readonly ILocationService _locationService;
        private readonly IQuarryService _quarryService;
        private readonly IConnectivityService _connectivityService;


        /// <summary>
        /// Each non-null token marks a live messenger subscription; the command methods assign with
        /// ??= or a null check, so repeated taps do not subscribe a second handler.
        /// </summary>
        private MvxSubscriptionToken _pickBagSizeSubscriptionToken;
        private MvxSubscriptionToken _quarryListSubscriptionToken;
        private MvxSubscriptionToken _notesSubscriptionToken;
        private MvxSubscriptionToken _pickQuarrySubscriptionToken;

        /// <summary>
        /// Set once an edited bag arrives from the edit bag screen; from then on ActualBagSize
        /// reads the summed count kept in _actualBagSize, and ViewAppeared stops rebuilding the
        /// quarry list from the shoot model.
        /// </summary>
        private bool _isNavigatedFromEditBag;
        /// <summary>
        /// Decides in OnGoBackAsync whether back ends the whole flow or closes only this screen.
        /// </summary>
        private bool _navigatedFromUpload;

        /// <summary>
        /// Holds a shoot id only for online loads; ViewAppearing fetches the shoot when this is set
        /// and no item was given.
        /// </summary>
        private string _id;
        private ShootEventItemViewModel _shootItem;
        private MvxObservableCollection<EditBagQuarryViewModel> _listOfQuarry;
        private string _actualBagSize;
        private Coordinates _coordinates;
        
        /// <summary>
        /// The setter does not compare values, so every assignment, even of the same item,
        /// re-raises every derived property through RaiseShootProperties.
        /// </summary>
        public ShootEventItemViewModel ShootItem
        {
            get => _shootItem;
            set
            {
                _shootItem = value;
                RaiseShootProperties();
            }
        }

        public MvxObservableCollection<EditBagQuarryViewModel> ListOfQuarry
        {
            get => _listOfQuarry;
            set
            {
                SetProperty(ref _listOfQuarry, value);
                RaisePropertyChanged(() => IsInstructionsShown);
            }
        }

        public string ActualBagSize
        {
            // Reads the count summed in BuildEditedQuarryCountList after an edit, otherwise the
            // shoot's recorded count; a missing bag or actual bag gives "0". ShootItem must be set
            // before this is read on the second branch.
            get => _isNavigatedFromEditBag ? _actualBagSize : ShootItem.Shoot.Bag?.ActualBag?.ActualCount.ToString() ?? "0";
            // The stored value is only returned once _isNavigatedFromEditBag is true; before that
            // the getter ignores it.
            set => SetProperty(ref _actualBagSize, value);
        }

        public Coordinates Coordinates
        {
            get => _coordinates;
            set => SetProperty(ref _coordinates, value);
        }

        public bool IsConnectedToInternet
        {
            get => _isConnectedToInternet;
            set
            {
                SetProperty(ref _isConnectedToInternet, value);
                RaisePropertyChanged(() => IsInstructionsShown);
            }
        }

        /// <summary>
        /// Private shoots always show the fixed banner resource; others get a cover image URL from
        /// the helper, with the empty-shoot image as its default.
        /// </summary>
        public string CoverImage => IsPrivateShoot ? "res:private_banner_new" : CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(_shootItem.Shoot.Location.CoverImage, "res:empty_shoot.jpg");

        public string LocationName => _shootItem?.LocationName;

        public string EventDate => _shootItem?.EventDate;

        /// <summary>
        /// A shoot without a bag shows "0" as its requested size.
        /// </summary>
        public string BagSize => _shootItem?.Shoot.Bag?.RequestedBag.ToString() ?? "0";

        public bool IsFutureEvent => ShootItem?.Shoot.TimeStatus == TimeStatus.Future;

        public bool IsHost => _shootItem?.ShootInvitationStatus == ShootInvitationStatus.Host;

        public bool IsInvited => !IsHost && _shootItem?.ShootInvitationStatus == ShootInvitationStatus.Invited;

        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions
        {
            Height = 22,
            Width = 22,
            Rounded = true
        };

        /// <summary>
        /// Hidden on the game card, for pending invitations and after the user has declined.
        /// </summary>
        public bool ShowLeaveShoot => !IsGameCardView && !IsInvited && _shootItem.ShootInvitationStatus != ShootInvitationStatus.Declined;

        public string CancelButtonTitle => IsHost ? StringResources.CancelShoot : StringResources.LeaveShoot;

        /// <summary>
        /// Eight guns fit on screen; the badge appears from the ninth.
        /// </summary>
        public bool ShowExcessGunsBadge => _shootItem?.Shoot.Guns.Count > 8;

        /// <summary>
        /// Counts the guns beyond eight, e.g. 11 guns gives "+3"; eight or fewer gives an empty
        /// string.
        /// </summary>
        public string ExcessGuns => _shootItem?.Shoot.Guns.Count > 8 ? $"+{_shootItem.Shoot.Guns.Count - 8}" : "";

        /// <summary>
        /// Builds a new collection on every read, so raising InvitedGuns is enough to make the view
        /// rebind to the current guns.
        /// </summary>
        public MvxObservableCollection<GunsInviteGunItemViewModel> InvitedGuns => new MvxObservableCollection<GunsInviteGunItemViewModel>(_shootItem.InvitedGuns);

        public bool ShowUndoBanner => ShootItem?.ShootInvitationStatus == ShootInvitationStatus.Declined;

        public string ScreenTitle => IsGameCardView ? StringResources.GameCardTitle : StringResources.UpcomingShootTitle;

        /// <summary>
        /// A past or ongoing event becomes a game card unless the user is still only invited; e.g.
        /// a non-future event with status Accepted shows the game card, while the same event with
        /// status Invited keeps the upcoming view.
        /// </summary>
        public bool IsGameCardView => !IsFutureEvent && !IsInvited;

        /// <summary>
        /// Instructions appear only while no quarry list has been built, on the game card and while
        /// online; setting ListOfQuarry or IsConnectedToInternet re-raises this.
        /// </summary>
        public bool IsInstructionsShown => _listOfQuarry == null && IsGameCardView && IsConnectedToInternet;

        public string MaxBagSIze => string.Format(StringResources.MaxBagTotalAmount, _shootItem.Shoot.Bag?.RequestedBag.ToString()) ?? string.Format(StringResources.MaxBagTotalAmount, "0");

        public bool IsPrivateShoot => ShootItem.PrivateShoot;

        /// <summary>
        /// The map needs a private shoot outside the game card with a non-blank postcode, because
        /// LoadCoordinates can geocode that postcode.
        /// </summary>
        public bool ShowMap => !IsGameCardView && IsPrivateShoot && !string.IsNullOrWhiteSpace(ShootItem.Shoot.Location.Postcode);

        public bool ShowPrivateBirdList => IsPrivateShoot && IsFutureEvent;

        public List<Quarry> PrivateQuarryList => ShootItem.Shoot.Birds;

        public string BirdNameList => ShootItem.Shoot.BirdsNames;

        /// <summary>
        /// Padding is added when the leave button shows without the map below it.
        /// </summary>
        public bool ShowBottomPadding => !ShowMap && ShowLeaveShoot;

        /// <summary>
        /// Each read creates a new command; the second lambda is its CanExecute, so directions are
        /// available only while ShowMap holds.
        /// </summary>
        public IMvxCommand DirectionsCommand => new MvxCommand(ShowDirections, () => ShowMap);

        public IMvxCommand ViewGunsCommand => new MvxCommand(ViewGuns);

        /// <summary>
        /// Only hosts can execute the bag size change.
        /// </summary>
        public IMvxCommand ModifyBagSizeCommand => new MvxCommand(ModifyBagSize, () => IsHost);

        public IMvxCommand AcceptInviteCommand => new MvxCommand(AcceptInvite);

        public IMvxCommand DeclineInviteCommand => new MvxCommand(DeclineInvite);

        public IMvxCommand CancelOrLeaveEventCommand => new MvxCommand(CancelOrLeaveEvent);

        /// <summary>
        /// Undo sends Invited again, which turns a declined shoot back into a pending invitation.
        /// </summary>
        public IMvxAsyncCommand UndoInvitationStatusCommand => new MvxAsyncCommand(async () => await UpdateShootInvitationStatus(ShootInvitationStatus.Invited));

        public IMvxCommand EditBagCommand => new MvxCommand(EditBag);

        public IMvxCommand OpenGalleryCommand => new MvxCommand(OpenGallery);

        public IMvxCommand OpenNotesCommand => new MvxCommand(OpenNotes);

        public IMvxAsyncCommand AddToCalendarCommand => new MvxAsyncCommand(AddToCalendarAsync);

        public IMvxAsyncCommand SelectQuarryCommand => new MvxAsyncCommand(HandleSelectQuarry);
        /// <summary>
        /// Starts as true, so until ViewAppeared reads the connectivity service the screen behaves
        /// as online.
        /// </summary>
        private bool _isConnectedToInternet = true;

        public UpcomingShootViewModel(
            IAuthenticationService authenticationService,
            IShootService shootService,
            IMapService mapService,
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            ICalendarService calendarService,
            ILocationService locationService,
            IQuarryService quarryService,
            IConnectivityService connectivityService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _shootService = shootService;
            _mapService = mapService;
            _messenger = messenger;
            _calendarService = calendarService;
            _locationService = locationService;
            _quarryService = quarryService;
            _connectivityService = connectivityService;
        }

        /// <summary>
        /// The shoot id is stored only when not loading offline, so ViewAppearing never fetches
        /// from the server for offline shoots. LoadCoordinates is fire-and-forget here, and runs
        /// only for a given item; a shoot given by id alone loads its position once fetched.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter == null)
                return;
            _navigatedFromUpload = parameter.NavigatedFromUpload;
            // The item is assigned even for offline loads, before the early return below.
            ShootItem = parameter.SelectedItemViewModel;
            if (parameter.LoadOffline)
                return;

            _id = parameter.ShootId;

            if (ShootItem != null)
                LoadCoordinates();
        }

        /// <summary>
        /// Being async void, this returns to the framework before the fetch finishes;
        /// LoadShootFromIdAsync catches its own exceptions. The null check on ShootItem keeps a
        /// later reappearance from fetching again.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            if (!string.IsNullOrWhiteSpace(_id) && ShootItem == null)
            {
                await LoadShootFromIdAsync(_id);
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Rebuilds the quarry list from the shoot on each appearance, except after an edit, so
            // a list returned from the edit bag screen is not overwritten when this view
            // reappears.
            if (ShootItem?.Shoot?.Bag?.ActualBag?.Quarry != null
                && !_isNavigatedFromEditBag)
            {
                ListOfQuarry = BuildQuarryCountList(ShootItem.Shoot.Bag.ActualBag.Quarry);
            }

            // The current state is read before subscribing, because the event only reports later
            // changes; ViewDisappearing removes this handler, keeping subscriptions to one per
            // visible period.
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
        }

        public override void ViewDisappearing()
        {
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;
            base.ViewDisappearing();
        }

        /// <summary>
        /// Nulling each token lets the next command tap subscribe again through ??=.
        /// </summary>
        public override void UnsubscribeMessages()
        {
            if (_pickBagSizeSubscriptionToken != null)
            {
                _messenger.Unsubscribe<BagSizeMessage>(_pickBagSizeSubscriptionToken);
                _pickBagSizeSubscriptionToken = null;
            }

            if (_quarryListSubscriptionToken != null)
            {
                _messenger.Unsubscribe<QuarryListMessage>(_quarryListSubscriptionToken);
                _quarryListSubscriptionToken = null;
            }

            if (_notesSubscriptionToken != null)
            {
                _messenger.Unsubscribe<NotesMessage>(_notesSubscriptionToken);
                _notesSubscriptionToken = null;
            }
        }

        /// <summary>
        /// The list screen is only told to reload while online; then the screen closes.
        /// </summary>
        public override Task OnCloseAsync()
        {
            if (IsConnectedToInternet)
            {
                _messenger.Publish(new ReloadDataMessage(this));
            }

            return base.OnCloseAsync();
        }

        public override async Task OnGoBackAsync()
        {
            if (_navigatedFromUpload)
            {
                // A screen reached from an upload ends the whole flow through a presentation hint
                // instead of closing only itself.
                NavigationService.ChangePresentation(new FinishCurrentFlowPresentationHint());
            }
            else
            {
                await NavigationService.Close(this);
            }
        }

        /// <summary>
        /// Keeps IsBusy set for the fetch; on an exception the error is tracked and an alert is
        /// shown whose dismissal closes the screen.
        /// </summary>
        private async Task LoadShootFromIdAsync(string id)
        {
            try
            {
                IsBusy = true;
                var shoot = await _shootService.GetShootFromIdAsync(id);
                // With no shoot the screen closes, and nothing is built.
                if (shoot == null)
                {
                    await NavigationService.Close(this);
                    return;
                }
                // Assigning ShootItem raises every derived property, so the view fills in once the
                // shoot is built; the user's status for the event comes from the shoot service.
                ShootItem = new ShootEventItemViewModel(shoot, new CloudinaryOptions(), SyndicateOptions, _shootService.GetUserStatusForEvent(shoot), false, true);
                // Prepare had no shoot to place, so the position that directions need is loaded here.
                await LoadCoordinates();
            }
            catch (Exception e)
            {
                var props = new Dictionary<string, string>
                {
                    { "UpcomingShoot", $"LoadShootFromId Exception" }
                };
                AnalyticsService.TrackError(e, props);
                UserInteractionService.ShowAlert(MessageResources.EventLoadingErrorTitle,
                    MessageResources.EventLoadingErrorMessage,
                    () => { NavigationService.Close(this); });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stored coordinates are preferred; the postcode is geocoded only when none are stored and
        /// it is not blank, otherwise Coordinates stays null.
        /// </summary>
        private async Task LoadCoordinates()
        {
            Coordinates = ShootItem.Shoot.Location.Coordinates;
            if (Coordinates == null && !string.IsNullOrWhiteSpace(ShootItem.Shoot.Location.Postcode))
            {
                Coordinates = await _locationService.GetLocationFromPostcode(ShootItem.Shoot.Location.Postcode);
            }
        }

        private void ShowDirections()
        {
            // Runs only when ShowMap holds, through the command's CanExecute.
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string> { { "Click", "Get directions to location" } });
            _mapService.OpenNativeMap(LocationName, Coordinates.Latitude, Coordinates.Longitude);
        }

        /// <summary>
        /// Async void command handler. The guns list screen gets the de-duplicated guns and may
        /// invite new guns for a host or an accepted gun; a null result leaves the guns unchanged.
        /// </summary>
        private async void ViewGuns()
        {
            var parameters = new ShootListOfGunsViewModel.Parameters
            {
                InvitedGuns = BuildInvitedGuns(_shootItem.Shoot.Guns.ToList()),
                EventId = ShootItem.Shoot.Id,
                CanInviteNewGuns = IsHost || _shootItem.ShootInvitationStatus == ShootInvitationStatus.Accepted
            };
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string> { { "Navigation", "Navigates to Shoot List of guns screen" } });
            var result = await NavigationService.Navigate<ShootListOfGunsViewModel, ShootListOfGunsViewModel.Parameters, ShootListOfGunsViewModel.Result>(parameters);
            if (result != null)
            {
                await UpdateInvitedGuns(result.GunsToAdd, result.GunsToRemove);
            }
        }

        private void ModifyBagSize()
        {
            // The message writes the chosen size into the shoot model and refreshes BagSize; no
            // server call is made here.
            _pickBagSizeSubscriptionToken ??= _messenger.Subscribe<BagSizeMessage>(message =>
                                {
                                    ShootItem.Shoot.Bag.SetRequestedBag(message.BagSize);
                                    RaisePropertyChanged(() => BagSize);
                                });
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string> { { "Navigation", "Navigates to edit bag size screen" } });
            // The editor starts from the displayed size text and the event id.
            NavigationService.Navigate<EditBagSizeViewModel, EditBagSizeViewModel.Parameters>(new EditBagSizeViewModel.Parameters { BagSize = BagSize, EventId = ShootItem.Shoot.Id });
        }

        /// <summary>
        /// Duplicates are dropped as judged by the item type's Equals, keeping the first occurrence
        /// and the original order.
        /// </summary>
        private List<GunsInviteGunItemViewModel> BuildInvitedGuns(List<Gun> guns)
        {

            List<GunsInviteGunItemViewModel> invitedGunsToReturn = new List<GunsInviteGunItemViewModel>();
            foreach (Gun gun in guns)
            {
                var invitedGun = new GunsInviteGunItemViewModel(gun, SyndicateOptions);
                if (!invitedGunsToReturn.Contains(invitedGun)) invitedGunsToReturn.Add(invitedGun);
            }
            return invitedGunsToReturn;
        }

        /// <summary>
        /// Only the confirming button sends Accepted; the other button does nothing.
        /// </summary>
        private void AcceptInvite()
        {
            UserInteractionService.ShowConfirmationDialog(MessageResources.AcceptShootTitle,
                MessageResources.AcceptShootMessage,
            MessageResources.AcceptShootYes,
            async () => { await UpdateShootInvitationStatus(ShootInvitationStatus.Accepted); },
            MessageResources.ShootNoButton,
            () => { });
        }

        private void DeclineInvite()
        {
            // Declining goes through HandleCancelOrLeaveEventAsync, which sends Declined for a
            // non-host.
            UserInteractionService.ShowConfirmationDialog(MessageResources.DecliningShootTitle,
                MessageResources.DecliningShootMessage,
            MessageResources.DecliningShootYes,
            async () => { await HandleCancelOrLeaveEventAsync(); },
            MessageResources.ShootNoButton,
            () => { });
        }

        /// <summary>
        /// Starts from the leave wording and switches to the cancel wording for a host; both
        /// confirmations run HandleCancelOrLeaveEventAsync, which decides between cancelling and
        /// declining.
        /// </summary>
        private void CancelOrLeaveEvent()
        {
            var title = MessageResources.LeaveShootTitle;
            var message = MessageResources.LeaveShootMessage;
            var yesButton = MessageResources.LeaveShootYes;
            if (IsHost)
            {
                title = MessageResources.CancelShootTitle;
                message = MessageResources.CancelShootMessage;
                yesButton = MessageResources.CancelShootYes;
            }

            UserInteractionService.ShowConfirmationDialog(title,
                message,
                yesButton,
                async () => { await HandleCancelOrLeaveEventAsync(); },
                MessageResources.ShootNoButton,
                () => { });
        }

        /// <summary>
        /// On success with any status but Declined, the item and the user's own gun take the new
        /// status and the screen stays open. A successful Declined closes the screen with a reload.
        /// A false reply or an exception shows the server error alert.
        /// </summary>
        private async Task UpdateShootInvitationStatus(ShootInvitationStatus status)
        {
            IsBusy = true;

            try
            {
                AnalyticsService.TrackEvent("UpcomingShoot",
                    new Dictionary<string, string>
                    {
                        { "Click", $"Updates invitation status of shoot = {status.GetCaption()}" }
                    }
                );
                // The current user's id from the authentication service identifies whose status
                // changes.
                var isSuccess = await _shootService.UpdateGunStatusAsync(_shootItem.Shoot.Id, _authenticationService.UserDetails.UserId, status);
                if (isSuccess)
                {
                    // Only non-declined statuses are applied locally; a decline leaves the screen,
                    // so the model is not updated.
                    if (status != ShootInvitationStatus.Declined)
                    {
                        ShootItem.ShootInvitationStatus = status;
                        var currentUserGun = ShootItem.Shoot.Guns.First(gun => gun.Id == _authenticationService.UserDetails.UserId);
                        currentUserGun?.SetGunStatus(status);
                        RaisePropertyChanged(() => IsInvited);
                        RaisePropertyChanged(() => ShowUndoBanner);
                        RaisePropertyChanged(() => ShowLeaveShoot);
                        return;
                    }

                    CloseUpcomingShootViewModel();
                    return;
                }
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            catch (Exception e)
            {
                var props = new Dictionary<string, string>
                {
                    { "UpcomingShoot", $"UpdateShootInvitationStatus Exception" }
                };
                AnalyticsService.TrackError(e, props);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                // Runs on every path, including the early returns, so IsBusy is always cleared and
                // all shoot properties are re-raised.
                IsBusy = false;
                RaiseShootProperties();
            }
        }

        /// <summary>
        /// A host cancels the whole event; everyone else declines their own invitation.
        /// </summary>
        private async Task HandleCancelOrLeaveEventAsync()
        {
            if (IsHost)
            {
                AnalyticsService.TrackEvent("UpcomingShoot",
                    new Dictionary<string, string>
                    {
                        { "Click", "Host Cancels shoot" }
                    }
                );
                await CancelShootAsync();
                return;
            }
            await UpdateShootInvitationStatus(ShootInvitationStatus.Declined);
        }

        private async Task CancelShootAsync()
        {
            IsBusy = true;

            try
            {
                // The screen closes only on a true reply; false shows an alert and leaves the
                // shoot open.
                var isSuccess = await _shootService.CancelEventAsync(_shootItem.Shoot.Id);
                if (isSuccess)
                {
                    CloseUpcomingShootViewModel();
                    return;
                }
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            catch (Exception e)
            {
                var props = new Dictionary<string, string>
                {
                    { "UpcomingShoot", $"CancelShootAsync Exception" }
                };
                AnalyticsService.TrackError(e, props);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The reload message lets the list behind this screen refresh before it is shown again.
        /// </summary>
        private void CloseUpcomingShootViewModel()
        {
            _messenger.Publish(new ReloadDataMessage(this));
            // iOS closes just this screen; other platforms end the current flow through a
            // presentation hint.
            if (PlatformService.DeviceOS() == DeviceType.iOS)
            {
                NavigationService.Close(this);
                return;
            }
            NavigationService.ChangePresentation(new FinishCurrentFlowPresentationHint());
        }

        private void EditBag()
        {
            // The message handler builds the list first, which sets _actualBagSize, and only then
            // sets the flag and raises ActualBagSize, so the raised value already holds the new
            // total.
            _quarryListSubscriptionToken ??= _messenger.Subscribe<QuarryListMessage>(
                msg =>
                {
                    ListOfQuarry = BuildEditedQuarryCountList(msg.ListOfQuarrys);
                    _isNavigatedFromEditBag = true;
                    RaisePropertyChanged(() => ActualBagSize);
                    RaisePropertyChanged(() => ListOfQuarry);
                });
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string>
                {
                    { "Navigation", "Navigates to Edit bag screen" }
                }
            );
            NavigationService.Navigate<EditBagViewModel, EditBagViewModel.Parameters>(new EditBagViewModel.Parameters { ShootDetails = ShootItem.Shoot });
        }

        /// <summary>
        /// Counts that fail to parse become 0 and are skipped like real zeros. E.g. counts "3", "",
        /// "0", "2" keep two items and set _actualBagSize to "5".
        /// </summary>
        private MvxObservableCollection<EditBagQuarryViewModel> BuildEditedQuarryCountList(MvxObservableCollection<EditBagItemViewModel> listOfQuarrys)
        {
            var count = 0;
            // ListOfQuarry is used as the working list here, which raises notifications, and the
            // caller then assigns the sorted copy returned below.
            ListOfQuarry = new MvxObservableCollection<EditBagQuarryViewModel>();
            foreach (var item in listOfQuarrys)
            {
                int.TryParse(item.QuarryCount, out var parsedQuarryCount);
                if (parsedQuarryCount != 0)
                {
                    count += parsedQuarryCount;
                    ListOfQuarry.Add(new EditBagQuarryViewModel(item));
                }
            }
            _actualBagSize = count.ToString();
            // iOS sorts by count descending and other platforms ascending, the same order as
            // BuildQuarryCountList.
            return PlatformService.DeviceOS() == DeviceType.iOS ? new MvxObservableCollection<EditBagQuarryViewModel>(ListOfQuarry.OrderByDescending(item => item.Quarry.ActualCount)) : new MvxObservableCollection<EditBagQuarryViewModel>(ListOfQuarry.OrderBy(item => item.Quarry.ActualCount));
        }
        
        private async Task UpdateInvitedGuns(List<Gun> gunsToAdd, List<Gun> gunsToRemove)
        {
            IsBusy = true;

            try
            {
                // Additions are sent before removals. An exception from the add stops the remove;
                // a refusal of either is reported once both have been sent.
                var isSuccess = true;
                // Null or empty lists are skipped; with nothing to send, isSuccess stays true and
                // no alert is shown.
                if (gunsToAdd?.Count > 0)
                {
                    isSuccess = await UpdateEventGunsAsync(true, gunsToAdd);
                }
                if (gunsToRemove?.Count > 0)
                {
                    isSuccess &= await UpdateEventGunsAsync(false, gunsToRemove);
                }
                if (!isSuccess)
                {
                    UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                }
            }
            catch (Exception e)
            {
                var props = new Dictionary<string, string>
                {
                    { "UpcomingShoot", $"UpdateInvitedGuns Exception" }
                };
                AnalyticsService.TrackError(e, props);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }

        }

        private async Task<bool> UpdateEventGunsAsync(bool addNewGuns, List<Gun> guns)
        {
            // A gun without an id is identified by its backup name.
            List<string> gunIds = guns?.Select(gun => !string.IsNullOrWhiteSpace(gun.Id) ? gun.Id : gun.BackupName).ToList();
            string userId = _authenticationService.UserDetails.UserId;
            if (!EnumerableHelper.IsNullOrEmpty(gunIds))
            {
                for (int i = 0; i < gunIds.Count; i++)
                {
                    // The current user's own id is kept out of the ids sent to the service.
                    if (gunIds[i] == userId) gunIds.Remove(userId);
                }
            }

            // The local shoot is changed before the server call, whatever the server replies, and
            // InvitedGuns is raised so the view rebuilds its collection.
            if (addNewGuns)
            {
                _shootItem.Shoot.AddGuns(guns);
                RaisePropertyChanged(() => InvitedGuns);
            }
            else
            {
                _shootItem.Shoot.RemoveGuns(guns);
                RaisePropertyChanged(() => InvitedGuns);
            }

            // Short-circuit: when every id was the current user's own, or the list was empty, the
            // service is not called and true is returned, as nothing was refused.
            return EnumerableHelper.IsNullOrEmpty(gunIds) || await _shootService.UpdateEventGunsAsync(_shootItem.Shoot.Id,
                    addNewGuns, gunIds);
        }

        /// <summary>
        /// Quarry with a zero count is left out. E.g. counts 4, 0, 1 give [4, 1] on iOS and [1, 4]
        /// on other platforms.
        /// </summary>
        private MvxObservableCollection<EditBagQuarryViewModel> BuildQuarryCountList(List<Quarry> listOfQuarries)
        {
            var obs = new MvxObservableCollection<EditBagQuarryViewModel>();
            foreach (var quarry in listOfQuarries)
            {
                if (quarry.ActualCount != 0)
                {
                    obs.Add(new EditBagQuarryViewModel(quarry));
                }
            }
            return PlatformService.DeviceOS() == DeviceType.iOS ? new MvxObservableCollection<EditBagQuarryViewModel>(obs.OrderByDescending(item => item.Quarry.ActualCount)) : new MvxObservableCollection<EditBagQuarryViewModel>(obs.OrderBy(item => item.Quarry.ActualCount));
        }

        private void OpenNotes()
        {
            // A returned note is written into the shoot model only; the notes screen gets the
            // user's gun, the current notes and the event id.
            _notesSubscriptionToken ??= _messenger.Subscribe<NotesMessage>(
                    msg => ShootItem.Shoot.UpdateUserNote(msg.UserNote));
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string>
                {
                    { "Navigation", "Navigates to Event Note screen" }
                }
            );
            // First throws when no gun has the current user's id.
            var userGun = ShootItem.Shoot.Guns.First(gun => gun.Id == _authenticationService.UserDetails.UserId);
            var param = new EventNoteViewModel.Parameter
            {
                UserGun = userGun,
                Notes = ShootItem.Shoot.Notes,
                EventId = ShootItem.Shoot.Id
            };
            NavigationService.Navigate<EventNoteViewModel, EventNoteViewModel.Parameter>(param);
        }

        private void OpenGallery()
        {
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string>
                {
                    { "Navigation", "Navigates to Shoot Event Gallery screen" }
                }
            );
            // The gallery gets the whole shoot model.
            var param = new ShootEventGalleryViewModel.Parameters
            {
                SelectedShoot = _shootItem.Shoot
            };
            NavigationService.Navigate<ShootEventGalleryViewModel, ShootEventGalleryViewModel.Parameters>(param);
        }

        private async Task AddToCalendarAsync()
        {
            // Only Denied or Unknown trigger a request; any other status, including Granted, falls
            // through to adding the event directly.
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Calendar);
            if (permissionStatus == PermissionStatus.Denied || permissionStatus == PermissionStatus.Unknown)
            {
                var permissionsResults = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Calendar);
                if (permissionsResults.ContainsKey(Permission.Calendar) &&
                    permissionsResults[Permission.Calendar] == PermissionStatus.Granted)
                {
                    // A grant given at this point adds the event and returns, without recording
                    // the analytics event below.
                    _calendarService.AddEventToCalendar(ShootItem.Shoot.Date, ShootItem.Shoot.Location.Title,
                        ShootItem.Shoot.Location.Address);
                    return;
                }

                // A refusal shows an explanatory alert on iOS; other platforms return silently.
                if (PlatformService.DeviceOS() == DeviceType.iOS)
                {
                    UserInteractionService.ShowAlert(MessageResources.DeclinningCalendarAccessTitle,
                        MessageResources.DeclinningCalendarAccessMessage);
                }
                return;
            }
            AnalyticsService.TrackEvent("UpcomingShoot",
                new Dictionary<string, string>
                {
                    { "Click", "Adds event to user's calendar" }
                }
            );
            _calendarService.AddEventToCalendar(ShootItem.Shoot.Date, ShootItem.Shoot.Location.Title,
                ShootItem.Shoot.Location.Address);
        }

        private async Task HandleSelectQuarry()
        {
            // Only one selection is handled at a time; while the token is set the command does
            // nothing.
            if (_pickQuarrySubscriptionToken == null)
            {
                // The handler is held weakly by the messenger. The selected items become both the
                // shoot's birds and a new actual bag, which is then sent to the server. Clearing
                // the token afterwards lets the command open the selection again.
                _pickQuarrySubscriptionToken = _messenger.Subscribe<FilterByMessage>(async msg =>
                {
                    try
                    {
                        AnalyticsService.TrackEvent("UpcomingShoot",
                            new Dictionary<string, string>
                            {
                                { "Click", "Selects Bag quarry" }
                            }
                        );
                        var birds = msg.Items.Where(item => item.Selected).Select(item => new Quarry(item.ItemId, item.Caption))
                            .ToList();
                        ShootItem.Shoot.SetBirds(birds);
                        ShootItem.Shoot.Bag.ActualBag = new ActualBag(birds);
                        RaisePropertyChanged(() => BirdNameList);
                        await _shootService.UpdateRequestedBagSizeAsync(ShootItem.Shoot.Id, ShootItem.Shoot.Bag);
                        _pickQuarrySubscriptionToken = null;
                    }
                    catch (Exception e)
                    {
                        var props = new Dictionary<string, string>
                        {
                            { "UpcomingShoot", $"HandleSelectQuarry Exception" }
                        };
                        AnalyticsService.TrackError(e, props);
                    }
                }, MvxReference.Weak);
                // Subscribing happens before navigating, so the selection screen's message always
                // finds a handler.
                var items = await LoadQuarries();
                await NavigationService.Navigate<SelectionViewModel, SelectionViewModel.Parameters>(new SelectionViewModel.Parameters
                {
                    Items = items
                });
            }
        }

        /// <summary>
        /// Marks each server quarry as selected when it is in the actual bag, or in the shoot's
        /// birds when there is no actual bag; Contains relies on Quarry's equality. On an exception
        /// an empty list is returned, so the selection screen opens with nothing to choose.
        /// </summary>
        private async Task<MvxObservableCollection<SelectionItemViewModel>> LoadQuarries()
        {
            IsBusy = true;

            try
            {
                var serverQuarry = await _quarryService.GetQuarryAsync();
                var shootBirds = ShootItem.Shoot.Bag?.ActualBag?.Quarry ?? ShootItem.Shoot.Birds;
                var items = new MvxObservableCollection<SelectionItemViewModel>();
                foreach (var quarry in serverQuarry)
                {
                    items.Add(new SelectionItemViewModel { Caption = quarry.Name, ItemId = quarry.Id, Selected = shootBirds.Contains(quarry) });
                }
                IsBusy = false;
                return items;
            }
            catch (Exception e)
            {
                var props = new Dictionary<string, string>
                {
                    { "UpcomingShoot", $"LoadQuarries Exception" }
                };
                AnalyticsService.TrackError(e, props);
                return new MvxObservableCollection<SelectionItemViewModel>();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ConnectionChanged(object sender, bool isConnected)
        {
            // Goes through the property setter so IsInstructionsShown is raised as well.
            IsConnectedToInternet = isConnected;
        }

        /// <summary>
        /// Any new property derived from ShootItem needs an entry here; otherwise the view keeps a
        /// stale value when the shoot is replaced or its status changes.
        /// </summary>
        private void RaiseShootProperties()
        {
            RaisePropertyChanged(() => CoverImage);
            RaisePropertyChanged(() => LocationName);
            RaisePropertyChanged(() => EventDate);
            RaisePropertyChanged(() => BagSize);
            RaisePropertyChanged(() => IsHost);
            RaisePropertyChanged(() => IsInvited);
            RaisePropertyChanged(() => InvitedGuns);
            RaisePropertyChanged(() => CancelButtonTitle);
            RaisePropertyChanged(() => ShowExcessGunsBadge);
            RaisePropertyChanged(() => ExcessGuns);
            RaisePropertyChanged(() => ShowUndoBanner);
            RaisePropertyChanged(() => ShowLeaveShoot);
            RaisePropertyChanged(() => IsGameCardView);
            RaisePropertyChanged(() => ActualBagSize);
            RaisePropertyChanged(() => IsPrivateShoot);
            RaisePropertyChanged(() => ShowMap);
            RaisePropertyChanged(() => ShowPrivateBirdList);
            RaisePropertyChanged(() => BirdNameList);
            RaisePropertyChanged(() => ShowBottomPadding);
        }

        /// <summary>
        /// Either SelectedItemViewModel or ShootId supplies the shoot; LoadOffline keeps the given
        /// item but skips storing the id and loading coordinates, and NavigatedFromUpload changes
        /// how back navigation leaves.
        /// </summary>
        public class Parameters
        {
            public ShootEventItemViewModel SelectedItemViewModel { get; set; }

            public string ShootId { get; set; }

            public bool NavigatedFromUpload { get; set; }

            public bool LoadOffline { get; set; }
        }
    }
}
