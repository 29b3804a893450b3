/*
 * Event data for a calendar month change: a flag for moving to the next month and a month name,
 * both fixed at construction.
 */
using System;

namespace BriteRen.Common.EventArguments
{
    public class ChangeMonthEventArguments : EventArgs
    {
        public bool MoveToNextMonth { get; }
        public string MonthName { get; }

        public ChangeMonthEventArguments(bool moveToNextMonth, string monthName)
        {
            MoveToNextMonth = moveToNextMonth;
            MonthName = monthName;
        }
    }
}
