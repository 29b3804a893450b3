/*
 * Collects the fields for a new account, checks them as they are typed, and registers the user
 * through the authentication service. Each setter raises change notices for the error and enable
 * flags computed from it, so the register button and error messages track the input. After a
 * successful registration the same button reads get started, and pressing it again opens the main
 * screen and ends the signup flow. An account already in use clears the email and shows an alert,
 * and a RegisterUserException is tracked and shown as a server error.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
	public class SignupViewModel : BaseViewModel<ViewModelParameterBase>
	{
		private readonly IAuthenticationService _authenticationService;

		private string _firstName;

		public string FirstName
		{
			get { return _firstName; }
			set 
			{
				SetProperty(ref _firstName, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
			}
		}

		private string _lastName;

		public string LastName
		{
			get { return _lastName; }
			set 
			{
				SetProperty(ref _lastName, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
			}
		}

		private string _email;

		public string Email
		{
			// The getter lowercases the value, so validation and the new user see lowercase text
			// while the field keeps what was typed.
			get { return _email?.ToLower(); }
			set 
			{
				SetProperty(ref _email, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
				RaisePropertyChanged(() => ShowEmailErrorMessage);
			}
		}

		private string _phoneNumber;

		public string PhoneNumber
		{
			get { return _phoneNumber; }
			set 
			{
				SetProperty(ref _phoneNumber, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
				RaisePropertyChanged(() => ShowPhoneNumberErrorMessage);
			}
		}

		private string _password;

		public string Password
		{ 
			get { return _password; }
			set 
			{ 
				SetProperty(ref _password, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
				RaisePropertyChanged(() => ShowPasswordErrorBorder);

				// The repeat-password errors compare against Password, so they are raised again
				// here, but only once the repeat field holds text.
				if (!string.IsNullOrWhiteSpace(RepeatPassword))
				{
					RaisePropertyChanged(() => ShowRepeatPasswordErrorMessage);
					RaisePropertyChanged(() => RepeatPasswordErrorMessage);
				}
			}
		}

		private string _repeatPassword;

		public string RepeatPassword
		{
			get { return _repeatPassword; }
			set 
			{ 
				SetProperty(ref _repeatPassword, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
				RaisePropertyChanged(() => ShowRepeatPasswordErrorMessage);
				RaisePropertyChanged(() => RepeatPasswordErrorMessage);
			}
		}

		private string _voucherCode;

		public string VoucherCode
		{
			// Lowercased in the getter like Email, and sent in that form with the new user.
			get { return _voucherCode?.ToLower(); }
			set { SetProperty(ref _voucherCode, value); }
		}

		private bool _termsAndConditions;

		public bool TermsAndConditions
		{
			get { return _termsAndConditions; }
			set
			{
				SetProperty(ref _termsAndConditions, value);
				RaisePropertyChanged(() => RegisterButtonEnabled);
			}
		}

		private bool _showUserRegisteredDialog;

		public bool ShowUserRegisteredDialog
		{
			get { return _showUserRegisteredDialog; }
			set 
			{
				SetProperty(ref _showUserRegisteredDialog, value); 
				RaisePropertyChanged(() => ButtonText);
			}
		}

		public string ButtonText
		{
			get { return ShowUserRegisteredDialog ? StringResources.GetStarted : StringResources.Register; }
		}

		/// <summary>
		/// The length rule for the password uses 6 through ValidationHelper; the result also blocks
		/// RegisterButtonEnabled.
		/// </summary>
		public bool ShowPasswordErrorBorder => ValidationHelper.ValidateFieldLengthIsLessThan(Password, 6);

		/// <summary>
		/// Every condition must hold. First and last names and the repeat password must be
		/// non-blank. There must be no email, password, repeat or phone error, and the terms must
		/// be accepted. Because blank email and phone raise no error flag, those two checks also
		/// pass when the fields are empty.
		/// </summary>
		public bool RegisterButtonEnabled => !string.IsNullOrWhiteSpace(FirstName)
		                                     && !string.IsNullOrWhiteSpace(LastName)
		                                     && !ShowEmailErrorMessage
		                                     && !ShowPasswordErrorBorder
		                                     && !string.IsNullOrWhiteSpace(RepeatPassword)
		                                     && !ShowRepeatPasswordErrorMessage
		                                     && !ShowPhoneNumberErrorMessage
		                                     && TermsAndConditions;

		/// <summary>
		/// Blank repeat text never counts as a mismatch; string.Equals compares ordinally, so case
		/// matters.
		/// </summary>
		public bool RepeatPasswordDoNotMatch => !string.IsNullOrWhiteSpace(RepeatPassword) && !string.Equals(Password, RepeatPassword);

		public bool RepeatPasswordNotLongEnough => ValidationHelper.ValidateFieldLengthIsLessThan(RepeatPassword, 6);

		/// <summary>
		/// A blank number shows no error, so the field may be left empty; otherwise
		/// ValidatePhoneNumber must pass.
		/// </summary>
		public bool ShowPhoneNumberErrorMessage => !ValidatePhoneNumber() && !string.IsNullOrWhiteSpace(PhoneNumber);

		public bool ShowRepeatPasswordErrorMessage => RepeatPasswordNotLongEnough || RepeatPasswordDoNotMatch;

		public bool ShowEmailErrorMessage => !string.IsNullOrWhiteSpace(Email) && !ValidationHelper.ValidateEmail(Email);

		/// <summary>
		/// The length message is checked first, so when the repeat is both too short and different
		/// it reports only the length.
		/// </summary>
		public string RepeatPasswordErrorMessage
		{
			get
			{
				if (RepeatPasswordNotLongEnough)
				{
					return ErrorResources.PasswordNotLongEnough;
				}

				if (RepeatPasswordDoNotMatch)
				{
					return ErrorResources.PasswordDoNotMatch;
				}

				return string.Empty;
			}
		}

		public IMvxAsyncCommand RegisterUserCommand
		{
			get { return new MvxAsyncCommand(HandleRegisterButtonClicked, () => RegisterButtonEnabled); }
		}

		public IMvxCommand ViewTermsAndConditionsCommand
		{
			get { return new MvxCommand(HandleViewTermsAndConditionsButtonClicked); }
		}

		/// <summary>
		/// Toggles the flag; its setter then raises RegisterButtonEnabled.
		/// </summary>
		public IMvxCommand AcceptTermsCommand => new MvxCommand(() => TermsAndConditions = !TermsAndConditions);

		#region Constructor

		public SignupViewModel(IAuthenticationService authenticationService,
							   IMvxNavigationService navigationService,
                               IUserInteractionService userInteractionService,
							   IPushNotificationService pushNotificationService,
                               IPlatformService platformService,
                               IAnalyticsService analyticsService)
                               : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
		{
			_authenticationService = authenticationService;
		}

		public override void ViewAppeared()
		{
			IgnorePushNotifications = true;
			base.ViewAppeared();
		}

		#endregion

		#region Event Handlers

		private async Task HandleRegisterButtonClicked()
		{
			// Once registration has succeeded the button reads get started, so the same command
			// moves on instead of registering again.
			if (ShowUserRegisteredDialog)
			{
				AnalyticsService.TrackEvent("Signup", new System.Collections.Generic.Dictionary<string, string>
				{
					{ "Click", "Navigate to Main screen" }
				});
				await NavigationService.Navigate<MainScreenViewModel>();
				// Sent after the main screen is open, asking the presenter to finish the current
				// flow.
				ChangePresentation(new FinishCurrentFlowPresentationHint());
				return;
			}

			AnalyticsService.TrackEvent("Signup", new System.Collections.Generic.Dictionary<string, string> {
				{"Click", "Try to register new user" }
			});
			try
			{
				// The setter re-raises phone validity for the rewritten number. Only
				// RegisterUserException is caught below; any other exception leaves the method,
				// though finally still clears IsBusy.
				PhoneNumber = StringHelper.StandardizePhoneNumber(PhoneNumber);

				IsBusy = true;
				var newUser = new NewUser(FirstName, LastName, Email, Password, PhoneNumber, VoucherCode);
				// True means a new account was created; false is handled as the account already
				// existing.
				if (await _authenticationService.RegisterAsync(newUser))
				{
					ShowUserRegisteredDialog = true;
					AnalyticsService.TrackEvent("Signup", new System.Collections.Generic.Dictionary<string, string> {
						{"Register new user", "User registered" }
					});
					return;
				}

				AnalyticsService.TrackEvent("Signup", new System.Collections.Generic.Dictionary<string, string> {
						{"Register new user", "User already registered" }
				});
				// Setting Email through the property raises its error flag and
				// RegisterButtonEnabled for the cleared field.
				Email = string.Empty;
				UserInteractionService.ShowAlert(ErrorResources.AccountAlreadyInUseTitle, ErrorResources.AccountAlreadyInUseMessage);
			}
			catch (RegisterUserException rEx)
			{
				var details = new System.Collections.Generic.Dictionary<string, string> { { "Signup", "HandleRegisterButtonClicked RegisterUserException" } };
				AnalyticsService.TrackError(rEx, details);
				UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void HandleViewTermsAndConditionsButtonClicked()
		{
			AnalyticsService.TrackEvent("Signup", new System.Collections.Generic.Dictionary<string, string> {
				{"Click", "View Terms & Conditions" }
			});
			PlatformService.OpenUrlInBrowser(ServicesResources.TermsAndConditionsUrl);
		}

		#endregion

		/// <summary>
		/// Needs text that long.TryParse accepts as a whole number, and that passes the helper's
		/// length check for 10, or for 11 with a leading "0". A space inside the digits makes
		/// TryParse fail, so such input is rejected.
		/// </summary>
		private bool ValidatePhoneNumber()
		{
			var isNumeric = long.TryParse(PhoneNumber, out _);
			return (ValidationHelper.ValidateFieldLengthEquals(PhoneNumber, 10)
			        || (ValidationHelper.ValidateFieldLengthEquals(PhoneNumber, 11)
			            && PhoneNumber.StartsWith("0", StringComparison.CurrentCulture)))
			       && isNumeric;
		}
	}
}
