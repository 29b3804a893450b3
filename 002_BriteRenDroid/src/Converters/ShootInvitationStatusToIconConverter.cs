/*
 * Maps a shoot invitation status to its icon drawable id from a table rebuilt on every call;
 * Declined and Cancelled both show the thumbs-down icon.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Platform.Converters;
using BriteRen.Common.Enum;

namespace BriteRen.Droid.Converters
{
    public class ShootInvitationStatusToIconConverter : MvxValueConverter<ShootInvitationStatus, int>
    {
        protected override int Convert(ShootInvitationStatus status, Type targetType, object parameter, CultureInfo culture)
        {
            var statusToBackgroundDictionary = new Dictionary<ShootInvitationStatus, int>
            {
                {ShootInvitationStatus.Accepted, Resource.Drawable.tick},
                {ShootInvitationStatus.Host, Resource.Drawable.hot},
                {ShootInvitationStatus.Declined, Resource.Drawable.thumbs_down},
                {ShootInvitationStatus.Invited, Resource.Drawable.pending},
                {ShootInvitationStatus.Cancelled, Resource.Drawable.thumbs_down}
            };

            // A status with no entry throws KeyNotFoundException instead of falling back to a
            // default icon.
            return statusToBackgroundDictionary[status];
        }
    }
}
