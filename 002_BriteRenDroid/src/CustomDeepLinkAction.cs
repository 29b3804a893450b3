using MvvmCross.Platform;
using UrbanAirship.Actions;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Droid
{
    /// <summary>
    /// Handles the deep link of a push in the app: the link (such as "briteren://shoot/{id}")
    /// goes to the push notification service, which opens the matching screen.
    /// </summary>
    public class CustomDeepLinkAction : Action
    {
        public override ActionResult Perform(ActionArguments arguments)
        {
            var url = arguments?.Value?.String;
            if (!string.IsNullOrWhiteSpace(url))
            {
                Mvx.Resolve<IPushNotificationService>().ReceivedPushNotification(url);
            }

            return ActionResult.NewEmptyResult();
        }
    }
}
