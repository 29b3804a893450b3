/*
 * Event data holding a push destination and an id. Unlike the other argument types, both are
 * public writable fields.
 */
using System;
using BriteRen.Common.Enum;

namespace BriteRen.Common.EventArguments
{
    public class PushNotificationLocationArguments : EventArgs
    {
        public PushNotificationLocation Location;
        public string Id;

        public PushNotificationLocationArguments(PushNotificationLocation location, string id)
        {
            Location = location;
            Id = id;
        }
    }
}
