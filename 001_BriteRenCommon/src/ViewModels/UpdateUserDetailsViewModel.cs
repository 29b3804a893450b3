/*
 * Lets the user edit their name, phone number and avatar, switch analytics tracking, or request a
 * password reset. Prepare receives the user's gun and copies its fields into editable properties,
 * leaving UserGun as the baseline that CanSaveChanges compares against. SaveUserDetails uploads a
 * new avatar first, then sends each changed field. On success it publishes ReloadDataMessage,
 * which reruns MoreViewModel's InitialLoad, and then closes the current flow. Changing the
 * password sends a reset email and then logs out through the same chat disconnect path as the
 * account menu.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Navigation;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using Xamarin.Essentials;

namespace BriteRen.Common.ViewModels
{
    public class UpdateUserDetailsViewModel : BaseViewModel<UpdateUserDetailsViewModel.Parameters>
    {
        /// <summary>
        /// Carries the gun passed in by the caller; MoreViewModel supplies its loaded UserGun.
        /// </summary>
        public class Parameters
        {
            public Gun UserGun { get; set; }
        }
        /// <summary>
        /// Key under which the analytics choice is stored with Xamarin.Essentials Preferences.
        /// </summary>
        private const string AnalyticsPreference = "AnalyticsPreference";

        private readonly IMvxMessenger _messenger;
        private readonly IGunService _gunService;
        private readonly ICapturePictureService _capturePictureService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IChatService _chatService;
        /// <summary>
        /// Null until ViewAppearing assigns it, so the first assignment of AnalyticsEnabled there
        /// reads the current state without writing it back.
        /// </summary>
        private Action _analyticsPreferenceUpdated;

        /// <summary>
        /// The same 90 by 90 rounded options as the menu screen, also used when Avatar is built
        /// from the stored value.
        /// </summary>
        private CloudinaryOptions _avatarOptions = new CloudinaryOptions
        {
            Height = 90,
            Width = 90,
            Rounded = true
        };
        public CloudinaryOptions AvatarOptions => _avatarOptions;

        /// <summary>
        /// Rebuilt on each access, together with the dictionary below, so every press sends a fresh
        /// set of options.
        /// </summary>
        private OptionsMenuEventArguments _optionsArgs =>
            new OptionsMenuEventArguments(_updateAvatarOptions, StringResources.EditProfilePhoto);

        /// <summary>
        /// Maps each button caption to the capture action it runs. The captions are dictionary
        /// keys, so they must differ.
        /// </summary>
        private Dictionary<string, Action> _updateAvatarOptions =>
            new Dictionary<string, Action>
            {
                { StringResources.TakePhotoButton, async () => await TakePhoto() },
                { StringResources.SelectPhotoButton, async () => await SelectPhoto() }
            };

        /// <summary>
        /// Set only by SetNewAvatar and never cleared here. It makes CanSaveChanges true and makes
        /// SaveUserDetails upload Avatar.
        /// </summary>
        private bool _avatarUpdated;
        private Gun _userGun;
        private string _firstName;
        private string _lastName;
        private string _phoneNumber;
        private string _avatar;
        private bool _analyticsEnabled;
        /// <summary>
        /// The setter dereferences the new value, so it must not be null. Copying the fields into
        /// separate properties lets edits be compared against the unchanged gun.
        /// </summary>
        public Gun UserGun
        {
            get => _userGun;
            set
            {
                SetProperty(ref _userGun, value, false);
                FirstName = UserGun.FirstName;
                LastName = UserGun.LastName;
                Avatar = UserGun.Avatar.ToCloudinaryUrlWithDefaultImage("res:empty_profile.png", _avatarOptions);
                PhoneNumber = UserGun.PhoneNumber;
                // Email is derived from UserGun and has no setter, so its change is raised here.
                RaisePropertyChanged(() => Email);
            }
        }
        public string FirstName
        {
            get => _firstName;
            set
            {
                SetProperty(ref _firstName, value, false);
                // Each edit re-evaluates CanSaveChanges, so the save command follows it.
                RaisePropertyChanged(() => CanSaveChanges);
            }
        }
        public string LastName
        {
            get => _lastName;
            set
            {
                SetProperty(ref _lastName, value, false);
                RaisePropertyChanged(() => CanSaveChanges);
            }
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value, false);
                // The phone number feeds both the error message flag and CanSaveChanges.
                RaisePropertyChanged(() => ShowPhoneNumberErrorMessage);
                RaisePropertyChanged(() => CanSaveChanges);
            }
        }
        public string Avatar
        {
            get => _avatar;
            private set
            {
                SetProperty(ref _avatar, value, false);
            }
        }
        public bool AnalyticsEnabled
        {
            get => _analyticsEnabled;
            set
            {
                SetProperty(ref _analyticsEnabled, value, false);
                // Runs ToggleTrackingAnalytics only after ViewAppearing has wired the action.
                _analyticsPreferenceUpdated?.Invoke();
            }
        }
        public string Email => UserGun?.Email ?? string.Empty;
        /// <summary>
        /// True when any of the three changes applies, e.g. FirstName edited from "Ann" to "Anna"
        /// with nothing else touched.
        /// </summary>
        public bool CanSaveChanges =>
            UserNameUpdated || _avatarUpdated || PhoneNumberUpdated;

        /// <summary>
        /// A blank or whitespace name never counts as a change, so clearing FirstName alone leaves
        /// this false.
        /// </summary>
        public bool UserNameUpdated =>
            (!string.IsNullOrWhiteSpace(FirstName) && FirstName != UserGun.FirstName) ||
            (!string.IsNullOrWhiteSpace(LastName) && LastName != UserGun.LastName);

        /// <summary>
        /// An edited number counts only if it is valid and differs from the stored one; an invalid
        /// edit keeps this false.
        /// </summary>
        public bool PhoneNumberUpdated =>
            ValidatePhoneNumber() && PhoneNumber != UserGun.PhoneNumber;

        /// <summary>
        /// Also true for an unchanged stored number that fails validation.
        /// </summary>
        public bool ShowPhoneNumberErrorMessage => !ValidatePhoneNumber();

        public event EventHandler<OptionsMenuEventArguments> OptionsPressed;
        public Action<bool> ToogleUxCamRecorder;

        /// <summary>
        /// Rebuilt on each get, so CanExecute reflects the current CanSaveChanges.
        /// </summary>
        public IMvxAsyncCommand SaveChangesCommand => new MvxAsyncCommand(SaveUserDetails, () => CanSaveChanges);

        public IMvxCommand ChangePasswordCommand => new MvxCommand(HandleChangePassword);

        /// <summary>
        /// Raises OptionsPressed with the two capture choices; a subscriber presents them and runs
        /// the chosen action, which ends in SetNewAvatar.
        /// </summary>
        public IMvxCommand OptionsCommand => new MvxCommand(() => { OptionsPressed?.Invoke(this, _optionsArgs); });

        public UpdateUserDetailsViewModel(IMvxMessenger messenger,
            IGunService gunService,
            ICapturePictureService capturePictureService,
            IAuthenticationService authenticationService,
            IChatService chatService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) :
            base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
            _gunService = gunService;
            _capturePictureService = capturePictureService;
            _authenticationService = authenticationService;
            _chatService = chatService;
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves UserGun and all the editable fields unset.
            if (parameter != null)
            {
                UserGun = parameter.UserGun;
            }
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            // The state is read before the toggle action is assigned, so loading it on first
            // appearance does not call SetEnabledAsync.
            AnalyticsEnabled = await AnalyticsService.IsEnabledAsync();
            _analyticsPreferenceUpdated = async () => await ToggleTrackingAnalytics();
        }

        private async Task TakePhoto()
        {
            AnalyticsService.TrackEvent("UpdateUserDetails",
                new Dictionary<string, string> { { "Click", "Opens Camera to take photo" } });

            // The returned string becomes the new avatar only when it is not blank.
            SetNewAvatar(await _capturePictureService.TakePhotoFromPhoneCamera());
        }

        private async Task SelectPhoto()
        {
            AnalyticsService.TrackEvent("UpdateUserDetails",
                new Dictionary<string, string> { { "Click", "Select photo from gallery" } });

            SetNewAvatar(await _capturePictureService.SelectPhotoFromPhoneGallery());
        }

        private void SetNewAvatar(string image)
        {
            // A null or whitespace result leaves the current avatar and the update flag untouched.
            if (!string.IsNullOrWhiteSpace(image))
            {
                AnalyticsService.TrackEvent("UpdateUserDetails",
                    new Dictionary<string, string> { { "NewAvatar", "Sets new avatar" } });

                Avatar = image;
                _avatarUpdated = true;
                RaisePropertyChanged(() => CanSaveChanges);
                RaisePropertyChanged(() => Avatar);
            }
        }

        /// <summary>
        /// Runs in order: avatar upload, avatar update, name update, phone update. Service results
        /// are combined, e.g. true, false, true gives false, which shows the error alert and keeps
        /// the screen open. Any exception is tracked and shown as an alert, and IsBusy is cleared
        /// in every case.
        /// </summary>
        private async Task SaveUserDetails()
        {
            try
            {
                IsBusy = true;

                // Each update that runs must succeed, so one failure is not hidden by a later
                // success.
                var gunConnectionUpdated = true;

                if (_avatarUpdated)
                {
                    AnalyticsService.TrackEvent("UpdateUserDetails",
                        new Dictionary<string, string> { { "UserUpdate", "Avatar" } });
                    var cloudinaryImage = await _capturePictureService.UploadImageAsync(
                        CloudinaryUploadPresets.Avatar, Avatar);

                    // A failed upload stops the save after the alert, so the stored avatar is kept.
                    if (cloudinaryImage == null)
                    {
                        UserInteractionService.ShowAlert(
                            ErrorResources.ImageUploadErrorTitle,
                            ErrorResources.ImageUploadErrorMessage);
                        return;
                    }

                    // The uploaded image's Url is stored on UserGun first, and the value
                    // UserGun.Avatar then holds is what the service receives.
                    UserGun.SetAvatar(cloudinaryImage?.Url);

                    gunConnectionUpdated &= await _gunService.UpdateUserAvatarAsync(UserGun.Avatar);
                }

                if (UserNameUpdated)
                {
                    AnalyticsService.TrackEvent("UpdateUserDetails",
                        new Dictionary<string, string> { { "UserUpdate", "User name" } });
                    // Both names are sent together, even when only one of them changed.
                    gunConnectionUpdated &= await _gunService.UpdateUserDetailsAsync(FirstName, LastName);
                }

                if (PhoneNumberUpdated)
                {
                    AnalyticsService.TrackEvent("UpdateUserDetails",
                        new Dictionary<string, string> { { "UserUpdate", "Phone number" } });
                    // Standardised only after PhoneNumberUpdated has passed; assigning through the
                    // property raises its notifications again.
                    PhoneNumber = PhoneNumber.StandardizePhoneNumber();
                    gunConnectionUpdated &= await _gunService.UpdatePhoneNumberAsync(PhoneNumber);
                }

                if (gunConnectionUpdated)
                {
                    AnalyticsService.TrackEvent("UpdateUserDetails",
                        new Dictionary<string, string> { { "UserUpdate", "Successful" } });
                    // Publishing before the flow closes lets the menu screen's reload subscription
                    // rerun InitialLoad.
                    _messenger.Publish(new ReloadDataMessage(this));
                    ChangePresentation(new FinishCurrentFlowPresentationHint());
                }
                else
                {
                    UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string> { { "UpdateUserDetails", "SaveUserDetails Exception" } };
                AnalyticsService.TrackError(ex, attributes);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void HandleChangePassword()
        {
            // Only the confirm action is given; it sends the reset email and then logs out.
            UserInteractionService.ShowConfirmationDialog(MessageResources.ChangePasswordTitle,
                MessageResources.ChangePasswordMessage, MessageResources.ChangePasswordYes,
                async () => await ChangePassword(), MessageResources.ChangePasswordNo);
        }

        private async Task ChangePassword()
        {
            // Only ResetPasswordException is handled here; LogoutFromApp catches its own
            // exceptions.
            try
            {
                IsBusy = true;

                AnalyticsService.TrackEvent("UpdateUserDetails",
                    new Dictionary<string, string> { { "UserUpdate", "Change password" } });

                // The reset email goes to the stored Email, which no field on this screen edits.
                await _authenticationService.SendResetPasswordEmailAsync(Email);

                // Logout runs only after the email request has returned without throwing.
                await LogoutFromApp();
            }
            catch (ResetPasswordException ex)
            {
                var attributes = new Dictionary<string, string> { { "UpdateUserDetails", "ChangePassword ResetPasswordException" } };
                AnalyticsService.TrackError(ex, attributes);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                // Clears IsBusy even when LogoutFromApp left it set for the pending chat
                // disconnect.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same flow as MoreViewModel's LogoutUser. On success IsBusy stays set until
        /// OnChatDisconnected clears it; a false result or an exception clears it in finally.
        /// </summary>
        private async Task LogoutFromApp()
        {
            var loggedOut = false;
            try
            {
                IsBusy = true;
                loggedOut = await _authenticationService.LogoutAsync();
                if (loggedOut)
                {
                    AnalyticsService.TrackEvent("UpdateUserDetails",
                        new Dictionary<string, string> { { "Logout", "Successful" } });
                    // Attached before DisconnectChat, so a disconnect raised during that call is
                    // handled.
                    _chatService.OnChatDisconnected += OnChatDisconnected;
                    _chatService.DisconnectChat(true);
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string> { { "UpdateUserDetails", "LogoutFromApp Exception" } };
                AnalyticsService.TrackError(ex, attributes);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                if (!loggedOut)
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Unlike the menu screen's handler, this one runs no push notification hook before it
        /// finishes the main flow and opens onboarding.
        /// </summary>
        private async void OnChatDisconnected(object sender, ChatEventArguments e)
        {
            AnalyticsService.TrackEvent("UpdateUserDetails",
                new Dictionary<string, string> { { "Logout", "Disconnecting Chat from app" } });
            IsBusy = false;
            ChangePresentation(new FinishMainFlowPresentationHint());
            await NavigationService.Navigate<OnBoardViewModel>();
        }

        /// <summary>
        /// Valid means it passes ValidationHelper's check for 10, or for 11 when the value starts
        /// with "0", and also parses as a long. An 11-character value starting with "1" fails the
        /// prefix rule, and any value containing a letter fails the parse.
        /// </summary>
        private bool ValidatePhoneNumber() =>
            (ValidationHelper.ValidateFieldLengthEquals(PhoneNumber, 10) ||
                (ValidationHelper.ValidateFieldLengthEquals(PhoneNumber, 11) && PhoneNumber.StartsWith("0", StringComparison.CurrentCulture))) &&
            long.TryParse(PhoneNumber, out var _);

        private async Task ToggleTrackingAnalytics()
        {
            IsBusy = true;
            // The analytics service is updated first, then the choice is stored under
            // AnalyticsPreference; IsBusy brackets both steps.
            await AnalyticsService.SetEnabledAsync(AnalyticsEnabled);
            Preferences.Set(AnalyticsPreference, AnalyticsEnabled);
            IsBusy = false;
        }
    }
}
