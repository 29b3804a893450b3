/*
 * Backs the screen where a user arranges a shoot. It collects a location, a date and guns, plus a
 * place name, postcode and quarry for a private shoot, then builds an ArrangeEvent and either
 * sends it or passes it on. Each picker opens another screen through navigation, and that screen
 * reports back by a messenger message. The handler for each message type is subscribed on first
 * open and stores the returned value, and the property setters raise change notifications so
 * ArrangeShootBtnEnabled and the display texts refresh. A location with a null Id marks a private
 * shoot, which changes both the enabled rule and the event that is built. UnsubscribeMessages
 * releases the four subscriptions, so a later open subscribes again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Common;
using CalendarViewModel = BriteRen.Common.ViewModels.Common.CalendarViewModel;

namespace BriteRen.Common.ViewModels
{
    public class ArrangeShootViewModel : BaseViewModel<ArrangeShootViewModel.Parameters>
    {
        private readonly IMvxMessenger _messenger;
        private readonly IShootService _shootService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IQuarryService _quarryService;
        private readonly ILocationService _locationService;
        /// <summary>
        /// Syndicate chosen in the gun picker. Its guns are shown ahead of individually picked guns
        /// and are merged into the invited ids.
        /// </summary>
        private Syndicate _selectedSyndicate;
        private List<DateTime> _daysWithShoots;
        /// <summary>
        /// Guns picked one by one. Prepare can seed this with a single gun, and each gun picker
        /// message replaces it.
        /// </summary>
        private List<Gun> _selectedGuns;
        /// <summary>
        /// Total gun count behind the badge: the syndicate's gun count plus the picked gun count.
        /// BuildSelectedGunsItemViewModel recomputes it.
        /// </summary>
        private int _amountGunsSelected;
        /// <summary>
        /// Number of options the quarry screen last returned. DisplaySelectedQuarryNames uses it to
        /// collapse a full selection into the All text.
        /// </summary>
        private int _totalQuarryInList;

        /// <summary>
        /// Tokens are kept in fields so each subscription stays alive. A null token means not
        /// subscribed, and each handler subscribes with ??= so opening a picker again adds no
        /// second handler.
        /// </summary>
        private MvxSubscriptionToken _locationSelectedSubscriptionToken;
        private MvxSubscriptionToken _pickDateSubscriptionToken;
        private MvxSubscriptionToken _pickGunsSubscriptionToken;
        private MvxSubscriptionToken _pickQuarrySubscriptionToken;
        private Location _selectedLocation;
        private DateTime? _selectedDate;
        private List<GunsInviteGunItemViewModel> _selectedGunsItemViewModels;
        private List<SelectionItemViewModel> _selectedQuarryList;
        private string _privateShootLocation;
        private string _privatePostcode;
        private bool _isPostcodeValid = true;
        /// <summary>
        /// Comes from the gun picker message. While it is non-null, the gun button opens the simple
        /// picker for this syndicate instead of the invite screen.
        /// </summary>
        private Syndicate _customSyndicate;

        public Location SelectedLocation
        {
            get => _selectedLocation;
            set
            {
                _selectedLocation = value;
                // These are raised by hand rather than through SetProperty, so listeners are
                // notified even when the same location is assigned again.
                RaisePropertyChanged(() => LocationName);
                RaisePropertyChanged(() => CoverImage);
                RaisePropertyChanged(() => ArrangeShootBtnEnabled);
                RaisePropertyChanged(() => IsPrivateShoot);
            }
        }

        public DateTime? SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value;
                RaisePropertyChanged(() => PickedDate);
                RaisePropertyChanged(() => SelectText);
                RaisePropertyChanged(() => ArrangeShootBtnEnabled);
            }
        }

        public List<GunsInviteGunItemViewModel> SelectedGunsItemViewModels
        {
            get => _selectedGunsItemViewModels;
            set
            {
                SetProperty(ref _selectedGunsItemViewModels, value);
                RaisePropertyChanged(() => ArrangeShootBtnEnabled);
            }
        }

        public List<SelectionItemViewModel> SelectedQuarryList
        {
            get => _selectedQuarryList;
            set
            {
                SetProperty(ref _selectedQuarryList, value);
                // SelectedQuarry and its placeholder text are both computed from this list, so
                // both are raised again here.
                RaisePropertyChanged(() => SelectedQuarry);
                RaisePropertyChanged(() => SelectQuarryText);
                RaisePropertyChanged(() => ArrangeShootBtnEnabled);
            }
        }

        public string PrivateShootLocation
        {
            get => _privateShootLocation;
            set
            {
                SetProperty(ref _privateShootLocation, value);
                RaisePropertyChanged(() => ArrangeShootBtnEnabled);
            }
        }

        public string PrivatePostcode
        {
            get => _privatePostcode;
            set => SetProperty(ref _privatePostcode, value);
        }

        public bool IsPostcodeValid
        {
            get => _isPostcodeValid;
            set
            {
                SetProperty(ref _isPostcodeValid, value);
                RaisePropertyChanged(() => ShowPostcodeInvalidBadge);
            }
        }

        public Syndicate CustomSyndicate
        {
            get => _customSyndicate;
            set => SetProperty(ref _customSyndicate, value);
        }

        /// <summary>
        /// The badge appears only once something has been typed: a blank postcode never shows it,
        /// whatever IsPostcodeValid holds.
        /// </summary>
        public bool ShowPostcodeInvalidBadge => !IsPostcodeValid && !string.IsNullOrWhiteSpace(PrivatePostcode);

        public int BagSize
        {
            get => _bagSize;
            set => SetProperty(ref _bagSize, value);
        }

        /// <summary>
        /// Bag size sent in the BagRequest of every event built by CreateEvent. It starts at 200
        /// and changes only through the property.
        /// </summary>
        private int _bagSize = 200;
        public bool HasSelectedGuns => _amountGunsSelected > 0;
        /// <summary>
        /// Only eight gun avatars are shown, and the badge gives the overflow. For example, 11 guns
        /// give "+ 3".
        /// </summary>
        public bool ShowGunBadge => _amountGunsSelected > 8;
        /// <summary>
        /// A location without an Id is the private-shoot marker, while a picked venue carries an
        /// Id.
        /// </summary>
        public bool IsPrivateShoot => SelectedLocation != null && SelectedLocation.Id == null;
        public string GunBadgeText => $"+ {_amountGunsSelected - 8}";

        public string SelectedQuarry => DisplaySelectedQuarryNames();

        public IMvxCommand ChooseLocationCommand => new MvxCommand(HandleLocationCommand);
        /// <summary>
        /// CanExecute reads ArrangeShootBtnEnabled. A new command object is built on every get.
        /// </summary>
        public IMvxAsyncCommand EnterNewShootCommand => new MvxAsyncCommand(HandleCreateNewShootCommand, () => ArrangeShootBtnEnabled);

        public IMvxCommand SelectDateCommand => new MvxCommand(HandleShowCalendar);
        public IMvxAsyncCommand SelectGunsCommand => new MvxAsyncCommand(HandleSelectGunsCommand);
        public IMvxAsyncCommand SelectQuarryCommand => new MvxAsyncCommand(HandleSelectQuarry);

        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions() {Height = 22, Width = 22, Rounded = true};
        public string LocationName => !string.IsNullOrWhiteSpace(_selectedLocation?.Title) ? _selectedLocation?.Title : EmptyLocationText;
        /// <summary>
        /// A venue uses its cover image through Cloudinary with a bundled fallback, and a private
        /// shoot uses a fixed bundled banner.
        /// </summary>
        public string CoverImage => !IsPrivateShoot ? _selectedLocation?.CoverImage.ToCloudinaryUrlWithDefaultImage("res:empty_shoot.jpg", new CloudinaryOptions()) : "res:private_banner_new";
        public string PickedDate => !(_selectedDate is null) ? _selectedDate.Value.ToFullDateString() : string.Empty;
        public string SelectText => _selectedDate == null ? StringResources.SelectDate : string.Empty;
        /// <summary>
        /// Used only when the location has no title. A location that exists without a title reads
        /// as a private shoot; no location at all reads as the select prompt.
        /// </summary>
        public string EmptyLocationText => SelectedLocation != null ? StringResources.PrivateShoot : StringResources.SelectLocation;
        public string SelectQuarryText => !string.IsNullOrWhiteSpace(SelectedQuarry) ? string.Empty : "Select quarry";
        /// <summary>
        /// Venue rule: only a location and a date are needed, and guns are optional.
        /// </summary>
        public bool AllShootDetailsFilled => _selectedLocation != null && SelectedDate != null;

        /// <summary>
        /// Private rule: a place name and at least one quarry are also needed. The postcode is
        /// optional here and is checked only when the shoot is created.
        /// </summary>
        public bool PrivateShootDetailsFilled => _selectedLocation != null
                                                 && _selectedLocation.Id == null
                                                 && SelectedDate != null
                                                 && !string.IsNullOrWhiteSpace(PrivateShootLocation)
                                                 && !SelectedQuarryList.IsNullOrEmpty();

        public bool ArrangeShootBtnEnabled => IsPrivateShoot ? PrivateShootDetailsFilled : AllShootDetailsFilled;

        public ArrangeShootViewModel(
            IAuthenticationService authenticationService,
            IShootService shootService,
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IQuarryService quarryService,
            ILocationService locationService) : base(navigationService,
                                                     userInteractionService,
                                                     pushNotificationService,
                                                     platformService,
                                                     analyticsService)
        {
            _messenger = messenger;
            _shootService = shootService;
            _authenticationService = authenticationService;
            _quarryService = quarryService;
            _locationService = locationService;
        }

        /// <summary>
        /// A null parameter leaves _daysWithShoots null, so the calendar then receives null
        /// ShootDates. A preselected gun becomes the whole picked list, and its avatar is built at
        /// once.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _daysWithShoots = parameter.DaysWithShoots ?? new List<DateTime>();
                if (parameter.SelectedGun != null)
                {
                    _selectedGuns = new List<Gun> { parameter.SelectedGun };
                    UpdateSelectedGunsItemViewModels();
                }
            }            
        }

        /// <summary>
        /// Each token is unsubscribed and then nulled, so the next picker open subscribes afresh
        /// through ??=.
        /// </summary>
        public override void UnsubscribeMessages()
        {
            if (_locationSelectedSubscriptionToken != null)
            {
                _messenger.Unsubscribe<ShootLocationMessage>(_locationSelectedSubscriptionToken);
                _locationSelectedSubscriptionToken = null;
            }

            if (_pickDateSubscriptionToken != null)
            {
                _messenger.Unsubscribe<SelectDateMessage>(_pickDateSubscriptionToken);
                _pickDateSubscriptionToken = null;
            }

            if (_pickGunsSubscriptionToken != null)
            {
                _messenger.Unsubscribe<GunsSelectedMessage>(_pickGunsSubscriptionToken);
                _pickGunsSubscriptionToken = null;
            }

            if (_pickQuarrySubscriptionToken != null)
            {
                _messenger.Unsubscribe<FilterByMessage>(_pickQuarrySubscriptionToken);
                _pickQuarrySubscriptionToken = null;
            }
        }

        private void HandleLocationCommand()
        {
            // The subscription is made before navigating so the message posted by the location
            // screen is caught.
            _locationSelectedSubscriptionToken ??= _messenger.Subscribe<ShootLocationMessage>(HandleLocationSelected);
            AnalyticsService.TrackEvent("ArrangeShoot", new Dictionary<string, string> { { "Click", "Opens Location selection screen" } } );
            // Passes the current location to the picker when one is chosen, and null otherwise.
            NavigationService.Navigate<LocationSelectionViewModel, ExploreViewModel.Parameters>(_selectedLocation != null ? new ExploreViewModel.Parameters { selectedLocation = _selectedLocation } : null);
        }

        private async Task HandleSelectGunsCommand()
        {
            _pickGunsSubscriptionToken ??= _messenger.Subscribe<GunsSelectedMessage>(HandleGunsSelected);
            
            // Once the gun picker has returned a custom syndicate, later edits go to the simple
            // picker for that syndicate with IsReselecting set.
            if (CustomSyndicate == null)
            {
                AnalyticsService.TrackEvent("ArrangeShoot", new Dictionary<string, string> { { "Click", "Opens Gun Invite screen" } });
                await NavigationService.Navigate<GunsInviteViewModel, GunsInviteViewModel.Parameters>(
                    new GunsInviteViewModel.Parameters
                    {
                        SelectedGuns = _selectedGuns,
                        SelectedSyndicate = _selectedSyndicate,
                        ShootScreen = true,
                        UseButtons = true
                    }).ConfigureAwait(true);
            }
            else
            {
                AnalyticsService.TrackEvent("ArrangeShoot", new Dictionary<string, string> { { "Click", "Opens Simple Gun Picker screen" } });
                var parameters = new Shoots.SimpleGunPickerViewModel.Parameter
                {
                    Syndicate = CustomSyndicate,
                    SelectedGuns = _selectedGuns,
                    IsReselecting = true
                };
                
                await NavigationService.Navigate<Shoots.SimpleGunPickerViewModel, Shoots.SimpleGunPickerViewModel.Parameter>(parameters).ConfigureAwait(true);
            }
        }

        private async Task HandleCreateNewShootCommand()
        {
            // IsBusy is meant to cover validation and the send or navigation that follows.
            IsBusy = true;
            var isValidPostcode = true;
            // Only a private shoot with a non-blank postcode is checked. A blank postcode counts
            // as valid, and creation goes on.
            if (IsPrivateShoot && !string.IsNullOrWhiteSpace(PrivatePostcode))
            {
                isValidPostcode = await ValidatePostcode();
            }

            if (isValidPostcode)
            {
                // Every picked gun is sent, not only the eight shown: the syndicate's guns and the
                // picked guns, each once.
                var selectedGuns = (_selectedSyndicate?.Guns ?? new List<Gun>()).Concat(_selectedGuns ?? new List<Gun>())
                    .Select(gun => gun.GunId).Distinct();

                var requestedEvent = CreateEvent(selectedGuns);
                AnalyticsService.TrackEvent("ArrangeShoot", new Dictionary<string, string> { { "Click", $"Creates new shoot event, isPrivate = {IsPrivateShoot}" } });

                // With no guns at all, the event is sent right here and the confirmation screen
                // follows. With guns, the event is not sent here; it is handed to the invitation
                // message screen as NewShoot.
                if (!selectedGuns.Any())
                {
                    await NavigateToConfirmationScreen(requestedEvent);
                }
                else
                {
                    AnalyticsService.TrackEvent("ArrangeShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Invitation Message screen, guns invited" } });
                    await NavigationService.Navigate<InvitationMessageViewModel, InvitationMessageViewModel.Parameters>(new InvitationMessageViewModel.Parameters
                    {
                        InvitationType = InvitationType.Shoot,
                        NewShoot = requestedEvent
                    });
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Returns false only when the service answers invalid, after setting IsPostcodeValid and
        /// showing an alert. An exception is tracked and the method returns true, so a failed check
        /// does not stop creation.
        /// </summary>
        private async Task<bool> ValidatePostcode()
        {
            try
            {
                IsBusy = true;
                var validPostcode = await _locationService.ValidatePostcode(PrivatePostcode);
                IsPostcodeValid = validPostcode;
                if (!validPostcode)
                {
                    UserInteractionService.ShowAlert(MessageResources.PostcodeInvalidTitle, MessageResources.PostcodeInvalidMessage);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                var data = new Dictionary<string, string> { { "ArrangeShoot", "ValidatePostcode Exception" } };
                AnalyticsService.TrackError(e, data);
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        private async Task NavigateToConfirmationScreen(ArrangeEvent requestedEvent)
        {
            try
            {
                // ConfigureAwait(true) resumes on the caller's context before the navigation
                // below.
                var result = await _shootService.SendShootEventAsync(requestedEvent).ConfigureAwait(true);

                // A false result leaves the user on this screen without a message, and an
                // exception is only tracked.
                if (result)
                {
                    if (_selectedGuns == null || _selectedGuns.Count == 0)
                    {
                        AnalyticsService.TrackEvent("ArrangeShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Confirmation screen, no guns invited" } });

                        await NavigationService.Navigate<ConfirmationScreenViewModel, ConfirmationScreenViewModel.Parameters>(new ConfirmationScreenViewModel.Parameters
                        {
                            ConfirmationScreenType = ConfirmationScreenType.Shoot
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception exception)
            {
                var data = new Dictionary<string, string> { { "ArrangeShoot", "NavigateToConfirmationScreen Exception" } };
                AnalyticsService.TrackError(exception, data);
            }
        }

        /// <summary>
        /// Branches on the location. A missing or blank Id builds a private-shoot event with the
        /// place name, postcode and quarries; any other location builds a venue event by Id.
        /// _selectedDate.Value needs a date, and both enabled rules require one before the command
        /// can run.
        /// </summary>
        private ArrangeEvent CreateEvent(IEnumerable<string> selectedGunsId)
        {
            if (_selectedLocation == null || string.IsNullOrWhiteSpace(_selectedLocation.Id))
            {
                // Selection items are turned back into Quarry objects by id and caption. A null
                // list gives an empty quarry list.
                var quarryList = SelectedQuarryList
                                 ?.Select(item => new Quarry(item.ItemId, item.Caption))
                                 ?.ToList() ?? new List<Quarry>();
                return new ArrangeEvent(
                    organiserId: _authenticationService.UserDetails.UserId,
                    bags: new BagRequest(BagSize),
                    locationName: PrivateShootLocation,
                    quarryList: quarryList,
                    startDate: _selectedDate.Value,
                    guns: selectedGunsId?.ToList() ?? new List<string>(), 
                    postcode: PrivatePostcode);
            }

            return new ArrangeEvent(
                locationId: _selectedLocation.Id,
                organiserId: _authenticationService.UserDetails.UserId,
                bags: new BagRequest(BagSize),
                guns: selectedGunsId.ToList(),
                startDate: _selectedDate.Value);
        }

        private void HandleLocationSelected(ShootLocationMessage loc)
        {
            SelectedLocation = loc.SelectedLocation;
        }

        private void HandleShowCalendar()
        {
            _pickDateSubscriptionToken ??= _messenger.Subscribe<SelectDateMessage>(HandleDatePicked);

            NavigationService.Navigate<CalendarViewModel, CalendarViewModel.Parameters>(
                new CalendarViewModel.Parameters
                {
                    CurrentDate = _selectedDate,
                    ShowSelectDateButton = true,
                    MinDate = DateTime.Now.FirstDayOfMonth(),
                    MaxDate = DateTime.Now.AddMonths(12).LastDayOfMonth(),
                    ShootDates = _daysWithShoots
                });
        }

        private void HandleDatePicked(SelectDateMessage message)
        {
            SelectedDate = message.Date;
        }

        /// <summary>
        /// One message replaces the syndicate, the picked guns and the custom syndicate together,
        /// then the avatars are rebuilt.
        /// </summary>
        private void HandleGunsSelected(GunsSelectedMessage message)
        {
            _selectedSyndicate = message.SelectedSyndicate;
            _selectedGuns = message.SelectedGuns;
            CustomSyndicate = message.CustomSyndicate;
            
            UpdateSelectedGunsItemViewModels();
        }

        /// <summary>
        /// The badge properties read _amountGunsSelected, which the builder sets, so they are
        /// raised only after it runs.
        /// </summary>
        private void UpdateSelectedGunsItemViewModels()
        {
            SelectedGunsItemViewModels = BuildSelectedGunsItemViewModel();
            RaisePropertyChanged(() => HasSelectedGuns);
            RaisePropertyChanged(() => ShowGunBadge);
            RaisePropertyChanged(() => GunBadgeText);
        }

        /// <summary>
        /// Fills up to eight avatars, syndicate guns first and picked guns in the slots that
        /// remain. For example, a syndicate of 5 and 6 picked guns shows all 5 plus the first 3
        /// picked, and the count becomes 11. The count adds both lists as they are, while creation
        /// removes repeated ids.
        /// </summary>
        private List<GunsInviteGunItemViewModel> BuildSelectedGunsItemViewModel()
        {
            _amountGunsSelected = 0;
            var guns = new List<GunsInviteGunItemViewModel> ();
            if (_selectedSyndicate != null)
            {
                for (int i = 0; i < _selectedSyndicate.Guns.Count; i++)
                {
                    if (i >= 8) break;
                    // The Guns collection is turned into a list on each pass so it can be read by
                    // index.
                    guns.Add(new GunsInviteGunItemViewModel(_selectedSyndicate.Guns.ToList()[i], SyndicateOptions));
                }
                _amountGunsSelected = _selectedSyndicate.Guns.Count;
            }

            // Picked guns only fill the slots the syndicate left free, but the count below always
            // includes all of them.
            if (guns.Count < 8)
            {
                for (int i = 0; i < _selectedGuns.Count; i++)
                {
                    if (guns.Count >= 8) break;
                    guns.Add(new GunsInviteGunItemViewModel(_selectedGuns[i], SyndicateOptions));
                }
            }
            _amountGunsSelected += _selectedGuns.Count;

            return guns;
        }

        private async Task HandleSelectQuarry()
        {
            // The handler records how many options the quarry screen offered and keeps only the
            // ticked ones. The setter then refreshes the text and the enabled state.
            _pickQuarrySubscriptionToken ??= _messenger.Subscribe<FilterByMessage>(msg =>
            {   
                _totalQuarryInList = msg.Items.Count;
                SelectedQuarryList = msg.Items.Where(item => item.Selected).ToList();

            });

            // Quarries are loaded before navigating, so the screen opens with the current choices
            // already ticked. If loading fails, the screen gets an empty list.
            var quarryList = await LoadQuarries();
          
            await NavigationService.Navigate<SelectionViewModel, SelectionViewModel.Parameters>(new SelectionViewModel.Parameters
            {
                Items = quarryList
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// Joins captions with ", " and trims the trailing separator, for example "A, B". Once the
        /// selected count reaches the number of options offered, it returns the All text instead.
        /// For example, with 3 of 3 selected this happens at i = 2, because 2 + 1 equals 3.
        /// </summary>
        private string DisplaySelectedQuarryNames()
        {
            // A null list gives empty text, which makes SelectQuarryText show its "Select quarry"
            // placeholder.
            if (SelectedQuarryList == null) return string.Empty;
            
            var builder = new StringBuilder();
            for (int i = 0; i < SelectedQuarryList.Count; i++)
            {
                builder.Append($"{SelectedQuarryList[i].Caption}, ");
                if (_totalQuarryInList == i + 1)
                {
                    return StringResources.All;
                }
            }

            return builder.ToString().TrimEnd(',',' ');
        }
        
        private async Task<MvxObservableCollection<SelectionItemViewModel>> LoadQuarries()
        {
            IsBusy = true;
            try
            {
                var quarryList = await _quarryService.GetQuarryAsync();

                var viewCollection = new MvxObservableCollection<SelectionItemViewModel>();
                foreach (var quarry in quarryList)
                {
                    viewCollection.Add(new SelectionItemViewModel
                    {
                        Caption = quarry.Name,
                        ItemId = quarry.Id,
                        Selected = SelectedQuarryList?.Select(item => new Quarry(item.ItemId, item.Caption)).Contains(quarry) ?? false
                    });
                }

                // IsBusy is cleared before the return, and the finally block clears it on the
                // error path as well.
                IsBusy = false;
                return viewCollection;
            }
            catch (Exception e)
            {
                var data = new Dictionary<string, string> { { "ArrangeShoot", "LoadQuarries Exception" } };
                AnalyticsService.TrackError(e, data);
                return new MvxObservableCollection<SelectionItemViewModel>();
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Navigation input: days that already have shoots, for the calendar, and an optional gun
        /// to start the picked list with.
        /// </summary>
        public class Parameters
        {
            public List<DateTime> DaysWithShoots { get; set; }
            public Gun SelectedGun { get; set; }
        }
    }
}
