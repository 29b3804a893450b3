/*
 * Maps a status to the icon shown in a shoot's gun list, using a table built per call. Unlike the
 * other status converters it has no Cancelled entry and does not throw on unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;

namespace BriteRen.Droid.Converters
{
    public class ShootListOfGunsItemStatusToIconConverter : MvxValueConverter<ShootInvitationStatus, int>
    {
        protected override int Convert(ShootInvitationStatus status, Type targetType, object parameter, CultureInfo culture)
        {
            var statusToBackgroundDictionary = new Dictionary<ShootInvitationStatus, int>
            {
                {ShootInvitationStatus.Host, Resource.Drawable.hot_list},
                {ShootInvitationStatus.Accepted, Resource.Drawable.tick_list},
                {ShootInvitationStatus.Declined, Resource.Drawable.declined_icon},
                {ShootInvitationStatus.Invited, Resource.Drawable.pending_icon}
            };

            // Any status outside the table, such as Cancelled, yields -1 rather than a drawable
            // id.
            return !statusToBackgroundDictionary.ContainsKey(status) ? -1 : statusToBackgroundDictionary[status];
        }
    }
}
