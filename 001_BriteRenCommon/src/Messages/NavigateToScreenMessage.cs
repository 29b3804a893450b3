/*
 * Messenger payload asking subscribers to navigate to a main screen, with ShowDrawer defaulting to
 * false when omitted.
 */
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;

namespace BriteRen.Common.Messages
{
    public class NavigateToScreenMessage : MvxMessage
    {
        public MainScreen NavigateTo { get; }
        public bool ShowDrawer { get; }

        public NavigateToScreenMessage(object sender, MainScreen navigateTo, bool showDrawer = false) : base(sender)
        {
            NavigateTo = navigateTo;
            ShowDrawer = showDrawer;
        }
    }
}
