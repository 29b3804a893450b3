/*
 * Collects a feedback category and message and submits them through the shoot service. The
 * category starts as General. It can be replaced by the result of the type selection screen, and a
 * null result leaves it unchanged. Sending is enabled only while the message is non-empty. After
 * the call returns, its result goes to the enquiry final screen with IsFeedback set. Any error
 * during sending is sent to analytics and goes no further, and IsBusy is cleared whatever happens.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Services;
using MvvmCross.Core.Navigation;
using BriteRen.Common.Helpers;

namespace BriteRen.Common.ViewModels.More
{
	public class FeedbackMainPageViewModel : BaseViewModel<ViewModelParameterBase>
	{
		private readonly IShootService _shootService;

		/// <summary>
		/// Starting at General means a caption exists to show and send even if the picker is never
		/// opened.
		/// </summary>
		private FeedbackTypes _selectedFeedbackType = FeedbackTypes.General;
		public FeedbackTypes SelectedFeedbackType
		{
			get { return _selectedFeedbackType; }
			set
			{
				SetProperty(ref _selectedFeedbackType, value);
				// SelectedFeedbackTypeName is computed from this value, so its bindings need their
				// own change notice.
				RaisePropertyChanged(() => SelectedFeedbackTypeName);
			}
		}

		private String _feedbackMessage;
		public String FeedbackMessage
		{
			get { return _feedbackMessage; }
			set
			{
				SetProperty(ref _feedbackMessage, value);
				// Views bound to SendBtnEnabled only re-read it when this notice is raised.
				RaisePropertyChanged(() => SendBtnEnabled);
			}
		}

		public String SelectedFeedbackTypeName
		{
			get { return SelectedFeedbackType.GetCaption(); }
		}

		public bool SendBtnEnabled
		{
			// Only null or "" disable sending; a message of spaces counts as text here.
			get { return !String.IsNullOrEmpty(FeedbackMessage); }
		}

		public IMvxAsyncCommand SelectFeedbackTypeCommand
		{
			get { return new MvxAsyncCommand(HandleFeedbackTypeSelect); }
		}

		public IMvxAsyncCommand SendFeedbackAsyncCommand
		{
			get { return new MvxAsyncCommand(HandleSendFeedback, () => SendBtnEnabled); }
		}

		public FeedbackMainPageViewModel(
			IMvxNavigationService navigationService, IUserInteractionService userInteractionService,
			IPushNotificationService pushNotificationService, IPlatformService platformService,
			IAnalyticsService analyticsService, IShootService shootService)
			: base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
		{
			_shootService = shootService;
		}

		private async Task HandleFeedbackTypeSelect()
		{
			var parameter = new FeedbackTypeSelectViewModel.Parameters
			{
				FeedbackType = SelectedFeedbackType
			};
			AnalyticsService.TrackEvent("Feedback", new System.Collections.Generic.Dictionary<string, string> { { "Feedback type Selection", "Navigates to Feedback Type Selection screen" } });
			// The picker is opened with the current type, and the result type is read only when a
			// response comes back.
			var response = await NavigationService.Navigate<FeedbackTypeSelectViewModel, FeedbackTypeSelectViewModel.Parameters, FeedbackTypeSelectViewModel.Result>(parameter);
			if (response != null)
			{
				AnalyticsService.TrackEvent("Feedback", new System.Collections.Generic.Dictionary<string, string> { { "Feedback type Selected", response.FeedbackType.GetCaption() } });
				SelectedFeedbackType = response.FeedbackType;
			}
		}

		private async Task HandleSendFeedback()
		{
			try
			{
				IsBusy = true;

				// The caption string, not the enum value, is what the service receives as the
				// feedback type.
				var result = await _shootService.SendFeedbackAsync(SelectedFeedbackType.GetCaption(), FeedbackMessage);

				AnalyticsService.TrackEvent("Feedback", new System.Collections.Generic.Dictionary<string, string> {
					{"Sends Feedback type", SelectedFeedbackType.GetCaption() },
					{"Navigates", "Navigates to Enquiry Final screen" }
				});
				// Whatever SendFeedbackAsync returned is passed on as Sent, and navigation waits
				// until the call has finished.
				await NavigationService.Navigate<EnquiryFinalViewModel, EnquiryFinalViewModel.Parameters>(new EnquiryFinalViewModel.Parameters
				{
					IsFeedback = true,
					Sent = result
				});
			}
			catch (Exception e)
			{
				// Exceptions from the service, tracking or navigation all land here; they are
				// tracked, no alert is shown, and the user stays on this screen.
				var details = new System.Collections.Generic.Dictionary<string, string> { { "Feedback", "HandleSendFeedback Exception" } };
				AnalyticsService.TrackError(e, details);
			}
			finally
			{
				// Runs on success and on failure, so the busy indicator is never left on.
				IsBusy = false;
			}
		}
	}
}
