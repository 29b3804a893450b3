/*
 * Routes push notification URLs to app locations. The third slash-separated segment picks a
 * location from a fixed table, and the optional fourth becomes an id passed through
 * NavigateToNotificationLocation. A URL that arrives while nobody is subscribed waits in StoredUrl
 * until OpenStoredNotification replays it.
 */
using BriteRen.Common.EventArguments;
using BriteRen.Common.Enum;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;

namespace BriteRen.Common.Services
{
    public class PushNotificationService : IPushNotificationService
    {
        public string StoredUrl;
        public event EventHandler<PushNotificationLocationArguments> NavigateToNotificationLocation;
        /// <summary>
        /// Keys are lowercase because OpenPushLocation lowercases the destination before looking it
        /// up.
        /// </summary>
        private Dictionary<string, PushNotificationLocation> _locationFromString = new Dictionary<string, PushNotificationLocation>
            {
                { "guninvite", PushNotificationLocation.GunInvitations },
                { "shoot", PushNotificationLocation.Shoots },
                { "syndicate", PushNotificationLocation.Syndicate },
                { "mainpage", PushNotificationLocation.MainPage }
            };

        public void ReceivedPushNotification(string url)
        {
            // With no subscriber the URL is stored, replacing any earlier stored one.
            if (NavigateToNotificationLocation == null)
            {
                StoredUrl = url;
                return;
            }

            OpenPushLocation(url);
        }

        public void OpenStoredNotification()
        {
            if (string.IsNullOrWhiteSpace(StoredUrl))
            {
                return;
            }

            OpenPushLocation(StoredUrl);
        }

        public void ClearPushEvent()
        {
            // Removes every subscriber, so later notifications are stored instead of raised.
            NavigateToNotificationLocation = null;
        }

        private void OpenPushLocation(string url)
        {
            var urlParts = url.Split("/".ToCharArray());
            var destination = urlParts[2];
            var specificId = urlParts.Length > 3 ? urlParts[3] : string.Empty;

            if (_locationFromString.ContainsKey(destination.ToLower()))
            {
                NavigateToNotificationLocation?.Invoke(this,
                    new PushNotificationLocationArguments(_locationFromString[destination.ToLower()], specificId));
            }

            // Cleared even when the destination is unknown, so a stored URL is replayed only once.
            StoredUrl = string.Empty;
        }
    }
}
