/*
 * Shows a portrait month calendar where a vertical swipe asks the view model for the next or
 * previous month. The view model's ChangeMonth event then drives an animation that slides the
 * month title and the grid. After the first layout pass, InitCalendarPositions records the top,
 * center and bottom positions for the title and the grid. AnimateMonthTransition reads those
 * positions through .Value, so a month change before layout would fail. _changingMonth limits each
 * swipe to one month change until the finger lifts.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using Android.Widget;
using Java.Lang;
using BriteRen.Droid.Views.CustomComponents;
using Android.Util;
using Android.Views;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Models;
using BriteRen.Common;
using BriteRen.Common.ViewModels.Common;
using Android.Content;

namespace BriteRen.Droid.Views
{
    [Activity(Label = "View for MainViewModel", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarActivity : BaseAppCompatActivity<CalendarViewModel>, View.IOnTouchListener
    {
        /// <summary>
        /// Title positions, null until the first layout. Top is title one's laid-out Y, center is
        /// title two's laid-out Y, and bottom is top mirrored across center.
        /// </summary>
        private float? _yPositionTop, _yPositionCenter, _yPositionBottom;
        /// <summary>
        /// Grid positions: center is the grid's laid-out Y, and top and bottom sit half that
        /// distance above and below it. A grid at Y 400 gives 200, 400 and 600.
        /// </summary>
        private float? _yCalendarPositionTop, _yCalendarPositionCenter, _yCalendarPositionBottom;
        private RelativeLayout _parentLayout;
        private FrameLayout _calendarLayout;
        private MvxExpandableHeightGridView _calendarGridView;
        private TextView _monthTextViewOne, _monthTextViewTwo;
        /// <summary>
        /// Y of the last Down event; each Move is measured from it.
        /// </summary>
        private float _touchYPosition;
        /// <summary>
        /// Set once a swipe has triggered a month change; further moves are ignored until an Up
        /// event clears it.
        /// </summary>
        private bool _changingMonth;

        protected override int LayoutId => Resource.Layout.activity_calendar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            var metrics = Resources.DisplayMetrics;

            // Only on screens with a scaled density of 2 or more does the title's top margin
            // become a share of the screen height. The share is 1% when the select-date button
            // shows and 5% otherwise, so 1920 px at 5% gives 96 px.
            if (metrics.ScaledDensity >= 2)
            {
                double heightTopMargin = ViewModel.ShowSelectDateButton ? 0.01 : 0.05;
                var titleTextView = FindViewById<TextView>(Resource.Id.title_text_view);
                var titleLayoutParams = (RelativeLayout.LayoutParams)titleTextView.LayoutParameters;
                // Keeps the existing right margin; the left and bottom margins become zero.
                titleLayoutParams.SetMargins(0, (int)(heightTopMargin * metrics.HeightPixels), titleLayoutParams.RightMargin, 0);
                titleTextView.LayoutParameters = titleLayoutParams;
            }

            var back = FindViewById<ImageView>(Resource.Id.back_button);
            back.Click += (sender, e) => ViewModel.CloseCommand.Execute();

            _calendarLayout = FindViewById<FrameLayout>(Resource.Id.calendar_layout);
            _monthTextViewOne = FindViewById<TextView>(Resource.Id.month_text_view_one);
            _monthTextViewTwo = FindViewById<TextView>(Resource.Id.month_text_view_two);
            _parentLayout = _monthTextViewOne.Parent as RelativeLayout;
            // View positions are only known after layout, so the positions are captured from the
            // global layout callback.
            _parentLayout.ViewTreeObserver.GlobalLayout += InitCalendarPositions;

            ViewModel.ChangeMonth += AnimateMonthTransition;
            _calendarGridView = FindViewById<MvxExpandableHeightGridView>(Resource.Id.calendar_grid_view);
            _calendarGridView.Expanded = true;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!_changingMonth)
            {
                if (e.Action == MotionEventActions.Down)
                {
                    _touchYPosition = e.GetY();
                }
                else if (e.Action == MotionEventActions.Move)
                {
                    // Moves of less than 20 px from the Down point count as jitter; they return
                    // false and do not change the month.
                    if (Java.Lang.Math.Abs(e.GetY() - _touchYPosition) < 20)
                    {
                        return false;
                    }

                    _changingMonth = true;

                    // A positive delta means the finger moved up, which means the next month. Down
                    // at 500 and a move to 470 give a delta of 30, so the calendar goes forward.
                    var delta = _touchYPosition - e.GetY();
                    var moveToNextMonth = delta > 0;

                    ViewModel.ChangeCalendar(moveToNextMonth);
                }
            }
            else
            {
                // While a change is in progress only Up matters: it ends the swipe and allows the
                // next one.
                if (e.Action == MotionEventActions.Up)
                {
                    _changingMonth = false;
                }
            }

            return true;
        }

        private void AnimateMonthTransition(object sender, ChangeMonthEventArguments e)
        {
            _monthTextViewTwo.Text = e.MonthName;
            // The incoming title starts below center when moving forward and above it when moving
            // back, so it slides toward center from the side the swipe came from.
            _monthTextViewTwo.SetY(e.MoveToNextMonth ? _yPositionBottom.Value : _yPositionTop.Value);

            var startActionTwo = new Runnable(() =>
            {
                _monthTextViewTwo.Visibility = ViewStates.Visible;
            });

            // After the slide, the two titles swap roles. Title one takes the new name and returns
            // to center fully visible, title two is hidden again, and only then does the view
            // model load the new month.
            var endActionTwo = new Runnable(() =>
            {
                _monthTextViewTwo.Visibility = ViewStates.Invisible;
                _monthTextViewTwo.Alpha = 0;

                _monthTextViewOne.Text = e.MonthName;
                _monthTextViewOne.SetY(_yPositionCenter.Value);
                _monthTextViewOne.Alpha = 1;

                ViewModel.LoadCalendarForNewDateTime();
            });

            // The grid fades out while moving away and then snaps back to center at full opacity.
            // The new month's content arrives from the title's end action.
            var endActionOne = new Runnable(() =>
            {
                _calendarLayout.Alpha = 1;
                _calendarLayout.SetY(_yCalendarPositionCenter.Value);
            });


            // The incoming title takes 300 ms while the outgoing one fades in 200 ms, so the old
            // name has already vanished before the new one settles.
            _monthTextViewTwo.Animate().WithStartAction(startActionTwo).WithEndAction(endActionTwo).SetDuration(300).Y(_yPositionCenter.Value).Alpha(1).Start();
            _monthTextViewOne.Animate().SetDuration(200).Y(e.MoveToNextMonth ? _yPositionTop.Value : _yPositionBottom.Value).Alpha(0).Start();

            _calendarLayout.Animate().WithEndAction(endActionOne).SetDuration(300).Y(e.MoveToNextMonth ? _yCalendarPositionTop.Value : _yCalendarPositionBottom.Value).Alpha(0).Start();


        }

        private void InitCalendarPositions(object sender, EventArgs e)
        {
            // Unsubscribes at once so the positions are captured on the first layout only, not on
            // every later layout pass.
            _parentLayout.ViewTreeObserver.GlobalLayout -= InitCalendarPositions;

            if (_yPositionTop == null && _yPositionCenter == null && _yPositionBottom == null)
            {
                _yPositionTop = _monthTextViewOne.GetY();
                _yPositionCenter = _monthTextViewTwo.GetY();
                // With top at 100 and center at 160, bottom becomes 220, the same step below
                // center as top is above it.
                _yPositionBottom = _yPositionCenter + (_yPositionCenter - _yPositionTop);

                _yCalendarPositionTop = _calendarLayout.GetY() - _calendarLayout.GetY() / 2;
                _yCalendarPositionCenter = _calendarLayout.GetY();
                _yCalendarPositionBottom = _calendarLayout.GetY() + _calendarLayout.GetY() / 2;

                // Title one moves to the center spot and shows the current month. Title two stays
                // invisible until an animation uses it.
                _monthTextViewOne.SetY(_yPositionCenter.Value);
                _monthTextViewOne.Text = ViewModel.CurrentDate.ToString("MMMM");
                _monthTextViewTwo.Visibility = ViewStates.Invisible;

            }
        }

        /// <summary>
        /// Claims the gesture on Down so that later Move and Up events reach this listener. Those
        /// are forwarded to OnTouchEvent, which applies the swipe threshold and the
        /// one-change-per-swipe rule.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                _touchYPosition = e.GetY();
            }
            else if (e.Action == MotionEventActions.Move || e.Action == MotionEventActions.Up)
            {
                OnTouchEvent(e);
            }
            return e.Action == MotionEventActions.Down;
        }
    }
}
