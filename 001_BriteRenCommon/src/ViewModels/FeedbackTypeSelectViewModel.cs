/*
 * Offers one selectable row per value of the FeedbackTypes enum, marks the one passed in, and
 * closes with the tapped value as its result. The enum value travels through each row's string
 * ItemId and is parsed back when a row is tapped.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Helpers;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Common;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Lists the feedback types with the current one selected; tapping one returns it.
    /// </summary>
    public class FeedbackTypeSelectViewModel : BaseListViewModel<SelectionItemViewModel, FeedbackTypeSelectViewModel.Parameters, FeedbackTypeSelectViewModel.Result>
    {
        public class Parameters
        {
            public FeedbackTypes FeedbackType { get; set; }
        }

        public class Result
        {
            public FeedbackTypes FeedbackType { get; set; }
        }

        public FeedbackTypeSelectViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }

        /// <summary>
        /// ItemId holds the enum's number.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            // For a parameter holding the value numbered 2, that row gets ItemId "2" and is the
            // only one selected. A null parameter leaves every row unselected.
            Items = new MvxObservableCollection<SelectionItemViewModel>(
                System.Enum.GetValues(typeof(FeedbackTypes)).Cast<FeedbackTypes>().Select(type => new SelectionItemViewModel
                {
                    ItemId = ((int)type).ToString(),
                    Caption = type.GetCaption(),
                    Selected = type == parameter?.FeedbackType
                }));
        }

        protected override Task OnItemClickAsync(SelectionItemViewModel item)
        {
            // Reverses Prepare's encoding: ItemId "2" parses to 2 and casts back to that enum
            // value. ItemId must stay a plain integer string, or int.Parse throws.
            return CloseWithResultAsync(new Result { FeedbackType = (FeedbackTypes)int.Parse(item.ItemId) });
        }
    }
}
