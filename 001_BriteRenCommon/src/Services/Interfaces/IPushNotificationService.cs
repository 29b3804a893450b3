/*
 * Push contract: a received URL string comes in, navigation requests go out through an event with
 * location arguments, and stored notifications can be reopened.
 */
using System;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Models;
using Notification = BriteRen.Common.Models.Notification;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IPushNotificationService
    {
        event EventHandler<PushNotificationLocationArguments> NavigateToNotificationLocation;

        void ReceivedPushNotification(string url);

        void ClearPushEvent();

        void OpenStoredNotification();
    }
}
