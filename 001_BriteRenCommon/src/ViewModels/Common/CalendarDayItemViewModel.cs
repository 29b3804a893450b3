/*
 * One day cell of the calendar grid. From its date, the shown month, its shoot flag and the
 * calendar's mode, it decides whether it is visible, whether it shows a shoot indicator and
 * whether it can be selected.
 */
using System;
using BriteRen.Common.Helpers;

namespace BriteRen.Common.ViewModels.Common
{
    public class CalendarDayItemViewModel : BaseItemViewModel
    {
        private DateTime _month;
        private bool _selectDateCalendar;
        private DateTime _itemDate;
       	private bool _hasShoot;

		public DateTime ItemDate
        {
            get => _itemDate;
            set
            {
                SetProperty(ref _itemDate, value);

                RaisePropertyChanged(() => Day);
                RaisePropertyChanged(() => DisplayShootIndicator);
                RaisePropertyChanged(() => DayVisible);
                RaisePropertyChanged(() => IsDaySelectable);
            }
        }

        public bool HasShoot
        {
            get => _hasShoot;
            set => SetProperty(ref _hasShoot, value);
        }

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;

                RaisePropertyChanged(() => IsDaySelectable);
            }
        }

        public string Day => _itemDate.Day.ToString();

        /// <summary>
        /// In pick-a-date mode, a day is selectable when it passes DateAfter against now and has no
        /// shoot; in navigation mode, only days with a shoot are. For example, a day after today
        /// that has a shoot is selectable only in navigation mode.
        /// </summary>
        public bool IsDaySelectable => (_selectDateCalendar && DateTimeHelper.DateAfter(_itemDate, DateTime.Now, true) 
                                        && !HasShoot) || (!_selectDateCalendar && HasShoot);

        public bool DisplayShootIndicator => !_selectDateCalendar && HasShoot;

        /// <summary>
        /// Compares month numbers only: with _month in March, a cell dated 28 February is hidden.
        /// </summary>
        public bool DayVisible => _month.Month == _itemDate.Month;

        public CalendarDayItemViewModel(DateTime month, DateTime day, bool hasShoot, bool selectDateCalendar)
        {
            _month = month;
            _selectDateCalendar = selectDateCalendar;
            ItemDate = day;
            HasShoot = hasShoot;
        }
    }
}
