/*
 * Event data requesting a move to a main screen. ShowDrawer is false when the caller omits it, and
 * both values are read-only.
 */
using System;
using BriteRen.Common.Enum;

namespace BriteRen.Common.EventArguments
{
    public class NavigateToScreenEventArguments : EventArgs
    {
        public MainScreen NavigateTo { get; }
        public bool ShowDrawer { get; }

        public NavigateToScreenEventArguments(MainScreen navigateTo, bool showDrawer = false)
        {
            this.NavigateTo = navigateTo;
            this.ShowDrawer = showDrawer;
        }
    }
}
