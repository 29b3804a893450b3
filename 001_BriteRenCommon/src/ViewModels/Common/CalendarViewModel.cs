/*
 * Month calendar screen that moves between months within a minimum and a maximum and returns a
 * chosen day as a SelectDateMessage before closing. Prepare stores the parameters and sets
 * CurrentDate to the first of the starting month; ViewAppeared builds the day cells for
 * CurrentDate. In pick-a-date mode, a tap only selects a selectable day and SelectDateCommand
 * confirms it; otherwise, tapping a day with a shoot publishes it at once. Going back publishes a
 * null date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.Common
{
    public class CalendarViewModel : BaseListViewModel<CalendarDayItemViewModel, CalendarViewModel.Parameters>
    {
        #region Fields
        private readonly IMvxMessenger _messenger;

        private DateTime _minDateTime;
        private DateTime _maxDateTime;

        /// <summary>
        /// The date passed in; in pick-a-date mode its cell is preselected each time the month
        /// containing it is built.
        /// </summary>
        private DateTime? _selectedDate;
        /// <summary>
        /// Days that carry a shoot; each cell is flagged by calendar-date equality against this
        /// list.
        /// </summary>
        private ICollection<DateTime> _shootDates;

        private DateTime _currentDate;
        private bool _showSelectDateButton;
        #endregion

        #region Properties
        public override CalendarDayItemViewModel SelectedItem
        {
            get => base.SelectedItem;
            set
            {
                // The button text and the enabled state both come from SelectedItem, so they are
                // raised after it changes.
                base.SelectedItem = value;

                RaisePropertyChanged(() => SelectDateButtonText);
                RaisePropertyChanged(() => SelectDateEnabled);
            }
        }

        public DateTime CurrentDate
        {
            get => _currentDate;
            set
            {
                // Button visibility, button texts and the year all read _currentDate, so each is
                // raised here.
                SetProperty(ref _currentDate, value);

                RaisePropertyChanged(() => TopCalendarButtonVisible);
                RaisePropertyChanged(() => BottomCalendarButtonVisible);

                RaisePropertyChanged(() => TopCalendarButtonText);
                RaisePropertyChanged(() => BottomCalendarButtonText);

                RaisePropertyChanged(() => CalendarYear);
            }
        }

        public bool ShowSelectDateButton
        {
            get => _showSelectDateButton;
            set
            {
                SetProperty(ref _showSelectDateButton, value);
                RaisePropertyChanged(() => CalendarTitle);
            }
        }

        /// <summary>
        /// Going back stops once the shown month equals the minimum month; CurrentDate is always
        /// the first of a month, so it is compared with the first of the minimum's month.
        /// </summary>
        public bool TopCalendarButtonVisible => !DateTimeHelper.DateEquals(_currentDate, _minDateTime.FirstDayOfMonth());
        /// <summary>
        /// The next-month button is shown while the first of the following month is not after
        /// MaxDate. Showing 1 March with a max of 15 April gives 1 April, so it is visible; showing
        /// 1 April gives 1 May, so it is hidden.
        /// </summary>
        public bool BottomCalendarButtonVisible => !DateTimeHelper.DateAfter(_currentDate.AddMonths(1), _maxDateTime, false);

        /// <summary>
        /// The "Y" format gives the culture's year-month pattern for the neighbouring month; in
        /// pick-a-date mode the labels are empty.
        /// </summary>
        public string TopCalendarButtonText => ShowSelectDateButton ? string.Empty : _currentDate.AddMonths(-1).ToString("Y");
        public string BottomCalendarButtonText => ShowSelectDateButton ? string.Empty : _currentDate.AddMonths(1).ToString("Y");
        public string CalendarYear => _currentDate.Year.ToString();
        /// <summary>
        /// Shows the chosen day as a full date, or the SelectDate prompt while nothing is chosen.
        /// </summary>
        public string SelectDateButtonText => SelectedItem == null ? StringResources.SelectDate : SelectedItem.ItemDate.ToFullDateString();
        public bool SelectDateEnabled => SelectedItem != null;
        public string CalendarTitle => ShowSelectDateButton ? StringResources.CalendarArrange : StringResources.CalendarGoTo;

        /// <summary>
        /// Each read of a command property builds a new MvxCommand.
        /// </summary>
        public IMvxCommand TopCalendarButtonCommand => new MvxCommand(() =>
        {
            ChangeCalendar(false);
        });

        public IMvxCommand BottomCalendarButtonCommand => new MvxCommand(() =>
        {
            ChangeCalendar(true);
        });

        public IMvxCommand SelectDateCommand => new MvxCommand(() =>
        {
            SelectDate(SelectedItem);
        });
        #endregion

        #region Events
        /// <summary>
        /// A public delegate field rather than an event; ChangeCalendar calls it with the direction
        /// and the new month's full name.
        /// </summary>
        public EventHandler<ChangeMonthEventArguments> ChangeMonth;
        #endregion

        public CalendarViewModel(
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
        }

        public override void Prepare(Parameters parameter)
        {
            // With a null parameter nothing is set and _shootDates stays null, yet building the
            // day cells reads it, so parameters must be given.
            if (parameter != null)
            {
                _maxDateTime = parameter.MaxDate;
                _minDateTime = parameter.MinDate;
                _shootDates = parameter.ShootDates ?? new List<DateTime>();

                _selectedDate = parameter.CurrentDate;
                // Set through the property so its dependants are raised; with no date, the current
                // month is shown.
                CurrentDate = (parameter.CurrentDate ?? DateTime.Now).FirstDayOfMonth();

                ShowSelectDateButton = parameter.ShowSelectDateButton;
            }
        }

        protected override Task OnItemSelectAsync(CalendarDayItemViewModel itemViewModel)
        {
            // Taps on days that are not selectable are ignored.
            if (itemViewModel.IsDaySelectable)
            {
                if (ShowSelectDateButton)
                {
                    // Pick-a-date mode only selects the day here; publishing waits for
                    // SelectDateCommand.
                    base.OnItemSelectAsync(itemViewModel);
                }
                else
                {
                    // Navigation mode publishes the tapped shoot day and closes immediately.
                    SelectDate(itemViewModel);
                }
            }

            return Task.FromResult(0);
        }

        public override Task OnGoBackAsync()
        {
            // A null date tells subscribers that no day was chosen.
            SelectDate(null);
            return Task.FromResult(0);
        }

        public override void ViewAppeared()
        {
            // Runs on every appearance, so returning to the screen rebuilds the cells from
            // CurrentDate.
            LoadCalendarForNewDateTime();
        }

        public void ChangeCalendar(bool moveToNextMonth)
        {
            if ((moveToNextMonth && BottomCalendarButtonVisible) || (!moveToNextMonth && TopCalendarButtonVisible))
            {
                // Moves only when the matching button would be visible, so repeated calls stop at
                // the minimum and maximum months.
                CurrentDate = moveToNextMonth ? CurrentDate.AddMonths(1) : CurrentDate.AddMonths(-1);
                // ChangeCalendar does not rebuild Items; the cells still show the previous month
                // until LoadCalendarForNewDateTime runs.
                ChangeMonth?.Invoke(this, new ChangeMonthEventArguments(moveToNextMonth, _currentDate.ToString("MMMM")));
            }
        }

        public void LoadCalendarForNewDateTime()
        {
            CalendarDayItemViewModel selectedDayItemViewModel = null;

            MvxObservableCollection<CalendarDayItemViewModel> items = new MvxObservableCollection<CalendarDayItemViewModel>();
            foreach (DateTime dateTimeInMonth in CurrentDate.GetDaysInGivenMonth())
            {
                // Each cell receives CurrentDate as its month, and DayVisible compares the cell's
                // own date against it.
                CalendarDayItemViewModel itemViewModel = new CalendarDayItemViewModel(CurrentDate, dateTimeInMonth,
                                                                                      _shootDates.Any(date => date.DateEquals(dateTimeInMonth)), ShowSelectDateButton);
                items.Add(itemViewModel);

                // Preselection happens only in pick-a-date mode; navigation mode never marks a
                // day.
                if (ShowSelectDateButton 
                    && _selectedDate != null && _selectedDate.Value.DateEquals(dateTimeInMonth))
                {
                    itemViewModel.Selected = true;
                    selectedDayItemViewModel = itemViewModel;
                }
            }

            Items = items;

            // SelectedItem is set after Items is replaced, so the button text refers to a cell in
            // the new list.
            if (selectedDayItemViewModel != null)
            {
                SelectedItem = selectedDayItemViewModel;
            }

            RaisePropertyChanged(() => Items);
        }

        private void SelectDate(CalendarDayItemViewModel selectedItem)
        {
            // The message carries only the day's date, and a null item sends null; it is published
            // before CloseCommand runs.
            _messenger.Publish(new SelectDateMessage(this, selectedItem?.ItemDate));

            CloseCommand.Execute();
        }

        #region Parameters class
        /// <summary>
        /// MinDate and MaxDate bound month navigation, CurrentDate picks the starting month and the
        /// preselected day, and ShootDates may be null.
        /// </summary>
        public class Parameters
        {
            public DateTime? CurrentDate { get; set; }
            public bool ShowSelectDateButton { get; set; }
            public DateTime MinDate { get; set; }
            public DateTime MaxDate { get; set; }
            public ICollection<DateTime> ShootDates { get; set; }
        }
        #endregion
    }
}
