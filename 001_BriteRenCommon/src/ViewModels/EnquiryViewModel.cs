/*
 * Backs an enquiry form about a Location handed in through Prepare. It shows the location's
 * details, a bag-size range, the user's contact details and a contact preference, and sends the
 * enquiry. When the view appears, the preference is set to no preference, the maximum bag size is
 * taken from the location's BagRangeMax, and Email is filled from the signed-in user. Setting
 * Email or PhoneNumber raises change notices for SendBtnEnabled, which gates SendEnquiryCommand.
 * Sending builds an Enquiry, passes it to the enquiry service, and navigates to
 * EnquiryFinalViewModel with the returned success flag.
 */
using MvvmCross;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace BriteRen.Common.ViewModels
{
    public class EnquiryViewModel : BaseViewModel<EnquiryViewModel.Parameters>
    {
        #region Parameters

        public class Parameters
        {
            public Location Location { get; set; }
        }

        #endregion Parameters

        public Location Location => _location;
        public string LocationImage => _location?.CoverImage ?? string.Empty;
        public string LocationName => _location?.Title ?? string.Empty;
        /// <summary>
        /// With no location, the lifted comparison of null with 0 is false, so the text is empty; a
        /// distance of 0 or less also gives an empty string.
        /// </summary>
        public string LocationDistance => (_location?.DistanceToLocation) > 0 ? _location?.DistanceToLocationText : string.Empty;
        /// <summary>
        /// This is null when no location is set, which HandleViewAppeared parses to 0.
        /// </summary>
        public string LocationMaxBagSize => _location?.BagRangeMax.ToString();

        public string BagRange => $"{BagSizeMin} - {BagSizeMax}";
        /// <summary>
        /// An error shows only once something has been typed, so a blank email never shows the
        /// error.
        /// </summary>
        public bool ShowEmailErrorMessage => !string.IsNullOrWhiteSpace(Email) && !ValidationHelper.ValidateEmail(Email);

        public bool SendBtnEnabled => EnableSendButton();

        /// <summary>
        /// This is set only by Prepare and stays null if Prepare got a null parameter.
        /// </summary>
        private Location _location;
        private float _convertedMaxBagSize;

        private float _bagsizeMin;
        public float BagSizeMin
        {
            get { return _bagsizeMin; }
            set
            {
                SetProperty(ref _bagsizeMin, value);
                // BagRange is computed from both bounds, so it needs its own notice for bound
                // labels to refresh.
                RaisePropertyChanged(() => BagRange);
            }
        }

        private float _bagsizeMax;
        public float BagSizeMax
        {
            get { return _bagsizeMax; }
            set
            {
                SetProperty(ref _bagsizeMax, value);
                RaisePropertyChanged(() => BagRange);
            }
        }

        private string _userNotes;
        public string UserNotes
        {
            get { return _userNotes; }
            set { SetProperty(ref _userNotes, value); }
        }

        private string _phoneNumber;
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                SetProperty(ref _phoneNumber, value);
                // SendBtnEnabled is computed on each read and depends on PhoneNumber, so it must
                // be raised here.
                RaisePropertyChanged(() => SendBtnEnabled);
            }
        }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                SetProperty(ref _email, value);
                RaisePropertyChanged(() => ShowEmailErrorMessage);
                RaisePropertyChanged(() => SendBtnEnabled);
            }
        }

        public IMvxAsyncCommand SendEnquiryCommand
        {
            get
            {
                // A new command is built on each get, and its can-execute check reads
                // SendBtnEnabled each time it runs.
                return new MvxAsyncCommand(SendEnquiry, () => SendBtnEnabled);
            }
        }

        private bool _noPreferenceBtnEnabled;
        public bool NoPreferenceBtnEnabled
        {
            get { return _noPreferenceBtnEnabled; }
            set { SetProperty(ref _noPreferenceBtnEnabled, value); }
        }

        private bool _phoneBtnEnabled;
        public bool PhoneBtnEnabled
        {
            get { return _phoneBtnEnabled; }
            set { SetProperty(ref _phoneBtnEnabled, value); }
        }

        private bool _emailBtnEnabled;
        public bool EmailBtnEnabled
        {
            get { return _emailBtnEnabled; }
            set { SetProperty(ref _emailBtnEnabled, value); }
        }

        /// <summary>
        /// Each of the three preference commands sets exactly one of the three preference flags to
        /// true.
        /// </summary>
        public IMvxCommand NoPreferenceCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    PreferenceSelected(true, false, false);
                });
            }
        }

        public IMvxCommand PhoneCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    PreferenceSelected(false, true, false);
                });
            }
        }

        public IMvxCommand EmailCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    PreferenceSelected(false, false, true);
                });
            }
        }

        private readonly IAuthenticationService _authenticationService;
        private readonly IEnquiryService _enquiryService;

        public EnquiryViewModel(IAuthenticationService authenticationService,
                                IEnquiryService enquiryService,
                                IMvxNavigationService navigationService,
                                IUserInteractionService userInteractionService,
                                IPushNotificationService pushNotificationService,
                                IPlatformService platformService,
                                IAnalyticsService analyticsService) :
            base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _enquiryService = enquiryService;
        }

        #region Lifecycle

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            HandleViewAppeared();

            // This replaces any typed email with the account email each time the view appears.
            Email = _authenticationService.UserDetails.UserEmail;
            RaisePropertyChanged(() => SendBtnEnabled);
        }

        public void HandleViewAppeared()
        {
            // No preference is the starting choice, so the send button needs both email and phone
            // until the user picks another option.
            NoPreferenceBtnEnabled = true;
            float result = 0;
            // For example, BagRangeMax 20 gives "20" and then 20f. A null string fails to parse
            // and leaves 0, so BagRange reads "0 - 0".
            float.TryParse(LocationMaxBagSize, out result);
            _convertedMaxBagSize = result;
            BagSizeMax = _convertedMaxBagSize;
        }

        #endregion

        #region Behaviour

        /// <summary>
        /// With no preference, both email and phone are needed. With phone, a phone number is
        /// needed. With email, an email is needed. If no flag is set, the result is false.
        /// </summary>
        private bool EnableSendButton()
        {
            var enabled = false;
            if (NoPreferenceBtnEnabled)
            {
                enabled = !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(PhoneNumber) && !ShowEmailErrorMessage;
            }
            else if (PhoneBtnEnabled)
            {
                // A blank email passes here because ShowEmailErrorMessage is false for blank
                // input, but a badly formed typed email still blocks sending.
                enabled = !string.IsNullOrWhiteSpace(PhoneNumber) && !ShowEmailErrorMessage;
            }
            else if(EmailBtnEnabled)
            {
                enabled = !string.IsNullOrWhiteSpace(Email) && !ShowEmailErrorMessage;
            }
            return enabled;
        }

        private async Task SendEnquiry()
        {
            IsBusy = true;

            // Location must have been set by Prepare. Bag sizes use the invariant culture, so 2.5
            // becomes "2.5" whatever the device locale. A phone number without a leading zero gets
            // one, so "7123" becomes "07123".
            var enquiry = new Enquiry(_authenticationService.UserDetails?.UserId,
                                      Location.Id,
                                      BagSizeMin.ToString(CultureInfo.InvariantCulture),
                                      BagSizeMax.ToString(CultureInfo.InvariantCulture),
                                      UserNotes,
                                      PhoneNumber.StartsWith("0", StringComparison.InvariantCulture) ? PhoneNumber : $"0{PhoneNumber}",
                                      Email,
                                      new EnquiryContact { Email = EmailBtnEnabled, Phone = PhoneBtnEnabled, NoPreference = NoPreferenceBtnEnabled });

            var enquirySent = await _enquiryService.SendEnquiry(enquiry);

            // Navigation happens whether or not the send succeeded, and the final screen gets the
            // result through Sent.
            await NavigationService.Navigate<EnquiryFinalViewModel, EnquiryFinalViewModel.Parameters>(new EnquiryFinalViewModel.Parameters { Sent = enquirySent });

            IsBusy = false;
        }

        private void PreferenceSelected(bool noPreference, bool phone, bool email)
        {
            NoPreferenceBtnEnabled = noPreference;
            PhoneBtnEnabled = phone;
            EmailBtnEnabled = email;

            // Switching preference clears both fields, including the email filled in at
            // ViewAppeared, and the setters raise SendBtnEnabled notices.
            PhoneNumber = string.Empty;
            Email = string.Empty;

            EnableSendButton();
        }

        /// <summary>
        /// MvvmCross calls Prepare before the view appears. A null parameter leaves _location null,
        /// and the display properties then fall back to empty strings.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _location = parameter.Location;
            }
        }

        #endregion
    }
}
